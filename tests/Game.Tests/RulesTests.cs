/*
 * Checks rules held by the save, the data tables and the room panels. Every saved value must
 * survive a restart, and an empty folder must give the starting kit. The string table and the
 * skill, soldier and headquarters data must hold what the room reads. Message boxes must answer
 * the right object, and unlock waves and level caps must gate upgrades. Purchases must pay once,
 * and the coin formulas and the AntiHackInt round trip are checked too. Saved flattens the whole
 * save into one comma-separated string, so two states compare in one assertion.
 */
using System;
using PnixCommon;
using StaticData;
using UnityEngine;
using Xunit;

public class RulesTests : GameTest
{
	// Everything define saves, in one line.
	static string Saved()
	{
		// Slots 0-6 hold Alice's seven skill levels, 7-16 the ten soldier levels, 17-20 the four
		// headquarters levels and 21-22 the two weapon purchases.
		int[] lv = new int[23];
		for (int i = 0; i < 7; i++) lv[i] = define.get_alice_skillLv(i);
		for (int i = 0; i < 10; i++) lv[7 + i] = define.get_armyLv(i);
		for (int i = 0; i < 4; i++) lv[17 + i] = define.get_headLv(i);
		lv[21] = define.get_alice_weapon_buy(0);
		lv[22] = define.get_alice_weapon_buy(1);
		return string.Join(",", define._stageno, define._hard, define._coin, define._totalcoin, define._mhp, define._satk, define._gatk,
			define._recoveryhp, define._prologue, define._isreview, define._ispurchase, string.Join("_", lv),
			string.Join("_", define._selected_army), string.Join("_", define._selected_skill), define._enablesound, define._enablemusic);
	}

	[Fact]
	public void SavedGameAndOptionsComeBackAfterARestartAndNoSaveGivesTheStartingKit()
	{
		define._stageno = 12; define._hard = 1; define._coin = 345; define._totalcoin = 6789;
		define._mhp = 140; define._satk = 15; define._gatk = 9; define._recoveryhp = 3.5f;
		define._prologue = define._isreview = define._ispurchase = 1;
		for (int i = 0; i < 10; i++) define.set_armyLv(i, i + 3);
		for (int i = 0; i < 7; i++) define.set_alice_skillLv(i, i + 2);
		for (int i = 0; i < 4; i++) define.set_headLv(i, i + 1);
		define.set_alice_weapon_buy(0, 100);
		define.set_alice_weapon_buy(1, 200);
		define._selected_army = new int[] { 3, 1, 7, 0, 0 };
		define._selected_skill = new int[] { 2, 5 };
		define._enablesound = false;
		define.Instance.save_information();
		define.Instance.save_option();
		string saved = Saved(), folder = Environment.GetEnvironmentVariable("GAME_DATA_PATH");

		Application.Restart();
		// No test has written to this folder, so it holds no save and reading it gives the
		// defaults. Those are 100 health, 9 and 5 attack and 2.5 recovery, with skill 0, soldier 0
		// and headquarters part 0 at level 1 and soldier 0 picked first.
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder + "-empty");
		define.Instance.read_information();
		define.Instance.read_option();
		Assert.Equal("0,0,0,0,100,9,5,2.5,0,0,0,1_1_0_0_0_0_0_1_0_0_0_0_0_0_0_0_0_1_0_0_0_0_0,1_0_0_0_0,0_0,True,True", Saved());
		// Switching back to the written folder must give exactly the string captured before the
		// restart.
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
		define.Instance.read_information();
		define.Instance.read_option();
		Assert.Equal(saved, Saved());
	}

	[Fact]
	public void TheStringTableHoldsEveryIndexTheCodeReads()
	{
		define.Instance.initialize();
		// Every index from 15 through 65 must hold text.
		for (int i = 15; i <= 65; i++) Assert.False(string.IsNullOrWhiteSpace(define.Instance.get_string(i)), "string " + i);
		Assert.StartsWith("Alice herself.\nRaises", define.Instance.get_string(15));
		Assert.StartsWith("A loyal card soldier.", define.Instance.get_string(26));
		Assert.StartsWith("The health of the", define.Instance.get_string(36));
		Assert.Equal("Alice", define.Instance.get_string(40));
		Assert.Equal("Card Soldier", define.Instance.get_string(51));
		Assert.Equal("Headquarters", define.Instance.get_string(61));
		Assert.StartsWith("Abnormal game data", define.Instance.get_string(65));
	}

	[Fact]
	public void MessageBoxAnswersItsSenderOrElseTheGameStateAndNoOnlyCloses()
	{
		GameRoom room = RoomTests.Room(0, 0);
		Click("m_btnOption");
		// A box sent by the option panel answers that panel, so OK does not quit.
		room.ShowMessageBox(UnityEngine.Object.FindObjectOfType<UIPanelOption>().gameObject, "to the panel", UIPanelMessageBox.ETYPE.OK, 110);
		Click("m_BtnOK");
		Assert.False(Application.isQuitRequested);

		// A Yes/No box hides OK, and No only destroys the box.
		room.ShowMessageBox(null, "no", UIPanelMessageBox.ETYPE.YesNo, 110);
		Assert.False(UnityEngine.Object.FindObjectOfType<UIPanelMessageBox>().m_BtnOK.activeSelf);
		Click("m_BtnNo");
		Assert.Null(UnityEngine.Object.FindObjectOfType<UIPanelMessageBox>());
		Assert.False(Application.isQuitRequested);

		// With no sender, the answer goes to the object tagged GameState, which is the room, and
		// for this box the room quits on OK.
		room.ShowMessageBox(null, "to the room", UIPanelMessageBox.ETYPE.OK, 110);
		Click("m_BtnOK");
		Assert.True(Application.isQuitRequested);
	}

	[Fact]
	public void UnlockWavesOpenSkillsSoldiersAndHeadquartersParts()
	{
		// Wave 3 grants soldier 1 at level 1 and changes the saved picks, and wave 4 grants
		// headquarters part 3. Wave 6 only makes part 1 available, so its level stays 0.
		RoomTests.Room(3, 0);
		Assert.Contains("m_notify_title: Archer Card", Show());
		Assert.Equal(1, define.get_armyLv(1));
		Assert.Equal(new int[] { 1, 3, 0, 0, 0 }, define._selected_army);

		RoomTests.Room(4, 0);
		Assert.Contains("m_notify_title: Bread Oven", Show());
		Assert.Equal(1, define.get_headLv(3));

		RoomTests.Room(6, 0);
		Assert.Contains("m_notify_unlocked: Available", Show());
		Assert.Contains("m_notify_title: Wall Defenders", Show());
		Assert.Equal(0, define.get_headLv(1));

		// With a weapon bought, wave 29 shows the Super Weapons notice. A skill already owned at
		// its unlock wave shows no notice at all.
		define.set_alice_weapon_buy(0, 100);
		RoomTests.Room(29, 0);
		Assert.Contains("m_notify_title: Super Weapons", Show());

		define.set_alice_skillLv(2, 1);
		RoomTests.Room(2, 0);
		Assert.Null(UnityEngine.Object.FindObjectOfType<UIPanelNotifyOpen>());
	}

	[Fact]
	public void LockedOrTopLevelItemsOfferNoUpgrade()
	{
		// No upgrade is offered for skill 0 at level 20, for soldier 4 at level 1, or for soldier
		// 9 and headquarters part 1, which are left at level 0. Each check opens the item, reads
		// the confirm button and closes the item again.
		define.set_alice_skillLv(0, 20);
		define.set_armyLv(4, 1);
		GameRoom room = RoomTests.Room(0, 100000);
		Action<string, bool> offered = (item, shown) =>
		{
			Click(item);
			Assert.Equal(shown, room.m_upgradeconfirm_button.gameObject.activeSelf);
			Click("butUpgradeExit");
		};
		Click("butShowUpgradePanel1");
		offered("butaliceitem0", false);
		offered("butaliceitem1", true);
		Click("butExitUpgradePanel");
		Click("butShowUpgradePanel2");
		offered("butarmyitem9", false);
		offered("butarmyitem4", false);
		Click("butExitUpgradePanel");
		Click("butShowUpgradePanel3");
		offered("butheaditem1", false);
	}

	[Fact]
	public void AConsumedPurchaseWithNoRestorePanelIsPaidAndItsOrderKept()
	{
		GameRoom room = RoomTests.Room(0, 0);
		Click("butBuyCoin");
		GoogleIAB.ownedPurchases.Add(new GooglePurchase { orderId = "GPA.0002", productId = "gold03" });
		// Consuming a product while only the cash panel is open pays 80000 for gold03, closes the
		// panel and stores the encrypted order. Consuming gold04, which is not owned, pays nothing
		// and stores no further order.
		GoogleIAB.consumeProduct("gold03");
		Wait(0.1f);
		Assert.False(room.m_panel[7].gameObject.activeSelf);
		define.Instance.read_information();
		Assert.Equal(80000, define._coin);
		Assert.Equal(1, define._ispurchase);
		Assert.Equal(new string[] { PushEncryptor.Encrypt("GPA.0002") }, PlayerPrefsX.GetStringArray("AliceProducts"));

		GoogleIAB.consumeProduct("gold04");
		Wait(0.1f);
		Assert.Equal(80000, define._coin);
		Assert.Single(PlayerPrefsX.GetStringArray("AliceProducts"));
	}

	[Fact]
	public void CoinRulesInBothModes()
	{
		// Hard mode raises the kill coin from 11 to 142 and the award for (3, 4) from 15 to 390,
		// while an award whose first argument is 0 stays 0 in both modes.
		Assert.Equal(11, CommonDefine.GetKillCoin(0));
		Assert.Equal(0, CommonDefine.GetAwardCoin(0, 5));
		Assert.Equal(15, CommonDefine.GetAwardCoin(3, 4));
		define._hard = 1;
		Assert.Equal(142, CommonDefine.GetKillCoin(0));
		Assert.Equal(0, CommonDefine.GetAwardCoin(0, 5));
		Assert.Equal(390, CommonDefine.GetAwardCoin(3, 4));
		Assert.Equal(4000, CommonDefine.GetVideoRewardCoin(0));
	}

	[Fact]
	public void AntiHackIntGivesBackWhatItHolds()
	{
		// A new AntiHackInt reads 0, and negative values and int.MaxValue come back unchanged.
		Assert.Equal(0, new AntiHackInt().Int);
		AntiHackInt value = new AntiHackInt(0x12345u);
		Assert.Equal(0x12345, value.Int);
		value.Int = -7;
		Assert.Equal(-7, value.Int);
		value.Int = int.MaxValue;
		Assert.Equal(int.MaxValue, value.Int);
	}

	[Fact]
	public void MaxLevelsFollowTheModeAndTheDataHoldsWhatTheRoomCountsOn()
	{
		AliceData alice = AliceData.Instance;
		iAlice[] house = HouseData.Instance.GetData;
		// Each of the thirteen tables must hold one cost for every point entry and at least as
		// many points as its max level, so every level up to the cap has a point and a cost.
		Assert.Equal(15, alice.cake.MaxLv);
		Assert.Equal(7, ArmyData.Instance.GetData[6].MaxLv);
		foreach (iAlice data in new iAlice[] { alice.catt, alice.gatt, alice.hp, alice.cshot, alice.slash, alice.mgun, alice.cake, alice.hammer, alice.train, house[0], house[1], house[2], house[3] })
			Assert.True(data.MaxLv <= data.Point.Length && data.Cost.Length == data.Point.Length);
		// Hard mode raises the cake cap from 15 to 25 and soldier 6's cap from 7 to 10. The
		// headquarters unlock waves, first costs and part 3's cap are checked in hard mode.
		define._hard = 1;
		Assert.Equal(25, alice.cake.MaxLv);
		Assert.Equal(10, ArmyData.Instance.GetData[6].MaxLv);
		Assert.Equal(new int[] { 7, 300, 21, 9000, 3 }, new int[] { house[1].UnlockWave.Int, house[1].Cost[0].Int, house[2].UnlockWave.Int, house[2].Cost[0].Int, house[3].MaxLv });
	}
}
