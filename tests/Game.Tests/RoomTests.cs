/*
 * Drives the upgrade room through its buttons after seeding a saved stage and gold, then checks
 * what the room writes back to the save. It covers upgrade prices and levels, the soldiers and
 * skills carried into battle, purchases paid as gold, the timed video reward, cloud save and load,
 * the review prompt and the quit paths. Room saves before it loads the scene, because the scene
 * reads progress only when it loads. The short wait lets the room's start-up run before its state
 * is fetched.
 */
using System;
using PnixCommon;
using UnityEngine;
using Xunit;

public class RoomTests : GameTest
{
	// The room, loaded with that saved progress and started.
	internal static GameRoom Room(int stage, int coin)
	{
		Save(stage, coin);
		Load("GameRoom");
		Wait(0.1f);
		return State<GameRoom>();
	}

	[Fact]
	public void WaveAndGoldLabelsAndTheUnlockNoticeOfTheWave()
	{
		// Stage 2 is shown as wave 3. Entering it unlocks skill 2 at level 1 and puts it in the
		// first skill slot, and rereading the save shows that both were written.
		Room(2, 1234);
		string shown = Show();
		Assert.Contains("m_labelWave: 3  wave", shown);
		Assert.Contains("m_labelTotalGold: 1234", shown);
		Assert.Contains("m_notify_unlocked: Unlocked", shown);
		Assert.Contains("m_notify_title: Vorpal Slash", shown);
		define.Instance.read_information();
		Assert.Equal(1, define.get_alice_skillLv(2));
		Assert.Equal(2, define._selected_skill[0]);
	}

	[Fact]
	public void AliceUpgradeTakesTheGoldAndIsRefusedWhenGoldIsShort()
	{
		GameRoom room = Room(0, 350);
		Click("butShowUpgradePanel1");
		Click("butaliceitem0");
		// The first Alice upgrade costs 100, so 350 gold leaves 250 and the skill goes from level
		// 1 to 2.
		Assert.Equal("100", room.m_upgradeconfirm_price.text);
		Click("butUpgradeOK");
		Assert.Equal(2, define.get_alice_skillLv(0));
		Assert.Equal(250, define._coin);
		Assert.Equal(12, define._satk);
		Assert.Equal("250", room.m_labelTotalGold.text);

		Click("butaliceitem0");
		// The next level costs 300, more than the 250 left, so OK changes neither the level nor
		// the gold, even after the save is reread.
		Assert.Equal("300", room.m_upgradeconfirm_price.text);
		Click("butUpgradeOK");
		define.Instance.read_information();
		Assert.Equal(2, define.get_alice_skillLv(0));
		Assert.Equal(250, define._coin);

		// A skill stops at its own max level, not Alice's.
		StaticData.iAlice cshot = StaticData.AliceData.Instance.cshot;
		int maxLv = cshot.normalMaxLv;
		try
		{
			// Lowering this skill's own cap to its current level hides the confirm button. The
			// finally block restores the shared data so later tests see the real cap.
			cshot.normalMaxLv = 2;
			define.set_alice_skillLv(1, 2);
			Click("butaliceitem1");
			Assert.False(room.m_upgradeconfirm_button.gameObject.activeSelf);
		}
		finally { cshot.normalMaxLv = maxLv; }
	}

	[Fact]
	public void SoldierAndHeadquartersUpgradesTakeTheirGold()
	{
		Room(6, 1000);
		Click("butShowUpgradePanel2");
		Click("butarmyitem0");
		Click("butUpgradeOK");
		Assert.Equal(2, define.get_armyLv(0));
		// The soldier upgrade takes 80 (1000 - 80 = 920), and the headquarters part then takes
		// 300, leaving 620.
		Assert.Equal(920, define._coin);
		Click("butExitUpgradePanel");

		Click("butShowUpgradePanel3");
		Click("butheaditem1");
		Click("butUpgradeOK");
		define.Instance.read_information();
		Assert.Equal(1, define.get_headLv(1));
		Assert.Equal(620, define._coin);
	}

	[Fact]
	public void ChosenSoldiersAndSkillsGoToTheBattle()
	{
		define.set_armyLv(1, 1);
		Room(0, 0);
		Click("butNextSelectArmy");
		Click("butCurArmy0");
		// With only one soldier picked, the battle button leaves the room loaded. After soldier 1
		// is picked as well as a skill, the battle scene loads and the picks are saved in the
		// order they were chosen.
		Click("onClickNextGoBattle");
		Wait(2);
		Assert.Equal("GameRoom", Application.loadedLevelName);

		Click("butSelectArmy1");
		Click("butSelectArmy0");
		Click("butSelectSkill0");
		Click("onClickNextGoBattle");
		Wait(2);
		Assert.Equal("GameRuns", Application.loadedLevelName);
		define.Instance.read_information();
		Assert.Equal(new int[] { 2, 1, 0, 0, 0 }, define._selected_army);
		Assert.Equal(new int[] { 1, 0 }, define._selected_skill);
	}

	[Fact]
	public void BuyingGoldEndsUnpaidWithTheCashPanelClosed()
	{
		GameRoom room = Room(0, 500);
		Click("butBuyCoin");
		Assert.True(room.m_panel[7].gameObject.activeSelf);
		Click("m_btnCash[0]");
		// The purchase fails, so the cash panel and the loading cover both close and the gold
		// stays at 500.
		Assert.Contains("Store: purchaseProduct gold01 -> failed", TakeLog());
		Assert.False(room.m_panel[7].gameObject.activeSelf);
		Assert.False(room.m_loading.activeSelf);
		Assert.Equal(500, define._coin);
	}

	[Fact]
	public void RestoreConsumesAnOwnedPurchaseAndPaysItsGold()
	{
		// The purchase is owned before the room loads, so the restore button is shown. Restoring
		// pays gold02's 25000 on top of the 100 and keeps the order id only in encrypted form.
		GoogleIAB.ownedPurchases.Add(new GooglePurchase { orderId = "GPA.0001", productId = "gold02", purchaseToken = "t" });
		GameRoom room = Room(0, 100);
		Assert.True(room.m_BtnQueryInventory.activeSelf);
		Click("m_BtnQueryInventory");
		Wait(0.2f);
		Assert.False(room.m_BtnQueryInventory.activeSelf);
		Assert.Empty(GoogleIAB.ownedPurchases);
		Assert.Empty(UIPanelQueryInvetory._Purchases);
		define.Instance.read_information();
		Assert.Equal(25100, define._coin);
		Assert.Equal(1, define._ispurchase);
		Assert.Contains(PushEncryptor.Encrypt("GPA.0001"), PlayerPrefsX.GetStringArray("AliceProducts"));
	}

	[Fact]
	public void VideoRewardPaysAndThenWaitsFourMinutes()
	{
		// Five minutes after the last video the reward is ready, and at stage 9 it pays 470.
		GameRoom._LastAdsVideoShowTime = DateTime.Now.AddMinutes(-5);
		GameRoom room = Room(9, 0);
		Wait(1.1f);
		Assert.True(room.m_objAdsVideoGoldFree.activeSelf);
		Click("m_BtnShowAdsVideo");
		Assert.Equal(470, define._coin);
		Assert.Contains("m_strRewardNum[0]: + 470", Show());
		// At 90 seconds after a video the button is off and shows 02:30, the rest of a four-minute
		// wait (240 - 90 = 150 seconds). At four minutes it is on again.
		GameRoom._LastAdsVideoShowTime = DateTime.Now.AddSeconds(-90);
		Wait(1.1f);
		Assert.False(room.m_BtnShowAdsVideo.collider.enabled);
		Assert.Equal("02:30", room.m_strRemainAdsVideoTime.text);

		GameRoom._LastAdsVideoShowTime = DateTime.Now.AddMinutes(-4);
		Wait(1.1f);
		Assert.True(room.m_objAdsVideoGoldFree.activeSelf);
		Assert.True(room.m_BtnShowAdsVideo.collider.enabled);
	}

	[Fact]
	public void OptionPanelListsAchievementsAndRankingAndCloudSaveComesBackAfterARestart()
	{
		define._hard = 1;
		Room(4, 700);
		Click("m_btnOption");
		// Empties the log so that only the two panel clicks are checked.
		TakeLog();
		Click("m_btnAchievement");
		Click("m_btnRanking");
		string log = TakeLog();
		Assert.Contains("Cloud: achievements, ", log);
		Assert.Contains("Cloud: leaderboards", log);
		Click("m_btnCloudSave");
		Assert.Contains("m_label: Do you want to cloud save?", Show());
		Click("m_BtnYes");
		Wait(0.2f);
		Assert.Contains("m_label: Cloud Save Complete", Show());

		// The restart clears scene state but keeps the cloud copy made above. Loading that copy
		// brings back stage 4 (shown as wave 5), 700 gold and hard mode, and empties the pending
		// regen list.
		Application.Restart();
		define._hard = 0;
		Room(0, 0);
		GameRuns.m_regens.Add(new _Regen());
		Click("m_btnOption");
		Click("m_btnCloudLoad");
		Click("m_BtnYes");
		Wait(0.2f);
		Assert.Contains("m_label: Cloud Load Complete", Show());
		Click("m_BtnOK");
		Wait(2);
		Assert.Equal("5  wave", State<GameRoom>().m_labelWave.text);
		Assert.Equal(700, define._coin);
		// The next battle reads the loaded difficulty's waves.
		Assert.Equal(1, define._hard);
		Assert.Empty(GameRuns.m_regens);
	}

	[Fact]
	public void ReviewPromptYesOpensTheStorePage()
	{
		// With the review flag set, the prompt shows when the room loads. Yes opens the store page
		// and saves that the review was asked.
		GameRoom.m_isreview = true;
		Room(3, 0);
		Assert.Contains("m_label: Please write a review", Show());
		Click("m_BtnYes");
		Assert.Contains("OpenURL: market://details?id=com.elmeren.bloodygirl", TakeLog());
		define.Instance.read_information();
		Assert.Equal(1, define._isreview);
	}

	[Fact]
	public void TooMuchGoldEarlyInNormalModeIsWipedAndQuits()
	{
		// Ten million gold at stage 9 in normal mode is wiped and the game quits at five seconds,
		// not at 4.8. Stage 10, or hard mode at stage 9, keeps the gold.
		Room(9, 10000000);
		Wait(4.8f);
		Assert.False(Application.isQuitRequested);
		Wait(0.2f);
		Assert.True(Application.isQuitRequested);
		define.Instance.read_information();
		Assert.Equal(0, define._coin);

		Application.Restart();
		Room(10, 10000000);
		Wait(5.1f);
		Assert.False(Application.isQuitRequested);
		define._hard = 1;
		Room(9, 10000000);
		Wait(5.1f);
		Assert.False(Application.isQuitRequested);
		Assert.Equal(10000000, define._coin);
	}

	[Fact]
	public void EscapeAsksToQuitAndYesQuits()
	{
		Room(0, 0);
		Key(KeyCode.Escape);
		Assert.Contains("m_label: Are you sure quit?", Show());
		Click("m_BtnYes");
		Assert.True(Application.isQuitRequested);
	}
}
