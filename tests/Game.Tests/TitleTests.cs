using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	[Fact]
	public void LogoHandsOverToTheTitleWhoseTouchOpensTheMenu()
	{
		Application.LoadLevel(0);
		Application.Frame();
		Wait(8);
		Assert.Contains("scene: GameTitle\nm_strVersion: Ver 2.10", Show());
		Assert.Equal(2, GameLogo._arrGameMoreInfos.Count);
		Click("butTouchScreen");
		Assert.False(State<GameTitle>().m_pressanykey.gameObject.activeSelf);
		Assert.True(State<GameTitle>().m_panel[0].gameObject.activeSelf);
		Assert.Empty(Debug.TakeLog().FindAll(l => l.StartsWith("Error")));
	}
}
