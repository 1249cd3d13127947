/*
 * Checks three engine-side parts on their own, outside any scene flow: a fade that loads a level
 * by index, a component that loads the level named in a static field, and a progress bar that
 * turns a value into sprite animations.
 */
using EasyMotion2D;
using UnityEngine;
using Xunit;

public class PartsTests : GameTest
{
	[Fact]
	public void LevelLoadFadeLoadsTheLevelOfThatIndexAndGoesAway()
	{
		LevelLoadFade.Instance.FadeAndLoadLevel(1, new Texture2D(1, 1), 0.5f);
		Wait(1.5f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal("GameTitle", Application.loadedLevelName);
		Assert.Null(GameObject.Find("Fade"));

		LevelLoadFade.Instance.FadeAndLoadLevel(0, null, 0.5f);
		Wait(1.5f);
		Assert.Equal("GameLogo", Application.loadedLevelName);
		Assert.Null(GameObject.Find("Fade"));
	}

	[Fact]
	public void GameToLobbyLoadsItsLevel()
	{
		GameToLobby.m_to_idx = "GameTitle";
		new GameObject("Lobby").AddComponent<GameToLobby>();
		Application.Frame();
		// The name is read on the component's first frame, so changing it afterwards does not
		// change the level that loads.
		GameToLobby.m_to_idx = "GameLogo";
		Assert.Equal("GameTitle", Application.loadedLevelName);
	}

	[Fact]
	public void ProgressBarShowsEmptyFullAndAPointBetween()
	{
		GameObject go = new GameObject("bar");
		SpriteAnimation anim = go.AddComponent<SpriteAnimation>();
		GProgressBar bar = go.AddComponent<GProgressBar>();
		Application.Frame();
		Assert.True(anim.IsPlaying("empty"));
		// The bar shows progress inverted: 0 plays "full", and 0.25 leaves the "progress" clip at
		// normalized time 0.75, that is 1 - 0.25.
		bar.Progress = 0;
		Assert.True(anim.IsPlaying("full"));
		bar.Progress = 0.25f;
		Application.Frame();
		Assert.True(anim.IsPlaying("progress"));
		Assert.Equal(0.75f, anim["progress"].normalizedTime);
	}
}
