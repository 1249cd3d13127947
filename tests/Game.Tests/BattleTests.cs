/*
 * Drives the battle scene end to end with hand-made rows in GameRuns' static enemy, soldier and
 * wave lists. Each test saves a stage and loads the scene, then advances game time and taps or
 * clicks. It then checks what stands on the field, the kill percentage, bread, sounds and which
 * scene is loaded. Kinds and Wave must fill the rows before Begin, because Begin saves and loads
 * last. Field finds the spawned copies by tag and clone name.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle behind the hidden tables: each test makes its own rows. The battle runs 1 s after
/// the load; enemies come in at x 1037 and the base line is x 60.
/// </summary>
public class BattleTests : GameTest, System.IDisposable
{
	/// <summary>
	/// xUnit makes a fresh instance for each test and disposes it afterwards, so every test also
	/// fails if the log holds any line starting with Error.
	/// </summary>
	public void Dispose() { Assert.Empty(Debug.TakeLog().FindAll(l => l.StartsWith("Error"))); }

	static Monster Row(int speed, int health, int atk)
	{
		Monster m = new Monster();
		m.movespeed = speed;
		m.Health = health;
		m.AttackPower = atk;
		m.takegold = 1;
		return m;
	}

	// The enemy kinds given, then standing ones; soldiers walk 500 a second and reach 20.
	static void Kinds(params Monster[] kinds)
	{
		// There are always 14 enemy rows and 10 soldier rows: kinds past the 14th are dropped, and
		// Kinds() with no arguments leaves every enemy standing, with 100 health and no attack.
		for (int i = 0; i < 14; i++) GameRuns.m_mobs.Add(i < kinds.Length ? kinds[i] : Row(0, 100, 0));
		for (int i = 0; i < 10; i++)
		{
			Monster a = Row(500, 0, 0);
			a.range = 20;
			GameRuns.m_arms.Add(a);
		}
	}

	static _Regen Wave(int kind, int count, int boss, float time, int rush)
	{
		_Regen r = new _Regen();
		for (int i = 0; i < count; i++) r.arrays.Add(kind);
		// totalcount has to match the length of arrays, which is why TwoKinds raises it by hand
		// after adding a second kind.
		r.totalcount = r.arrays.Count;
		r.boss = boss;
		r.time = time;
		r.atkup = r.chpup = 1;
		r.rushno[0] = rush;
		return r;
	}

	// One each of kinds 0 and 1.
	static _Regen TwoKinds()
	{
		// This builds a wave of one kind-0 enemy at 0.1 s; kind 1 is appended afterwards, and
		// totalcount goes to 2 because Wave set it from the list length before the add.
		_Regen r = Wave(0, 1, 0, 0.1f, 0);
		r.arrays.Add(1);
		r.totalcount = 2;
		return r;
	}

	// The first row is the stage's (earlier stages get the same); the others follow it.
	static void Begin(int stage, params _Regen[] rows)
	{
		// The list is padded so that the given rows start at index stage: Begin(9, A) gives ten
		// copies of A at 0..9, and Begin(0, A, B) gives just A, B.
		for (int i = 0; i < stage; i++) GameRuns.m_regens.Add(rows[0]);
		GameRuns.m_regens.AddRange(rows);
		Save(stage, 0);
		Load("GameRuns");
	}

	static List<GameObject> Field(string name)
	{
		List<GameObject> list = new List<GameObject>();
		// The tag search returns only active objects, so an enemy that was beaten and hidden no
		// longer counts. The exact name match keeps mob00 from also picking up mob05.
		foreach (GameObject go in GameObject.FindGameObjectsWithTag(name.StartsWith("army") ? "Army" : "Mob"))
			if (go.name == name + "@2x(Clone)") list.Add(go);
		return list;
	}

	// Walks to the base at once and blows up there.
	static Monster Blower(int blowatk)
	{
		// Speed 1000 covers the 977 units from x 1037 to the base line at 60 in under a second.
		Monster m = Row(1000, 5, 0);
		m.blowed = 1;
		m.blowatk = blowatk;
		return m;
	}

	static GPlayer Alice() { return GameObject.Find("Player").GetComponent<GPlayer>(); }
	static float X(GameObject go) { return go.transform.position.x; }
	static string Percent() { return State<GameRuns>().m_txtEnemyPer.text; }
	static int Bread() { return int.Parse(State<GameRuns>().m_labelBreadPoint.text); }

	[Fact]
	public void WaveSpawnsOneEnemyATimeAndItsBossOnceBelowSeventyPercentLeft()
	{
		Kinds();
		Begin(0, Wave(0, 10, 5, 1, 0));
		Wait(1.5f);
		Assert.Single(Field("mob00"));
		Assert.Equal(1037, X(Field("mob00")[0]));
		// After three spawns 7 of 10 are left, which is 70% and not below seventy, so there is no
		// boss yet; the fourth spawn leaves 6 (60%), and the boss is out by 4.5 s.
		Wait(2);
		Assert.Equal(3, Field("mob00").Count);
		Assert.Empty(Field("mob05"));
		Wait(1);
		Assert.Equal(4, Field("mob00").Count);
		Assert.Single(Field("mob05"));
		// By 11.5 s all ten have spawned, and the boss has still appeared only once.
		Wait(7);
		Assert.Equal(10, Field("mob00").Count);
		Assert.Single(Field("mob05"));
	}

	[Fact]
	public void SoldierComesWhenGaugeAndBreadAllowCostsBreadAndBeatsTheEnemy()
	{
		Kinds(Row(100, 20, 0));
		Begin(0, Wave(0, 1, 0, 1, 0));
		GameRuns runs = State<GameRuns>();
		// At 4.6 s the soldier gauge is full but bread is only 4, so the button stays hidden until
		// bread reaches the 5 that the click then costs.
		Wait(4.6f);
		Assert.Equal(1, runs.m_sliderArmys[0].sliderValue);
		Assert.Equal(4, Bread());
		Assert.False(runs.m_butCreateArmys[0].gameObject.activeSelf);
		Wait(0.9f);
		Assert.True(runs.m_butCreateArmys[0].gameObject.activeSelf);
		int bread = Bread();
		Click("butArmyCreate0");
		Assert.Equal(bread - 5, Bread());
		Assert.False(runs.m_butCreateArmys[0].gameObject.activeSelf);
		Assert.Single(Field("army00"));
		Assert.Equal("0%", Percent());
		Wait(4);
		Assert.Equal("100%", Percent());
		Assert.Empty(Field("mob00"));
	}

	[Fact]
	public void EnemyAtTheBaseHitsItOnceASecond()
	{
		Kinds(Row(500, 5, 150));
		Begin(0, Wave(0, 1, 0, 1, 0));
		GameRuns runs = State<GameRuns>();
		List<string> played = State<AudioSource>().played;
		// At speed 500 the 977 units take almost two seconds, so no hit sound has played by 2.5 s.
		// By 3.5 s the enemy stands at 60 and has hit once. A second hit a second later swaps base
		// image 0 for image 1, and the battle keeps running.
		Wait(2.5f);
		Assert.DoesNotContain("m_snd[52]", played);
		Wait(1);
		Assert.Equal(60, X(Field("mob00")[0]));
		Assert.Single(played.FindAll(s => s == "m_snd[52]"));
		Assert.True(runs.m_headquarter[0].activeSelf);
		Wait(1);
		Assert.Equal(2, played.FindAll(s => s == "m_snd[52]").Count);
		Assert.False(runs.m_headquarter[0].activeSelf);
		Assert.True(runs.m_headquarter[1].activeSelf);
		Assert.Equal(GameRuns.GameState.BRun, GameRuns.m_state);
	}

	[Fact]
	public void TapNearHitsHarderThanFarAndMissesBeyondFortyUnits()
	{
		Kinds(Row(1000, 9, 0), Row(0, 9, 0));
		Begin(0, TwoKinds());
		Wait(3);
		// Kind 0 stops at the base line (60) and kind 1 stands at 1037, so these taps land 50 and
		// 45 units away, both beyond forty, and nothing dies.
		Tap(110, 977);
		Tap(1037 - 45, 977);
		Assert.Equal("0%", Percent());
		GameObject near = Field("mob00")[0];
		// A tap on the enemy at the base removes its 9 health at once, while the enemy at the
		// entry needs two taps.
		Tap(60, 977);
		Assert.Equal("50%", Percent());
		Assert.False(near.activeSelf);
		Tap(1037, 977);
		Assert.Equal("50%", Percent());
		Tap(1037, 977);
		Assert.Equal("100%", Percent());
	}

	[Fact]
	public void TapAndSkillKillTheWaveAndTheClearPaysUnlocksStage10AndGoesToTheRoom()
	{
		define._selected_skill[0] = 1;
		Kinds(Row(0, 5, 0));
		// The stage is index 9, and clearing it moves the stage number to 10.
		Begin(9, Wave(0, 3, 0, 0.1f, 0));
		GameRuns runs = State<GameRuns>();
		Wait(9.5f);
		Assert.True(runs.m_butSkills[0].gameObject.activeSelf);
		// One tap kills one of three 5-health enemies, which is 33% with the fraction dropped; the
		// skill then kills the other two.
		Tap(1037, 977);
		Assert.Equal("33%", Percent());
		Click("butSkill0");
		Assert.Equal("100%", Percent());
		Assert.False(runs.m_butSkills[0].gameObject.activeSelf);
		Wait(2.5f);
		Assert.False(runs.m_objSuccess.activeSelf);
		// The log is emptied just before the result appears, so the achievement line checked below
		// comes from the clear itself.
		TakeLog();
		Wait(1);
		Assert.True(runs.m_objSuccess.activeSelf);
		Assert.Equal(10, define._stageno);
		Assert.Contains("Cloud: achievement unlocked stage10_clear", TakeLog());
		Assert.Equal("60", runs.m_labelSuccess[1].text);
		Assert.Equal("93", runs.m_labelSuccess[2].text);
		Click("butClearNext");
		Assert.Equal(93, define._coin);
		// The scene change falls between 1.4 s and 1.6 s after the click.
		Wait(1.4f);
		Assert.Equal("GameRuns", Application.loadedLevelName);
		Wait(0.2f);
		Assert.Equal("GameRoom", Application.loadedLevelName);
	}

	[Fact]
	public void ClearingWave60GoesToTheEnding()
	{
		Kinds(Row(0, 5, 0));
		Begin(59, Wave(0, 1, 0, 1, 0));
		Wait(1.5f);
		Tap(1037, 977);
		Wait(3.5f);
		Assert.True(State<GameRuns>().m_objSuccess.activeSelf);
		Click("butClearNext");
		// Index 59 is the last stage: after Next, the stage number stays 59 and the ending loads
		// instead of the room.
		Assert.Equal(59, define._stageno);
		Wait(2);
		Assert.Equal("GameEnding", Application.loadedLevelName);
	}

	[Fact]
	public void BaseFallingFailsTheStageShowingTheCollectedGold()
	{
		Kinds(Row(250, 5, 500));
		Begin(0, Wave(0, 2, 0, 1, 0));
		GameRuns runs = State<GameRuns>();
		Wait(1.2f);
		// Tapping the first enemy as soon as it appears leaves one of two. The second, with attack
		// 500, takes the base between 5.2 s and 7.2 s.
		Tap(X(Field("mob00")[0]), 977);
		Assert.Equal("50%", Percent());
		Wait(4);
		Assert.False(runs.m_objFailed.activeSelf);
		Wait(2);
		Assert.True(runs.m_objFailed.activeSelf);
		Assert.Equal("11", runs.m_labelFailedCollected.text);
		Assert.Equal(GameRuns.GameState.BFailed, GameRuns.m_state);
	}

	[Fact]
	public void AliceFallingToABlowerFailsTheStageToo()
	{
		Kinds(Blower(100));
		Begin(0, Wave(0, 1, 0, 1, 0));
		Wait(3);
		// The blower's blast of 100 takes Alice to 0, which fails the stage just as a fallen base
		// does.
		Assert.Equal(0, Alice().m_chp);
		Assert.True(State<GameRuns>().m_objFailed.activeSelf);
		Assert.Equal(GameRuns.GameState.BFailed, GameRuns.m_state);
	}

	[Fact]
	public void CakeSkillHealsAliceInsteadOfHittingAndHoldsItsGaugeWhileItRuns()
	{
		define._recoveryhp = 0;
		define._selected_skill[0] = 4;
		Kinds(Blower(50), Row(0, 100, 0));
		Begin(0, TwoKinds());
		GameRuns runs = State<GameRuns>();
		// By 25 s the blower's blast of 50 has left Alice at 50, and the skill gauge is full.
		Wait(25);
		Assert.Equal(50, Alice().m_chp);
		Assert.True(runs.m_butSkills[0].gameObject.activeSelf);
		Click("butSkill0");
		// The skill adds 20 health (50 to 70) and kills nothing, so the standing 100-health enemy
		// keeps the count at 50%.
		Assert.Equal(70, Alice().m_chp);
		Assert.Equal("50%", Percent());
		Wait(4);
		// After use, the gauge stays empty for at least four seconds and is refilling by six.
		Assert.Equal(0, runs.m_sliderSkills[0].sliderValue);
		Wait(2);
		Assert.True(runs.m_sliderSkills[0].sliderValue > 0);
	}

	[Fact]
	public void PauseMenuTogglesSoundAndMusicResumesAndQuitsToTheTitle()
	{
		Kinds(Row(30, 100, 0));
		Begin(0, Wave(0, 1, 0, 1, 0));
		GameRuns runs = State<GameRuns>();
		Wait(2);
		GameObject mob = Field("mob00")[0];
		Click("butPause");
		Assert.Equal(0, Time.timeScale);
		float x = X(mob);
		Wait(1);
		// With timeScale at 0 the field is frozen, so the enemy's x is unchanged after a second of
		// waiting.
		Assert.Equal(x, X(mob));
		Click("butPause0");
		Click("butPause1");
		Assert.False(runs.m_sound_on.gameObject.activeSelf);
		Assert.False(runs.m_music_on.gameObject.activeSelf);
		Assert.False(runs.m_bgm.isPlaying);
		// Reading the options back shows that the two toggles were saved, not only shown.
		define.Instance.read_option();
		Assert.False(define._enablesound);
		Assert.False(define._enablemusic);
		Click("butPause2");
		Assert.Equal(1, Time.timeScale);
		Wait(1);
		Assert.True(X(mob) < x);
		Click("butPause");
		Click("butPause3");
		// Quitting from the pause menu sets timeScale back to 1 before the title loads.
		Assert.Equal(1, Time.timeScale);
		Wait(2);
		Assert.Equal("GameTitle", Application.loadedLevelName);
	}

	[Fact]
	public void BreadUpgradeAt30RaisesTheLevelAndTheCap()
	{
		Kinds();
		Begin(0, Wave(0, 1, 0, 1, 0));
		GameRuns runs = State<GameRuns>();
		Wait(24);
		Assert.False(runs.m_butUpgradeBread.gameObject.activeSelf);
		Wait(2.5f);
		// The upgrade button is hidden at 24 s and shown by 26.5 s.
		Assert.True(runs.m_butUpgradeBread.gameObject.activeSelf);
		Assert.Equal("1", runs.m_labelBreadLv.text);
		int bread = Bread();
		Click("butUpgradeBread");
		Assert.Equal("2", runs.m_labelBreadLv.text);
		// The click costs 30, and the range allows one point gained in the same step.
		Assert.InRange(Bread(), bread - 30, bread - 29);
		Assert.False(runs.m_upgradebread.activeSelf);
		Assert.False(runs.m_gageSlider[0].gameObject.activeSelf);
		Wait(1);
		// At level 2 the gauge shows bread out of 75, the new cap, while the level-1 gauge is
		// hidden.
		Assert.Equal(Bread() / 75f, runs.m_gageSlider[1].sliderValue);
	}

	[Fact]
	public void RushWaveFollowsTheMainWaveAndItsBannerSwitchesTheMusic()
	{
		define._recoveryhp = 0;
		Kinds(Blower(10));
		// This sets up four blowers with rush number 2, then a row of two kind-1 enemies; since
		// Kinds got only the blower, kind 1 is a standing row.
		Begin(0, Wave(0, 4, 0, 0.2f, 2), Wave(1, 2, 0, 0.2f, 0));
		GameRuns runs = State<GameRuns>();
		Wait(2.2f);
		Assert.Empty(Field("mob01"));
		Assert.Null(GameObject.Find("offwith@2x(Clone)"));
		Wait(1.2f);
		// Four blasts of 10 leave Alice at 60. Four of the six enemies in both rows are down,
		// which is 66% with the fraction dropped.
		Assert.Equal(60, Alice().m_chp);
		Assert.Equal("66%", Percent());
		Assert.NotNull(GameObject.Find("offwith@2x(Clone)"));
		Assert.NotEmpty(Field("mob01"));
		// The banner shows while the old music is still the clip. Once the banner is gone, 1.5 s
		// later, the rush music is the clip and is playing.
		Assert.NotSame(runs.m_bgmclip[1], runs.m_bgm.clip);
		Wait(1.5f);
		Assert.Null(GameObject.Find("offwith@2x(Clone)"));
		Assert.Same(runs.m_bgmclip[1], runs.m_bgm.clip);
		Assert.True(runs.m_bgm.isPlaying);
	}

	[Fact]
	public void TutorialTipHoldsTheBattle()
	{
		GameRuns._isTutorial = true;
		Monster mob = Row(60, 5, 0);
		mob.takegold = 0;
		Kinds(mob);
		Begin(0, Wave(0, 2, 0, 0.1f, 0));
		Wait(2);
		Assert.True(UIPanelTutorial._TutorialTime > 0);
		// While a tip's time is above 0, the battle stays in BReady.
		Assert.Equal(GameRuns.GameState.BReady, GameRuns.m_state);
		Wait(2.5f);
		Assert.Equal(0, UIPanelTutorial._TutorialTime);
		List<GameObject> mobs = Field("mob00");
		Assert.Equal(2, mobs.Count);
		Tap(X(mobs[0]), 977);
		// Tapping an enemy raises another tip. While it is up, a tap on the other enemy does not
		// kill it, that enemy does not move, and the count holds at 50%. It walks on once the tip
		// time runs out.
		Assert.True(UIPanelTutorial._TutorialTime > 0);
		GameObject left = Field("mob00")[0];
		float x = X(left);
		Tap(x, 977);
		Wait(2);
		Assert.Equal(x, X(left));
		Assert.Equal("50%", Percent());
		Wait(1.5f);
		Assert.True(X(left) < x);
	}
}
