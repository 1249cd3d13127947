/*
 * Runs the title flow from the logo scene: the logo hands over to the title after its wait, and a
 * touch opens the menu. The menu's play, option, reset, more-games, cloud-load and quit buttons
 * are checked against the saved state they read or write. Menu repeats the route from the logo to
 * the open menu.
 */
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	[Fact]
	public void LogoHandsOverToTheTitleWhoseTouchOpensTheMenu()
	{
		Application.LoadLevel(0);
		Application.Frame();
		// Eight seconds is enough for the logo to load the title along with its two more-game
		// entries, and no error may be logged on the way.
		Wait(8);
		Assert.Contains("scene: GameTitle\nm_strVersion: Ver 2.10", Show());
		Assert.Equal(2, GameLogo._arrGameMoreInfos.Count);
		Click("butTouchScreen");
		Assert.False(State<GameTitle>().m_pressanykey.gameObject.activeSelf);
		Assert.True(State<GameTitle>().m_panel[0].gameObject.activeSelf);
		Assert.Empty(Debug.TakeLog().FindAll(l => l.StartsWith("Error")));
	}

	// From the logo to the title's open menu.
	static void Menu()
	{
		Load("GameLogo");
		Wait(8);
		Click("butTouchScreen");
	}

	[Fact]
	public void PlayStartsANewGameWithThePrologueAndResumesSavedProgressInTheRoom()
	{
		define.set_armyLv(3, 5);
		// At stage 0, Play starts over in the prologue and wipes the saved gold and soldier
		// levels. At stage 3 it goes to the room with the gold kept.
		Save(0, 500);
		Menu();
		Click("butPlay");
		Wait(2);
		Assert.Equal("GamePrologue", Application.loadedLevelName);
		define.Instance.read_information();
		Assert.Equal(0, define._coin);
		Assert.Equal(0, define.get_armyLv(3));

		Save(3, 500);
		Menu();
		Click("butPlay");
		Wait(2);
		Assert.Equal("GameRoom", Application.loadedLevelName);
		Assert.Equal(500, define._coin);
	}

	[Fact]
	public void OptionsToggleSoundAndMusicAndKeepThemAfterARestart()
	{
		Menu();
		GameTitle title = State<GameTitle>();
		Assert.True(title.m_bgm.isPlaying);
		Click("butOption");
		Click("butSound");
		Click("butMusic");
		Assert.False(title.m_sound_on.gameObject.activeSelf);
		Assert.False(title.m_music_on.gameObject.activeSelf);
		Assert.False(title.m_bgm.isPlaying);

		Application.Restart();
		// Both flags are set on first, so the off values must come from the saved options.
		define._enablesound = define._enablemusic = true;
		define.Instance.read_option();
		Assert.False(define._enablesound);
		Assert.False(define._enablemusic);
		Load("GameTitle");
		Wait(0.1f);
		Assert.False(State<GameTitle>().m_bgm.isPlaying);
	}

	[Fact]
	public void ResetAsksFirstAndOnlyYesWipesTheProgress()
	{
		Save(5, 1000);
		Menu();
		GameTitle title = State<GameTitle>();
		Click("butOption");
		Click("butReset");
		Assert.True(title.m_panel[2].gameObject.activeSelf);
		Click("butResetNO");
		Assert.False(title.m_panel[2].gameObject.activeSelf);
		define.Instance.read_information();
		Assert.Equal(5, define._stageno);

		Click("butReset");
		Click("butResetYES");
		// Both values are set to -1 first, so the zeros must come from the rewritten save.
		define._stageno = define._coin = -1;
		define.Instance.read_information();
		Assert.Equal(0, define._stageno);
		Assert.Equal(0, define._coin);
	}

	[Fact]
	public void MoreGamesListsTheDataGamesAndAnEntryOpensItsStorePage()
	{
		Menu();
		Click("m_BtnMoreGame");
		Wait(0.1f);
		UIPanelMoreGame more = Object.FindObjectOfType<UIPanelMoreGame>();
		// The template entry stays hidden, and the two clones come from the data.
		Assert.False(more.m_contents.gameObject.activeSelf);
		Assert.Equal(2, more.m_grid.GetComponentsInChildren<UIPanelMoreGameContents>().Length);
		TakeLog();
		Click("m_contents(Clone)");
		Assert.Contains("OpenURL: market://details?id=com.example.moregame2", TakeLog());
	}

	[Fact]
	public void CloudLoadFromTheTitleGoesToTheRoomWithTheCloudProgress()
	{
		Save(4, 700);
		// The cloud copy holds stage 4 and 700 gold while the local save is zeroed, so the room's
		// values must come from the cloud.
		UIPanelOption.SaveCloud(false);
		Save(0, 0);
		Menu();
		Click("m_BtnCloudLoad");
		Wait(2);
		Assert.Equal("GameRoom", Application.loadedLevelName);
		Assert.Equal(4, define._stageno);
		Assert.Equal(700, define._coin);
	}

	[Fact]
	public void EscapeAsksToQuitAndYesQuits()
	{
		Load("GameTitle");
		Key(KeyCode.Escape);
		Assert.Contains("m_label: Are you sure quit?", Show());
		Assert.False(Application.isQuitRequested);
		Click("m_BtnYes");
		Assert.True(Application.isQuitRequested);
	}
}
