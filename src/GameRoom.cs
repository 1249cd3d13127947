/*
 * Runs the room screen shown between battles: it displays the wave number and gold, opens upgrade
 * lists for Alice's skills, ten army units and the headquarters, lets the player pick up to five
 * armies and two skills, and sells gold through GoogleIAB and a rewarded video on a cooldown.
 * Button names arrive in OnClickButtonUp as strings and are routed by name to handlers that switch
 * entries of m_panel on and off. Progress lives in static members of define and is handed to
 * save_information after changes. An upgrade takes two calls in order: an onClick*Upgrade handler
 * stores the row in m_sbsel and fills the confirmation labels, then onClickUpgradeOK parses the
 * price and new stats back out of those labels.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using StaticData;

public class GameRoom : GameBasic {
	/// <summary>
	/// Static, so it can be set before this scene loads; Start reads it once to decide on the
	/// review prompt and then clears it.
	/// </summary>
	public static bool m_isreview;
	/// <summary>
	/// Set only after a queryInventory request has actually been sent while online, so an offline
	/// start leaves it false and a later call can still send the request.
	/// </summary>
	bool _isQueryInventory;
	
	/// <summary>
	/// Indexed by playSound: the handlers use 0 for ordinary clicks, 1 after a finished upgrade or
	/// purchase, 2 when gold is short, and 4 and 5 when moving to army selection and to battle.
	/// </summary>
	public AudioClip[] m_snd;
	public AudioSource m_bgm;
	/// <summary>
	/// Indices used here: 0 main screen, 1 Alice list, 2 army list, 3 headquarters list, 4 army and
	/// skill selection, 5 upgrade confirmation, 6 a panel opened alongside the upgrade lists, 7
	/// gold shop; the code reaches index 7, so at least eight entries are needed.
	/// </summary>
	public UIPanel[] m_panel;
	public UIPanel m_panelTotalgold;
	public UILabel m_labelWave;
	public UILabel m_labelTotalGold;
	public GameObject m_hardmode;
	public Camera[] m_cameras;
	public GameObject m_btnOption;
	
	
	UIPanelNotifyOpen m_panelNotify;
	
	/// <summary>
	/// Filled in Start from string ids 40+i, 51+i and 61+i; set_alice_panel later rewrites entries
	/// 7 and 8 to match the purchase state of the two weapons.
	/// </summary>
	public UISysFontLabel[] m_strAliceTitle;
	public UISysFontLabel[] m_strArmyTitle;
	public UISysFontLabel[] m_strHeadTitle;
	
	/// <summary>
	/// Widget slots for the Alice list, addressed by fixed index in set_alice_panel (labels up to
	/// 28, sprites up to 27), so the scene arrays must be at least that long.
	/// </summary>
	public UILabel[] m_label;
	public UISprite[] m_spr;
	
									// 10 army
	public UILabel[] m_labelarmy;		//0:LV, 1:Atk, 2:Hp, 3:UpdateCost
	/// <summary>
	/// Same layout as m_labelarmy, four per army at i*4 to i*4+3: slot 0 is the portrait and slots
	/// 1 to 3 sit next to the attack, health and cost labels.
	/// </summary>
	public UISprite[] m_sprarmy;
	
									// 4 headquarter
	public UILabel[] m_labelhead;		//0:LV, 1:hp, 2:UpdateCost
	/// <summary>
	/// Headquarters widgets in groups of three per building (0 to 2, 3 to 5, 6 to 8), with the last
	/// building using only indices 9 and 10; sprite 5 and 8 are the upgrade or buy buttons of
	/// buildings 1 and 2.
	/// </summary>
	public UISprite[] m_sprhead;
	
	/// <summary>
	/// Ten pick buttons and ten disable overlays, one per army index, plus five slots showing the
	/// current selection; a picked army's button loses its collider and its overlay is shown.
	/// </summary>
	public UIImageButton[] m_willselect_army;
	public UIImageButton[] m_didselect_army;
	public UISprite[] m_willselect_army_disable;
	
	/// <summary>
	/// Six pick buttons map index i to Alice skill i+1, and the two selected slots hold skill ids,
	/// so skill id s uses button s-1.
	/// </summary>
	public UIImageButton[] m_willselect_skill;
	public UIImageButton[] m_didselect_skill;
	public UISprite[] m_willselect_skill_disable;
	
	
	/// <summary>
	/// Confirmation panel widgets; onClickUpgradeOK parses m_upgradeconfirm_price and the After
	/// labels with int.Parse, so those texts must stay plain integers except where the percent view
	/// is used.
	/// </summary>
	public UISysFontLabel m_upgradeconfirm_title;
	public UISysFontLabel m_upgradeconfirm_contents;
	public UILabel m_upgradeconfirm_LvBefore;
	public UILabel m_upgradeconfirm_LvAfter;
	public UILabel m_upgradeconfirm_price;
	public UISprite m_upgradeconfirm_portrait;
	public UISprite[] m_upgradeconfirm_icons;
	public UILabel[] m_upgradeconfirm_Before;
	public UILabel[] m_upgradeconfirm_After;
	public UILabel[] m_upgradeconfirm_mark;
	public UIImageButton m_upgradeconfirm_button;
	
	public GameObject m_loading;
	
	/// <summary>
	/// Row index chosen by the last onClick*Upgrade handler; onClickUpgradeOK pairs it with
	/// whichever of m_panel[1..3] is active to know what to upgrade.
	/// </summary>
	int m_sbsel;
	/// <summary>
	/// Gold granted per product, in the same order as define._arrProducts, so index 0 here goes
	/// with the first product id.
	/// </summary>
	AntiHackInt[] m_cashvalue = new AntiHackInt[10];
	
	public GameObject m_googleIABListener;
	public GameObject m_storeKitListener;
	public GameObject m_BtnQueryInventory;
	public GameObject m_BtnShowAdsVideo;
	public UILabel m_strRemainAdsVideoTime;
	public GameObject m_objAdsVideoGoldFree;
	public UISprite m_adsVideoBack;
	
	/// <summary>
	/// Cooldown between rewarded videos: 60*4 = 240 seconds.
	/// </summary>
	public const int CONST_SECONDTIME_VIDEO = 60*4;
	
	/// <summary>
	/// Static so the cooldown carries across reloads of this scene; it starts at the time the class
	/// is first used.
	/// </summary>
	public static System.DateTime _LastAdsVideoShowTime = System.DateTime.Now;
	/// <summary>
	/// Starts at 0, so before any video has been watched the countdown expires on the first check
	/// and the free-gold mark appears at once.
	/// </summary>
	public static int _MaxVideoTime = 0;
	
	float m_timer_totalgold = 0.0f;
	float m_timer_hack = 0.0f;
	
	/// <summary>
	/// Starts at 1.0 rather than 0 so the first Update already refreshes the countdown instead of
	/// waiting a full second.
	/// </summary>
	float m_timer_adsVideo = 1.0f;
	
	
	UIPanelMessageBox m_panelMsgBox;
	
	UIPanelOption m_panelOption;
	
	/// <summary>
	/// Set in Awake and returned by GetRoom; the most recently awakened GameRoom replaces any
	/// earlier one.
	/// </summary>
	static GameRoom m_instance = null;
	
	void OnApplicationFocus(bool focus) {
		if(focus) {
		}
	}
	
	
	/// <summary>
	/// Returns null until some GameRoom has run Awake.
	/// </summary>
	public static GameRoom GetRoom() {
		return m_instance;
	}
	
	void Awake() {
		m_instance = this;
		// Global setup runs only the first time in the app; later room loads skip it and just
		// reload options and saved information.
		if(define._appstarted == false) {
			define.Instance.initialize();
		}
		
		define.Instance.read_option();
		define.Instance.read_information();
		
		// The three buttons use click listeners, while the rest of the screen reports presses by
		// name through OnClickButtonUp.
		define.Instance.AddClickEventListener(m_BtnQueryInventory, onClickQueryInventory);
		define.Instance.AddClickEventListener(m_BtnShowAdsVideo, onClickShowUnityAdsVideo);
		define.Instance.AddClickEventListener(m_btnOption, onClickOption);
		
		// The room opens in countdown mode; updateAdsVideoTime decides on its next tick whether
		// the free-gold mark should replace the timer.
		m_objAdsVideoGoldFree.SetActive(false);
		m_strRemainAdsVideoTime.gameObject.SetActive(true);
		
		// Amounts in product order; Awake wraps each in AntiHackInt and the purchase code reads
		// them back through .Int.
		uint[] cashvalues = new uint[] {
			10000u, 25000u, 80000u, 200000u, 750000u,
			40000u, 100000u, 320000u, 800000u, 3000000u
		};
		for(int i = 0 ; i < 10 ; i++) {
			m_cashvalue[i] = new AntiHackInt(cashvalues[i]);
		}
	}
	
	void OnEnable() {
		// Subscribed here and removed in OnDisable, so video completion events reach the room only
		// while it is enabled.
		UnityAdsManager.UnityAdsVideoCompleted += UnityAdsVideoCompleted;
		
		// The hard-mode badge appears whenever define._hard is above zero.
		m_hardmode.SetActive(define._hard > 0);
		
		// Kept hidden until success_queryinventory_purchase receives a non-empty purchase list.
		m_BtnQueryInventory.SetActive(false);
		
		// The video button is shown only when the device has a network connection and
		// define._isEnableVideo is set.
		m_BtnShowAdsVideo.SetActive(Application.internetReachability != NetworkReachability.NotReachable && define._isEnableVideo);
	}
	
	void OnDisable() {
		UnityAdsManager.UnityAdsVideoCompleted -= UnityAdsVideoCompleted;
	}
	
	// Use this for initialization
	void Start () {
		// Start runs after Awake and OnEnable, so the listeners and cash values already exist when
		// the screen is filled below.
		define.Instance.PlayBGM(m_bgm);
		
		// google
		m_googleIABListener.SetActive(true);
		// Asks the store for owned products once per room when online; see
		// CheckPurchase_QueryInventory.
		CheckPurchase_QueryInventory();
		
		for(int i = 0 ; i < m_strAliceTitle.Length ; i++) {
			m_strAliceTitle[i].Text = define.Instance.get_string(40 + i);
		}
		for(int i = 0 ; i < m_strArmyTitle.Length ; i++) {
			m_strArmyTitle[i].Text = define.Instance.get_string(51 + i);
		}
		for(int i = 0 ; i < m_strHeadTitle.Length ; i++) {
			m_strHeadTitle[i].Text = define.Instance.get_string(61 + i);
		}
		
		// _stageno is zero-based while the screen shows one-based waves, so stage 0 reads "1
		// wave"; set_waveLock writes the same text again.
		m_labelWave.text = string.Format("{0}  wave", define._stageno + 1);
		m_labelTotalGold.text = string.Format("{0}", define._coin);
		
		
		// Runs the unlock checks for the wave the player is about to play, which may raise levels,
		// fill selection slots and show a notice.
		set_waveLock();
		
		// A stored PlayerPrefs flag shows string 65 once; the key is deleted right after so the
		// message does not repeat on the next visit.
		if(PlayerPrefs.HasKey("CagI_tXHmwoQAhAT")) {
			ShowMessageBox(define.Instance.get_string(65));
			PlayerPrefs.DeleteKey("CagI_tXHmwoQAhAT");
		}
		else if(m_isreview == true) {
			string message = "Please write a review\nand cheer for Bloody\nAlice defense!";
			if(Application.internetReachability != NetworkReachability.NotReachable)
				ShowMessageBox(null, message, UIPanelMessageBox.ETYPE.YesNo, 100);
			
			m_isreview = false;
		}
		
		define.Instance.SubmitScreenRatio(m_cameras);
		
		
	}
	
	/// <summary>
	/// Indices at or above m_snd.Length are ignored without a sound; the clip plays through this
	/// component's audio source.
	/// </summary>
	public void playSound(int index) {
		if(index < m_snd.Length) {
			define.Instance.PlayWave(audio, m_snd[index]);
		}
	}
	
	/// <summary>
	/// Escape is read only while no message box is visible, so an open dialog is never stacked with
	/// a second quit prompt; the prompt uses attribute 110.
	/// </summary>
	void CheckEscapeKey() {
		if(m_panelMsgBox == null || m_panelMsgBox.gameObject.activeSelf == false) {
			if(Input.GetKeyUp(KeyCode.Escape)) {
				ShowMessageBox(null, "Are you sure quit?", UIPanelMessageBox.ETYPE.YesNo, 110);
			}
		}
	}
	
	/// <summary>
	/// While the free-gold mark is visible the button is clickable and white; otherwise it is
	/// greyed, its collider is off, and once per second the remaining cooldown is shown as mm:ss
	/// until it expires.
	/// </summary>
	void updateAdsVideoTime() {
		if(m_objAdsVideoGoldFree.activeSelf) {
			// The collider check makes the colour change happen only on the frame the state
			// switches, not every frame.
			if(m_BtnShowAdsVideo.collider.enabled == false) {
				m_BtnShowAdsVideo.collider.enabled = true;
				m_adsVideoBack.color = Color.white;
			}
		}
		else {
			
			if(m_BtnShowAdsVideo.collider.enabled) {
				m_BtnShowAdsVideo.collider.enabled = false;
				m_adsVideoBack.color = Color.gray;
				
			}
			
			
			m_timer_adsVideo += Time.deltaTime;
			if(m_timer_adsVideo >= 1.0f) {
				m_timer_adsVideo = 0.0f;
				
				TimeSpan interval = DateTime.Now.Subtract(_LastAdsVideoShowTime);
				
				// Worked case: with _MaxVideoTime 240 and 75 seconds elapsed, remainTime is 165,
				// min is 2 and sec is 45, so the label reads "02:45".
				int remainTime = _MaxVideoTime - (int)interval.TotalSeconds;
				
				int min = (remainTime / 60);
				int sec = remainTime - min * 60;
				
				m_strRemainAdsVideoTime.text = min.ToString("D2") + ":" + sec.ToString("D2");
				
				// On expiry the mark is shown and the countdown hidden; the next frame takes the
				// first branch and re-enables the button.
				if(interval.TotalSeconds >= _MaxVideoTime) {
					m_objAdsVideoGoldFree.SetActive(true);
					m_strRemainAdsVideoTime.gameObject.SetActive(false);
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		CheckEscapeKey();
		
		m_timer_totalgold += Time.deltaTime;
		// The gold label is refreshed once a second because purchases, rewards and other panels
		// change define._coin outside this class's own label updates.
		if(m_timer_totalgold >= 1.0f) {
			m_timer_totalgold = 0.0f;
			m_labelTotalGold.text = string.Empty + define._coin;
		}
		
		m_timer_hack += Time.deltaTime;
		// CheckHacking runs every five seconds rather than every frame.
		if(m_timer_hack >= 5.0f) {
			m_timer_hack = 0.0f;
			
			CheckHacking();
		}
		
		updateAdsVideoTime();
		
	}
	/// <summary>
	/// If the stored gold reaches 10,000,000 while the stage index is below 10 in normal mode, gold
	/// is set to 0, saved locally and through UIPanelOption.SaveCloud, and the application quits.
	/// </summary>
	void CheckHacking() {
		bool ishack = false;
		if(define._coin >= 10000000 && define._stageno < 10 && define._hard == 0) {
			ishack = true;
		}
		if(ishack) {
			define._coin = 0;
			define.Instance.save_information();
			UIPanelOption.SaveCloud(false);
			Application.Quit();
		}
	}
	
	/// <summary>
	/// Sends the product list to GoogleIAB.queryInventory once per room instance when online; the
	/// purchase list is handled by success_queryinventory_purchase.
	/// </summary>
	void CheckPurchase_QueryInventory() {
		if(_isQueryInventory) {
			return;
		}
		
		if(Application.internetReachability != NetworkReachability.NotReachable) {
			GoogleIAB.queryInventory(define._arrProducts.ToArray());
			
			_isQueryInventory = true;
		}
		
		
	}
	
	/// <summary>
	/// Compares the one-based wave with the unlock waves from StaticData and grants what unlocks on
	/// exactly this wave, showing a notice for it; each loop stops after its first unlock, so at
	/// most one Alice skill and one army are announced per visit.
	/// </summary>
	void set_waveLock() {
		int stageno = define._stageno + 1;
		m_labelWave.text = stageno + "  wave";
		
		int[] unlockwave = new int[]
				{
					StaticData.AliceData.Instance.slash.UnlockWave.Int,
					StaticData.AliceData.Instance.mgun.UnlockWave.Int,
					StaticData.AliceData.Instance.cake.UnlockWave.Int,
					StaticData.AliceData.Instance.hammer.UnlockWave.Int,
					StaticData.AliceData.Instance.train.UnlockWave.Int,
				};
		
		// Loop index i stands for Alice skill id 2+i. Example: if slash unlocks at wave 5 and the
		// player enters wave 5 with that skill at level 0, skill 2 goes to level 1 with title
		// string 42, text string 17 and sprite "alice_skill02_1".
		for(int i = 0 ; i < 5 ; i++)
		{
			if(define.get_alice_skillLv(2+i) == 0
				&& stageno == unlockwave[i])
			{
				string title = define.Instance.get_string(42+i);
				string text = define.Instance.get_string(17+i);
				show_notify_newtool("Unlocked", string.Format("alice_skill{0:00}_1", 2+i), title, text);
				define.set_alice_skillLv(2+i, 1);
				
				// The new skill fills the first empty of the two skill slots; if both are taken it
				// is unlocked but not selected.
				for(int j = 0 ; j < 2 ; j++) {
					if(define._selected_skill[j] == 0) {
						define._selected_skill[j] = 2+i;
						break;
					}
				}
				
				define.Instance.save_information();
				
				break;
			}
			
		}
		
		// The wave-30 notice appears only if either weapon has been bought once (state 100, with
		// 200 after the second purchase).
		if(stageno == 30) {
			if(define.get_alice_weapon_buy(0) == 100 || define.get_alice_weapon_buy(1) == 100) {
				show_notify_newtool("Unlocked", "alice_skill12_2", "Super Weapons",
					"Excalibur.\nThe sword of the legendary that King\nArthur is said to have been used.\n\nSuper ShotGun.\nThe Powerful Shotgun made by the\npower of magic.");
			}
		}
		
		// Army i unlocks on wave armyunlockwave[i]; armies whose unlock wave has already passed
		// while still at level 0 are raised to level 1 without a notice, but only for indices
		// before the first one announced in this call.
		int[] armyunlockwave = StaticData.ArmyData.Instance.GetUnlockWave();
		for(int i = 0 ; i < 10 ; i++) {
			if(define.get_armyLv(i) == 0
				&& stageno == armyunlockwave[i])
			{
				string title = define.Instance.get_string(51+i);
				string text = define.Instance.get_string(26+i);
				show_notify_newtool("Unlocked", string.Format("army{0:00}_2", i+1), title, text);
				
				if(define.get_armyLv(i) == 0) {
					define.set_armyLv(i, 1);
				}
				
				// Army ids in the selection are one-based (0 marks an empty slot), so army index i
				// is stored as i+1 in the first free of the five slots.
				for(int j = 0 ; j < 5 ; j++) {
					if(define._selected_army[j] == 0) {
						define._selected_army[j] = i+1;
						break;
					}
				}
				
				define.Instance.save_information();
				
				break;
			}
			else if(define.get_armyLv(i) == 0 && stageno > armyunlockwave[i]) {
				define.set_armyLv(i, 1);
			}
		}
		
		// Buildings 1 and 2 only get a notice on their unlock wave and stay at level 0 until
		// bought; building 3 is set to level 1 directly.
		if(define.get_headLv(1) == 0 &&
			stageno == StaticData.HouseData.Instance.GetData[1].UnlockWave.Int)
		{
			string title = define.Instance.get_string(62);
			string text = define.Instance.get_string(37);
			show_notify_newtool("Available", "head_skill01_1", title, text);
			define.Instance.save_information();
		}
		if(define.get_headLv(2) == 0 && 
			stageno == StaticData.HouseData.Instance.GetData[2].UnlockWave.Int)
		{
			string title = define.Instance.get_string(63);
			string text = define.Instance.get_string(38);
			show_notify_newtool("Available", "head_skill02_1", title, text);
			define.Instance.save_information();
		}
		if(define.get_headLv(3) == 0 && 
			stageno == StaticData.HouseData.Instance.GetData[3].UnlockWave.Int)
		{
			string title = define.Instance.get_string(64);
			string text = define.Instance.get_string(39);
			
			define.set_headLv(3, 1);
			show_notify_newtool("Unlocked", "head_skill03_1", title, text);
			define.Instance.save_information();
		}
	}
	
	/// <summary>
	/// Loads the notice prefab on first use, parents it to the first camera at 0.85 scale and z
	/// -400, and reuses that instance for later notices.
	/// </summary>
	void show_notify_newtool(string unlocked, string pic, string title, string contents) {
		if(m_panelNotify == null) {
			GameObject go = Instantiate(Resources.Load("panel/PanelNotifyOpen")) as GameObject;
			
			go.transform.parent = m_cameras[0].transform;
			go.transform.localScale = new Vector3(0.85f, 0.85f, 1.0f);
			go.transform.localPosition = new Vector3(0.0f, 0.0f, -400.0f);
			m_panelNotify = go.GetComponent<UIPanelNotifyOpen>();
		}
		m_panelNotify.gameObject.SetActive(true);
		m_panelNotify.initialize(unlocked, pic, title, contents);
	}
	
	/// <summary>
	/// Each helper indexes the Cost table directly, so callers pass the index they need:
	/// get_priceobn(Lv-1) for the current level's cost, get_pricecannon(Lv) for the next.
	/// </summary>
	int get_priceHouse(int Lv) {
		return StaticData.HouseData.Instance.GetData[0].Cost[Lv].Int;
	}
	
	int get_pricecannon(int Lv) {
		return StaticData.HouseData.Instance.GetData[2].Cost[Lv].Int;
	}
	
	int get_priceobn(int Lv) {
		return StaticData.HouseData.Instance.GetData[3].Cost[Lv].Int;
	}
	
	/// <summary>
	/// Fills the Alice list from current levels: level 0 shows the locked sprite and unlock wave, a
	/// level at or above MaxLv shows "Lv MAX" and hides the price, otherwise the price is
	/// Cost[Lv-1]; stats come from Point[Lv-1], so skills 0 and 1 must be at least level 1.
	/// </summary>
	void set_alice_panel() {
		int Lv = define.get_alice_skillLv(0);
		if(Lv >= StaticData.AliceData.Instance.catt.MaxLv) {
			m_spr[4].gameObject.SetActive(false);
			m_label[4].gameObject.SetActive(false);
			m_label[0].text = "Lv MAX";
		}
		else {
			// Example: at level 3 the label reads "Lv 3", the price is Cost[2] and the stats shown
			// are Point[2].
			m_label[0].text = string.Format("Lv {0}", Lv);
			m_label[4].text = string.Format("{0}", StaticData.AliceData.Instance.catt.Cost[Lv-1].Int);
		}
		m_label[1].text = string.Format("{0}", StaticData.AliceData.Instance.catt.Point[Lv-1].Int);
		m_label[2].text = string.Format("{0}", StaticData.AliceData.Instance.gatt.Point[Lv-1].Int);
		m_label[3].text = string.Format("{0}", StaticData.AliceData.Instance.hp.Point[Lv-1].Int);
		
		Lv = define.get_alice_skillLv(1);
		if(Lv >= StaticData.AliceData.Instance.cshot.MaxLv) {
			m_spr[7].gameObject.SetActive(false);
			m_label[7].gameObject.SetActive(false);
			m_label[5].text = "Lv MAX";
		}
		else {
			m_label[5].text = string.Format("Lv {0}", Lv);
			m_label[7].text = string.Format("{0}", StaticData.AliceData.Instance.cshot.Cost[Lv-1].Int);
		}
		m_label[6].text = string.Format("{0}", StaticData.AliceData.Instance.cshot.Point[Lv-1].Int);
		
		Lv = define.get_alice_skillLv(2);
		if(Lv == 0) {
			m_spr[8].spriteName = "alice_skill02_0@2x";
			m_spr[9].gameObject.SetActive(false);
			m_spr[10].gameObject.SetActive(false);
			m_label[8].text = "Unlocked At Wave " + StaticData.AliceData.Instance.slash.UnlockWave.Int;
			m_label[9].gameObject.SetActive(false);
			m_label[10].gameObject.SetActive(false);
		}
		else {
			if(Lv >= StaticData.AliceData.Instance.slash.MaxLv) {
				m_label[8].text = "Lv MAX";
				m_label[10].gameObject.SetActive(false);
				m_spr[10].gameObject.SetActive(false);
			}
			else {
				m_label[8].text = string.Format("Lv {0}", Lv);
				m_label[10].text = string.Format("{0}", StaticData.AliceData.Instance.slash.Cost[Lv-1].Int);
			}
			m_spr[8].spriteName = "alice_skill02_1@2x";
			m_label[9].text = string.Format("{0}", StaticData.AliceData.Instance.slash.Point[Lv-1].Int);
		}
		
		Lv = define.get_alice_skillLv(3);
		if(Lv == 0) {
			m_spr[11].spriteName = "alice_skill03_0@2x";
			m_spr[12].gameObject.SetActive(false);
			m_spr[13].gameObject.SetActive(false);
			m_label[11].text = "Unlocked At Wave " + StaticData.AliceData.Instance.mgun.UnlockWave.Int;
			m_label[12].gameObject.SetActive(false);
			m_label[13].gameObject.SetActive(false);
		}
		else {
			if(Lv >= StaticData.AliceData.Instance.mgun.MaxLv) {
				m_label[11].text = "Lv MAX";
				m_label[13].gameObject.SetActive(false);
				m_spr[13].gameObject.SetActive(false);
			}
			else {
				m_label[11].text = string.Format("Lv {0}", Lv);
				m_label[13].text = string.Format("{0}", StaticData.AliceData.Instance.mgun.Cost[Lv-1].Int);
			}
			m_spr[11].spriteName = "alice_skill03_1@2x";
			m_label[12].text = string.Format("{0}", StaticData.AliceData.Instance.mgun.Point[Lv-1].Int);
		}
		
		Lv = define.get_alice_skillLv(4);
		if(Lv == 0) {
			m_spr[14].spriteName = "alice_skill04_0@2x";
			m_spr[15].gameObject.SetActive(false);
			m_spr[17].gameObject.SetActive(false);
			m_spr[16].gameObject.SetActive(false);
			m_label[14].text = "Unlocked At Wave " + StaticData.AliceData.Instance.cake.UnlockWave.Int;
			m_label[15].gameObject.SetActive(false);
			m_label[16].gameObject.SetActive(false);
		}
		else {
			if(Lv >= StaticData.AliceData.Instance.cake.MaxLv) {
				m_label[14].text = "Lv MAX";
				m_label[16].gameObject.SetActive(false);
				m_spr[16].gameObject.SetActive(false);
			}
			else {
				m_label[14].text = string.Format("Lv {0}", Lv);
				m_label[16].text = string.Format("{0}", StaticData.AliceData.Instance.cake.Cost[Lv-1].Int);
			}
			m_spr[14].spriteName = "alice_skill04_1@2x";
			// Cake values are shown as percentages, matching the percent view used in its
			// confirmation panel.
			m_label[15].text = string.Format("{0}%", StaticData.AliceData.Instance.cake.Point[Lv-1].Int);
		}
		
		Lv = define.get_alice_skillLv(5);
		if(Lv == 0) {
			m_spr[18].spriteName = "alice_skill05_0@2x";
			m_spr[19].gameObject.SetActive(false);
			m_spr[20].gameObject.SetActive(false);
			m_label[17].text = "Unlocked At Wave " + StaticData.AliceData.Instance.hammer.UnlockWave.Int;
			m_label[18].gameObject.SetActive(false);
			m_label[19].gameObject.SetActive(false);
		}
		else {
			if(Lv >= StaticData.AliceData.Instance.hammer.MaxLv) {
				m_label[17].text = "Lv MAX";
				m_label[19].gameObject.SetActive(false);
				m_spr[20].gameObject.SetActive(false);
			}
			else {
				m_label[17].text = string.Format("Lv {0}", Lv);
				m_label[19].text = string.Format("{0}", StaticData.AliceData.Instance.hammer.Cost[Lv-1].Int);
			}
			m_spr[18].spriteName = "alice_skill05_1@2x";
			m_label[18].text = string.Format("{0}", StaticData.AliceData.Instance.hammer.Point[Lv-1].Int);
		}
		
		Lv = define.get_alice_skillLv(6);
		if(Lv == 0) {
			m_spr[21].spriteName = "alice_skill06_0@2x";
			m_spr[22].gameObject.SetActive(false);
			m_spr[23].gameObject.SetActive(false);
			m_label[20].text = "Unlocked At Wave " + StaticData.AliceData.Instance.train.UnlockWave.Int;
			m_label[21].gameObject.SetActive(false);
			m_label[22].gameObject.SetActive(false);
		}
		else {
			if(Lv >= StaticData.AliceData.Instance.train.MaxLv) {
				m_label[20].text = "Lv MAX";
				m_label[22].gameObject.SetActive(false);
				m_spr[23].gameObject.SetActive(false);
			}
			else {
				m_label[20].text = string.Format("Lv {0}", Lv);
				m_label[22].text = string.Format("{0}", StaticData.AliceData.Instance.train.Cost[Lv-1].Int);
			}
			m_spr[21].spriteName = "alice_skill06_1@2x";
			m_label[21].text = string.Format("{0}", StaticData.AliceData.Instance.train.Point[Lv-1].Int);
		}
		
		// Weapon state 0 shows the first price and its base title; 100 shows the second price and
		// upgraded title, but below wave 30 (_stageno < 29) it shows label 27 and the locked
		// sprite instead of a price; 200 hides the price.
		if(define.get_alice_weapon_buy(0) == 0) {
			m_label[23].text = StaticData.AliceData.Instance.weaponCost[0].Int.ToString();
			m_label[27].gameObject.SetActive(false);
			m_spr[26].spriteName = "alice_skill09_1@2x";
			m_strAliceTitle[7].Text = define.Instance.get_string(47);
		}
		else if(define.get_alice_weapon_buy(0) == 100) {
			m_strAliceTitle[7].Text = define.Instance.get_string(49);
			m_label[23].text = StaticData.AliceData.Instance.weaponCost[1].Int.ToString();
			m_label[27].gameObject.SetActive(false);
			m_spr[26].spriteName = "alice_skill11_1@2x";
			if(define._stageno < 29) {
				m_label[27].gameObject.SetActive(true);
				m_spr[24].gameObject.SetActive(false);
				m_label[23].gameObject.SetActive(false);
				m_spr[26].spriteName = "alice_skill11_0@2x";
			}
		}
		else if(define.get_alice_weapon_buy(0) == 200) {
			m_strAliceTitle[7].Text = define.Instance.get_string(49);
			m_label[27].gameObject.SetActive(false);
			m_spr[26].spriteName = "alice_skill11_1@2x";
			m_spr[24].gameObject.SetActive(false);
			m_label[23].gameObject.SetActive(false);
		}
		
		
		if(define.get_alice_weapon_buy(1) == 0) {
			m_strAliceTitle[8].Text = define.Instance.get_string(48);
			m_label[24].text = StaticData.AliceData.Instance.weaponCost[0].Int.ToString();
			m_label[28].gameObject.SetActive(false);
			m_spr[27].spriteName = "alice_skill10_1@2x";
		}
		else if(define.get_alice_weapon_buy(1) == 100) {
			m_label[24].text = StaticData.AliceData.Instance.weaponCost[1].Int.ToString();
			m_strAliceTitle[8].Text = define.Instance.get_string(50);
			m_label[28].gameObject.SetActive(false);
			m_spr[27].spriteName = "alice_skill12_1@2x";
			if(define._stageno < 29) {
				m_label[28].gameObject.SetActive(true);
				m_spr[25].gameObject.SetActive(false);
				m_label[24].gameObject.SetActive(false);
				m_spr[27].spriteName = "alice_skill12_0@2x";
			}
		}
		else if(define.get_alice_weapon_buy(1) == 200) {
			m_strAliceTitle[8].Text = define.Instance.get_string(50);
			m_label[28].gameObject.SetActive(false);
			m_spr[27].spriteName = "alice_skill12_1@2x";
			m_spr[25].gameObject.SetActive(false);
			m_label[24].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Each army uses four widgets at i*4. Example: army index 2 at level 0 uses slots 8 to 11,
	/// shows sprite "army03_1@2x" and hides the other three; when owned the sprite becomes
	/// "army03_2@2x".
	/// </summary>
	void set_army_panel() {
		for(int i = 0 ; i < 10 ; i++) {
			int Lv = define.get_armyLv(i);
			if(Lv == 0) {
				m_sprarmy[i*4].spriteName = string.Format("army{0:00}_1@2x", i+1);
				m_sprarmy[i*4+1].gameObject.SetActive(false);
				m_sprarmy[i*4+2].gameObject.SetActive(false);
				m_sprarmy[i*4+3].gameObject.SetActive(false);
				m_labelarmy[i*4].text = "Unlocked At Wave " + StaticData.ArmyData.Instance.GetData[i].UnlockWave.Int;
				m_labelarmy[i*4+1].gameObject.SetActive(false);
				m_labelarmy[i*4+2].gameObject.SetActive(false);
				m_labelarmy[i*4+3].gameObject.SetActive(false);
			}
			else {
				int MaxLv = StaticData.ArmyData.Instance.GetData[i].MaxLv;
				if(Lv >= MaxLv) {
					m_labelarmy[i*4].text = "Lv MAX";
					m_labelarmy[i*4+3].gameObject.SetActive(false);
					m_sprarmy[i*4+3].gameObject.SetActive(false);
				}
				else {
					m_labelarmy[i*4].text = string.Format("Lv {0}", Lv);
					m_labelarmy[i*4+3].text = string.Format("{0}", StaticData.ArmyData.Instance.GetData[i].Cost[Lv-1].Int);
				}
				m_sprarmy[i*4].spriteName = string.Format("army{0:00}_2@2x", i+1);
				m_labelarmy[i*4+1].text = string.Format("{0}", StaticData.ArmyData.Instance.GetData[i].AttackPoint[Lv-1].Int);
				m_labelarmy[i*4+2].text = string.Format("{0}", StaticData.ArmyData.Instance.GetData[i].HealthPoint[Lv-1].Int);
			}
			
		}
	}
	
	/// <summary>
	/// Building 0 is assumed to be at least level 1, since its stats read Point[Lv-1]; buildings 1
	/// and 2 show a locked view before their unlock wave, a fixed buy price at level 0 afterwards,
	/// then upgrade prices.
	/// </summary>
	void set_headquarter_panel() {
		int stageno = define._stageno + 1;
		int Lv = define.get_headLv(0);
		if(Lv >= StaticData.HouseData.Instance.GetData[0].MaxLv) {
			m_sprhead[2].gameObject.SetActive(false);
			m_labelhead[2].gameObject.SetActive(false);
			m_labelhead[1].text = string.Format("{0}", StaticData.HouseData.Instance.GetData[0].Point[Lv-1].Int);
			m_labelhead[0].text = "Lv MAX";
		}
		else {
			m_labelhead[0].text = string.Format("Lv {0}", Lv);
			m_labelhead[1].text = string.Format("{0}", StaticData.HouseData.Instance.GetData[0].Point[Lv-1].Int);
			m_labelhead[2].text = string.Format("{0}", StaticData.HouseData.Instance.GetData[0].Cost[Lv-1].Int);
		}
		
		int Lv1 = define.get_headLv(1);
		m_sprhead[5].spriteName = "alert_upgrade00@2x";
		if(stageno < StaticData.HouseData.Instance.GetData[1].UnlockWave.Int && Lv1 == 0) {
			m_sprhead[3].spriteName = "head_skill01_0@2x";
			m_sprhead[4].gameObject.SetActive(false);
			m_sprhead[5].gameObject.SetActive(false);
			m_labelhead[3].text = "Available At Wave " + StaticData.HouseData.Instance.GetData[1].UnlockWave.Int;
			m_labelhead[4].gameObject.SetActive(false);
			m_labelhead[5].gameObject.SetActive(false);
		}
		else {
			if(Lv1 >= StaticData.HouseData.Instance.GetData[1].MaxLv) {
				m_labelhead[3].text = "Lv MAX";
				m_labelhead[5].gameObject.SetActive(false);
				m_sprhead[5].gameObject.SetActive(false);
			}
			else {
				if(Lv1 == 0) {
					m_labelhead[5].text = string.Format("{0}", 300);
					m_sprhead[5].spriteName = "alert_buy00@2x";
					m_sprhead[3].spriteName = "head_skill01_0@2x";
				}
				else {
					m_sprhead[3].spriteName = "head_skill01_1@2x";
					// Building 1 prices the next step with Cost[Lv1], unlike building 0 which uses
					// Cost[Lv-1].
					m_labelhead[5].text = string.Format("{0}", StaticData.HouseData.Instance.GetData[1].Cost[Lv1].Int);
				}
				m_labelhead[3].text = string.Format("Lv {0}", Lv1);
			}
			if(Lv1 > 0)
				m_labelhead[4].text = string.Format("{0}", StaticData.HouseData.Instance.GetData[1].Point[Lv1-1].Int);
		}
		
		int Lv2 = define.get_headLv(2);
		m_sprhead[8].spriteName = "alert_upgrade00@2x";
		if(stageno < StaticData.HouseData.Instance.GetData[2].UnlockWave.Int && Lv2 == 0) {
			m_sprhead[6].spriteName = "head_skill02_0@2x";
			m_sprhead[7].gameObject.SetActive(false);
			m_sprhead[8].gameObject.SetActive(false);
			m_labelhead[6].text = "Available At Wave " + StaticData.HouseData.Instance.GetData[2].UnlockWave.Int;
			m_labelhead[7].gameObject.SetActive(false);
			m_labelhead[8].gameObject.SetActive(false);
		}
		else {
			if(Lv2 >= StaticData.HouseData.Instance.GetData[2].MaxLv) {
				m_labelhead[6].text = "Lv MAX";
				m_labelhead[8].gameObject.SetActive(false);
				m_sprhead[8].gameObject.SetActive(false);
			}
			else {
				if(Lv2 == 0) {
					m_labelhead[8].text = string.Format("{0}", 9000);
					m_sprhead[8].spriteName = "alert_buy00@2x";
					m_sprhead[6].spriteName = "head_skill02_0@2x";
				}
				else {
					m_sprhead[6].spriteName = "head_skill02_1@2x";
					m_labelhead[8].text = string.Format("{0}", get_pricecannon(Lv2));
				}
				m_labelhead[6].text = string.Format("Lv {0}", Lv2);
			}
			if(Lv2 > 0)
				m_labelhead[7].text = string.Format("{0}", StaticData.HouseData.Instance.GetData[2].Point[Lv2-1].Int);
		}
		
		// Building 3 caps at level 3 here rather than reading MaxLv; its next price is
		// get_priceobn(Lv3-1).
		int Lv3 = define.get_headLv(3);
		if(Lv3 == 0) {
			m_sprhead[9].spriteName = "head_skill03_0@2x";
			m_sprhead[10].gameObject.SetActive(false);
			m_labelhead[9].text = "Unlocked At Wave " + StaticData.HouseData.Instance.GetData[3].UnlockWave.Int;
			m_labelhead[10].gameObject.SetActive(false);
		}
		else if(Lv3 >= 3) {
			m_labelhead[9].text = "Lv MAX";
			m_labelhead[10].gameObject.SetActive(false);
			m_sprhead[10].gameObject.SetActive(false);
		}
		else {
			m_sprhead[9].spriteName = "head_skill03_1@2x";
			m_labelhead[10].text = string.Format("{0}", get_priceobn(Lv3-1));
			m_labelhead[9].text = string.Format("Lv {0}", Lv3);
		}
	}
	
	/// <summary>
	/// Shows pick buttons only for owned armies and skills, then for each filled slot shows its
	/// portrait and blocks the matching pick button so it cannot be added twice; the stored ids are
	/// one-based, hence the -1.
	/// </summary>
	void set_select_army_skill_panel() {
		for(int i = 0 ; i < 10 ; i++) {
			NGUITools.SetActive(m_willselect_army[i].gameObject, define.get_armyLv(i) > 0 ? true : false);
			NGUITools.SetActive(m_willselect_army_disable[i].gameObject, false);
		}
		for(int i = 0 ; i < 5 ; i++) {
			if(define._selected_army[i] == 0) {
				NGUITools.SetActive(m_didselect_army[i].gameObject, false);
			}
			else {
				string pic = string.Format("army{0:00}_2@2x", define._selected_army[i]);
				define.Instance.set_image_NGUIImageButton(m_didselect_army[i], pic, pic);
				
				define.Instance.set_collider(m_willselect_army[define._selected_army[i]-1].gameObject, false);
				NGUITools.SetActive(m_willselect_army_disable[define._selected_army[i]-1].gameObject, true);
			}
		}
		
		for(int i = 0 ; i < 6 ; i++) {
			NGUITools.SetActive(m_willselect_skill[i].gameObject, define.get_alice_skillLv(i+1) > 0 ? true : false);
			NGUITools.SetActive(m_willselect_skill_disable[i].gameObject, false);
		}
		
		for(int i = 0 ; i < 2 ; i++) {
			if(define._selected_skill[i] == 0) {
				NGUITools.SetActive(m_didselect_skill[i].gameObject, false);
			}
			else {
				string pic = string.Format("alice_skill{0:00}_1@2x", define._selected_skill[i]);
				define.Instance.set_image_NGUIImageButton(m_didselect_skill[i], pic, pic);
				
				define.Instance.set_collider(m_willselect_skill[define._selected_skill[i]-1].gameObject, false);
				NGUITools.SetActive(m_willselect_skill_disable[define._selected_skill[i]-1].gameObject, true);
			}
		}
		
		
		
	}

	/// <summary>
	/// The message box prefab is created once, parented to the first camera at z -550 and reused;
	/// attribute is handed back to ResponseMessageBox to tell the dialogs apart.
	/// </summary>
	public void ShowMessageBox(GameObject sender, string msg, UIPanelMessageBox.ETYPE type, int attribute) {
		if(m_panelMsgBox == null) {
			GameObject go = Instantiate(Resources.Load("panel/PanelMessageBox")) as GameObject;
			
			go.transform.parent = m_cameras[0].transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(0.0f, 0.0f, -550.0f);
			m_panelMsgBox = go.GetComponent<UIPanelMessageBox>();
		}
		
		m_panelMsgBox.gameObject.SetActive(true);
		m_panelMsgBox.ShowMessage(sender, msg, type, attribute);
	}
	
	public void ShowMessageBox(string msg) {
		ShowMessageBox(null, msg, UIPanelMessageBox.ETYPE.OK, 0);
	}
	
	/// <summary>
	/// 100 is the review prompt from Start: it opens the store review page and records
	/// define._isreview; 110 is the quit prompt from CheckEscapeKey; other attributes do nothing
	/// here.
	/// </summary>
	public override void ResponseMessageBox(int attribute) {
		if(attribute == 100) {
			define.Instance.ConnectReviewPage_Android("com.elmeren.bloodygirl");
			define._isreview = 1;
			define.Instance.save_information();
		}
		else if(attribute == 110) {
			Application.Quit();
		}
	}
	
	// panel 4
	void onClickSelectArmyCancel(string type) {
		string check = "butCurArmy";
		string sel = type.TrimStart(check.ToCharArray());
		int no = int.Parse(sel);
		if(define._selected_army[no] > 0) {
			playSound(0);
			
			int id = define._selected_army[no] - 1;
			
			define.Instance.set_collider(m_willselect_army[id].gameObject, true);
			NGUITools.SetActive(m_willselect_army_disable[id].gameObject, false);
			
			define._selected_army[no] = 0;
			
			int[] temp = new int[5];
			int count = 0;
			for(int i = 0 ; i < 5 ; i++) {
				if(define._selected_army[i] > 0) {
					temp[count++] = define._selected_army[i];
				}
			}
			for(int i = 0 ; i < 5 ; i++) {
				define._selected_army[i] = temp[i];
			}
			
			for(int i = 0 ; i < 5 ; i++) {
				NGUITools.SetActive(m_didselect_army[i].gameObject, define._selected_army[i] > 0 ? true : false);
				if(define._selected_army[i] > 0) {
					string pic = string.Format("army{0:00}_2@2x", define._selected_army[i]);
					define.Instance.set_image_NGUIImageButton(m_didselect_army[i], pic, pic);
				}
			}
			
		}
	}
	/// <summary>
	/// Does nothing once all five slots are full. The number in the button name is the army index,
	/// stored one-based: "butSelectArmy4" puts 5 in the first empty slot and blocks pick button 4.
	/// </summary>
	void onClickSelectArmy(string type) {
		if(define._selected_army[0] > 0 && define._selected_army[1] > 0 &&
			define._selected_army[2] > 0 && define._selected_army[3] > 0 &&
			define._selected_army[4] > 0)
		{
			return;
		}
		playSound(0);
		string check = "butSelectArmy";
		string sel = type.TrimStart(check.ToCharArray());
		int no = int.Parse(sel);
		
		for(int i = 0 ; i < 5 ; i++) {
			if(define._selected_army[i] == 0) {
				define._selected_army[i] = no+1;
				NGUITools.SetActive(m_didselect_army[i].gameObject, true);
				string pic = string.Format("army{0:00}_2@2x", define._selected_army[i]);
				define.Instance.set_image_NGUIImageButton(m_didselect_army[i], pic, pic);
				break;
			}
		}
		
		
		define.Instance.set_collider(m_willselect_army[no].gameObject, false);
		NGUITools.SetActive(m_willselect_army_disable[no].gameObject, true);
		
	}
	
	/// <summary>
	/// Same as the army cancel but with two skill slots, so [2,5] with slot 0 cancelled becomes
	/// [5,0].
	/// </summary>
	void onClickSelectSkillCancel(string type) {
		string check = "butCurSkill";
		string sel = type.TrimStart(check.ToCharArray());
		int no = int.Parse(sel);
		if(define._selected_skill[no] > 0) {
			playSound(0);
			
			int id = define._selected_skill[no] - 1;
			
			define.Instance.set_collider(m_willselect_skill[id].gameObject, true);
			NGUITools.SetActive(m_willselect_skill_disable[id].gameObject, false);
			
			define._selected_skill[no] = 0;
			
			int[] temp = new int[2];
			int count = 0;
			for(int i = 0 ; i < 2 ; i++) {
				if(define._selected_skill[i] > 0) {
					temp[count++] = define._selected_skill[i];
				}
			}
			for(int i = 0 ; i < 2 ; i++) {
				define._selected_skill[i] = temp[i];
			}
			
			for(int i = 0 ; i < 2 ; i++) {
				NGUITools.SetActive(m_didselect_skill[i].gameObject, define._selected_skill[i] > 0 ? true : false);
				if(define._selected_skill[i] > 0) {
					string pic = string.Format("alice_skill{0:00}_1@2x", define._selected_skill[i]);
					define.Instance.set_image_NGUIImageButton(m_didselect_skill[i], pic, pic);
				}
			}
			
		}
	}
	
	/// <summary>
	/// The digits are the pick button index, so "butSelectSkill0" selects skill id 1; does nothing
	/// while both slots are taken.
	/// </summary>
	void onClickSelectSkill(string type) {
		if(define._selected_skill[0] > 0 && define._selected_skill[1] > 0)
		{
			return;
		}
		playSound(0);
		string check = "butSelectSkill";
		string sel = type.TrimStart(check.ToCharArray());
		int no = int.Parse(sel);
		
		for(int i = 0 ; i < 2 ; i++) {
			if(define._selected_skill[i] == 0) {
				define._selected_skill[i] = no+1;
				NGUITools.SetActive(m_didselect_skill[i].gameObject, true);
				string pic = string.Format("alice_skill{0:00}_1@2x", define._selected_skill[i]);
				define.Instance.set_image_NGUIImageButton(m_didselect_skill[i], pic, pic);
				break;
			}
		}
		define.Instance.set_collider(m_willselect_skill[no].gameObject, false);
		NGUITools.SetActive(m_willselect_skill_disable[no].gameObject, true);
	}
	
	// panel 0
	void onClickShowUpgrade(string type) {
		playSound(0);
		string check = "butShowUpgradePanel";
		string sel = type.TrimStart(check.ToCharArray());
		int no = int.Parse(sel);
		string[] functions = { "set_alice_panel", "set_army_panel", "set_headquarter_panel" };
		
		define.Instance.set_active_collider(m_panel[no].gameObject, true);
		define.Instance.set_collider(m_panel[0].gameObject, false);
		define.Instance.set_active_collider(m_panel[6].gameObject, true);
		
		SendMessage(functions[no-1], SendMessageOptions.DontRequireReceiver);
	}
	
	// panel 1
	void onClickAliceUpgrade(string type) {
		string check = "butaliceitem";
		string sel = type.TrimStart(check.ToCharArray());
		m_sbsel = int.Parse(sel);
		playSound(0);
		
		string upgradepic = "alert_upgrade00@2x";
		string selectedpic = "alert_upgrade01@2x";
		define.Instance.set_image_NGUIImageButton(m_upgradeconfirm_button, upgradepic, selectedpic);
		
		string portrait = string.Empty;
		int optBefore1 = 0, optAfter1 = 0, optBefore2 = 0, optAfter2 = 0, cost = 0;
		int Lv = m_sbsel < 7 ? define.get_alice_skillLv(m_sbsel) : 0;
		int optBefore3 = 0, optAfter3 = 0;
		// Panel types: 0 shows three stats, 1 one attack stat, 8 three percent stats, 6 a
		// purchase, 4 no upgrade. Cake and train set their type only inside the length check, so
		// otherwise they keep the value from this line.
		int type_upgradepanel = Lv < StaticData.AliceData.Instance.catt.MaxLv ? 1 : 4;
		if(m_sbsel < 7 && Lv < 1) {
			Lv = 1;
		}
		// Row 0 fills all three stat pairs so the confirm panel shows attack, gun attack and
		// health; onClickUpgradeOK copies these After values into define.
		if(m_sbsel == 0) {
			type_upgradepanel = Lv < StaticData.AliceData.Instance.catt.MaxLv ? 0 : 4;
			if(Lv < StaticData.AliceData.Instance.catt.Point.Length) {
				cost = StaticData.AliceData.Instance.catt.Cost[Lv-1].Int;
				optBefore1 = StaticData.AliceData.Instance.hp.Point[Lv-1].Int;
				optAfter1 = StaticData.AliceData.Instance.hp.Point[Lv].Int;
				optBefore2 = StaticData.AliceData.Instance.catt.Point[Lv-1].Int;
				optAfter2 = StaticData.AliceData.Instance.catt.Point[Lv].Int;
				optBefore3 = StaticData.AliceData.Instance.gatt.Point[Lv-1].Int;
				optAfter3 = StaticData.AliceData.Instance.gatt.Point[Lv].Int;
			}
		}
		else if(m_sbsel == 1) {
			type_upgradepanel = Lv < StaticData.AliceData.Instance.cshot.MaxLv ? 1 : 4;
			if(Lv < StaticData.AliceData.Instance.cshot.Point.Length) {
				cost = StaticData.AliceData.Instance.cshot.Cost[Lv-1].Int;
				optBefore2 = StaticData.AliceData.Instance.cshot.Point[Lv-1].Int;
				optAfter2 = StaticData.AliceData.Instance.cshot.Point[Lv].Int;
			}
		}
		else if(m_sbsel == 2) {
			type_upgradepanel = Lv < StaticData.AliceData.Instance.slash.MaxLv ? 1 : 4;
			if(Lv < StaticData.AliceData.Instance.slash.Point.Length) {
				cost = StaticData.AliceData.Instance.slash.Cost[Lv-1].Int;
				optBefore2 = StaticData.AliceData.Instance.slash.Point[Lv-1].Int;
				optAfter2 = StaticData.AliceData.Instance.slash.Point[Lv].Int;
			}
		}
		else if(m_sbsel == 3) {
			type_upgradepanel = Lv < StaticData.AliceData.Instance.mgun.MaxLv ? 1 : 4;
			if(Lv < StaticData.AliceData.Instance.mgun.Point.Length) {
				cost = StaticData.AliceData.Instance.mgun.Cost[Lv-1].Int;
				optBefore2 = StaticData.AliceData.Instance.mgun.Point[Lv-1].Int;
				optAfter2 = StaticData.AliceData.Instance.mgun.Point[Lv].Int;
			}
		}
		else if(m_sbsel == 4) {
			if(Lv < StaticData.AliceData.Instance.cake.Point.Length) {
				type_upgradepanel = Lv < StaticData.AliceData.Instance.cake.MaxLv ? 8 : 4;
				cost = StaticData.AliceData.Instance.cake.Cost[Lv-1].Int;
				optBefore1 = StaticData.AliceData.Instance.cake.Point[Lv-1].Int;
				optAfter1 = StaticData.AliceData.Instance.cake.Point[Lv].Int;
				optBefore2 = StaticData.AliceData.Instance.cake.Point[Lv-1].Int;
				optAfter2 = StaticData.AliceData.Instance.cake.Point[Lv].Int;
				optBefore3 = StaticData.AliceData.Instance.cake.Point[Lv-1].Int;
				optAfter3 = StaticData.AliceData.Instance.cake.Point[Lv].Int;
			}
		}
		else if(m_sbsel == 5) {
			type_upgradepanel = Lv < StaticData.AliceData.Instance.hammer.MaxLv ? 1 : 4;
			if(Lv < StaticData.AliceData.Instance.hammer.Point.Length) {
				cost = StaticData.AliceData.Instance.hammer.Cost[Lv-1].Int;
				optBefore2 = StaticData.AliceData.Instance.hammer.Point[Lv-1].Int;
				optAfter2 = StaticData.AliceData.Instance.hammer.Point[Lv].Int;
			}
		}
		else if(m_sbsel == 6) {
			if(Lv < StaticData.AliceData.Instance.train.Point.Length) {
				type_upgradepanel = Lv < StaticData.AliceData.Instance.train.MaxLv ? 1 : 4;
				cost = StaticData.AliceData.Instance.train.Cost[Lv-1].Int;
				optBefore2 = StaticData.AliceData.Instance.train.Point[Lv-1].Int;
				optAfter2 = StaticData.AliceData.Instance.train.Point[Lv].Int;
			}
		}
		else if(m_sbsel == 7) {
			type_upgradepanel = 6;
			portrait = "alice_skill09_1";
			// A weapon can be bought (type 6) from state 0, or from state 100 once _stageno
			// reaches 29; it shows no button when at 100 below that wave or at 200.
			if((define.get_alice_weapon_buy(0) == 100 && define._stageno < 29) || define.get_alice_weapon_buy(0) == 200) {
				type_upgradepanel = 4;
			}
			
			if(define.get_alice_weapon_buy(0) == 100 && define._stageno < 29) {
				portrait = "alice_skill11_0";
			}
			else if(define.get_alice_weapon_buy(0) == 200 || (define.get_alice_weapon_buy(0) == 100 && define._stageno >= 29)) {
				portrait = "alice_skill11_1";
			}
			
			// The first purchase costs weaponCost[0], the second weaponCost[1].
			cost = define.get_alice_weapon_buy(0) == 0 ? StaticData.AliceData.Instance.weaponCost[0].Int : StaticData.AliceData.Instance.weaponCost[1].Int;
			
			// The title and text below are read from ids 40+m_sbsel and 15+m_sbsel, i.e. 47 and 22
			// for row 7; copying ids 49 and 24 into those slots makes them show the upgraded
			// weapon's text.
			if(define.get_alice_weapon_buy(0) >= 100) {
				define.Instance.set_string(47, define.Instance.get_string(49));
				define.Instance.set_string(22, define.Instance.get_string(24));
			}
		}
		else if(m_sbsel == 8) {
			type_upgradepanel = 6;
			portrait = "alice_skill10_1";
			if((define.get_alice_weapon_buy(1) == 100 && define._stageno < 29) || define.get_alice_weapon_buy(1) == 200) {
				type_upgradepanel = 4;
			}
			
			if(define.get_alice_weapon_buy(1) == 100 && define._stageno < 29) {
				portrait = "alice_skill12_0";
			}
			else if(define.get_alice_weapon_buy(1) == 200 || (define.get_alice_weapon_buy(1) == 100 && define._stageno >= 29)) {
				portrait = "alice_skill12_1";
			}
			cost = define.get_alice_weapon_buy(1) == 0 ? StaticData.AliceData.Instance.weaponCost[0].Int : StaticData.AliceData.Instance.weaponCost[1].Int;
			
			if(define.get_alice_weapon_buy(1) >= 100) {
				define.Instance.set_string(48, define.Instance.get_string(50));
				define.Instance.set_string(23, define.Instance.get_string(25));
			}
		}
		define.Instance.set_collider(m_panel[1].gameObject, false);
		define.Instance.set_collider(m_panel[6].gameObject, false);
		define.Instance.set_active_collider(m_panel[5].gameObject, true);
		
		string title = define.Instance.get_string(40+m_sbsel);
		string contents = define.Instance.get_string(15+m_sbsel);
		
		// The level labels take the stored skill level, not the adjusted Lv, so a locked skill
		// keeps level 0 in the panel.
		if(m_sbsel < 7)
			set_upgradeconfirm_panel(type_upgradepanel, string.Format("alice_skill{0:00}_", m_sbsel)+(Lv > 0 ? 1 : 0), title, contents, optBefore1, optBefore2, optAfter1, optAfter2, define.get_alice_skillLv(m_sbsel), define.get_alice_skillLv(m_sbsel) + 1, cost, optBefore3, optAfter3);
		else
			set_upgradeconfirm_panel(type_upgradepanel, portrait, title, contents, optBefore1, optBefore2, optAfter1, optAfter2, 0, 0, cost, optBefore3, optAfter3);
	}
	
	/// <summary>
	/// Armies use type 2 (attack and health) until MaxLv, then 4; stats are filled only for 0 &lt;
	/// Lv &lt; AttackPoint.Length so AttackPoint[Lv] exists. Army index 4 never offers an upgrade
	/// and index 6 uses type 3. Example: index 6 at level 2 uses portrait "army07_2".
	/// </summary>
	void onClickArmyUpgrade(string type) {
		playSound(0);
		string check = "butarmyitem";
		string sel = type.TrimStart(check.ToCharArray());
		m_sbsel = int.Parse(sel);
		string upgradepic = "alert_upgrade00@2x";
		string selectedpic = "alert_upgrade01@2x";
		define.Instance.set_image_NGUIImageButton(m_upgradeconfirm_button, upgradepic, selectedpic);
		int optBefore1 = 0, optBefore2 = 0, optAfter1 = 0, optAfter2 = 0, cost = 0;
		int Lv = define.get_armyLv(m_sbsel);
		int optBefore3 = 0, optAfter3 = 0;
		
		int type_upgradepanel = Lv < StaticData.ArmyData.Instance.GetData[m_sbsel].MaxLv ? 2 : 4;
		
		int MaxLv = StaticData.ArmyData.Instance.GetData[m_sbsel].AttackPoint.Length;
		if(MaxLv > 1 && Lv > 0 && Lv < MaxLv) {
			cost = StaticData.ArmyData.Instance.GetData[m_sbsel].Cost[Lv-1].Int;
			optBefore2 = StaticData.ArmyData.Instance.GetData[m_sbsel].AttackPoint[Lv-1].Int;
			optAfter2 = StaticData.ArmyData.Instance.GetData[m_sbsel].AttackPoint[Lv].Int;
			optBefore1 = StaticData.ArmyData.Instance.GetData[m_sbsel].HealthPoint[Lv-1].Int;
			optAfter1 = StaticData.ArmyData.Instance.GetData[m_sbsel].HealthPoint[Lv].Int;
		}
		if(m_sbsel == 4) {
			type_upgradepanel = 4;
		}
		else if(m_sbsel == 6) {
			type_upgradepanel = Lv < StaticData.ArmyData.Instance.GetData[m_sbsel].MaxLv ? 3 : 4;
		}
		
		define.Instance.set_collider(m_panel[2].gameObject, false);
		define.Instance.set_collider(m_panel[6].gameObject, false);
		define.Instance.set_active_collider(m_panel[5].gameObject, true);
		
		string title = define.Instance.get_string(51+m_sbsel);
		string contents = define.Instance.get_string(26+m_sbsel);
		
		set_upgradeconfirm_panel(type_upgradepanel, string.Format("army{0:00}_", m_sbsel+1)+(Lv > 0 ? 2 : 1), title, contents, optBefore1, optBefore2, optAfter1, optAfter2, Lv, Lv+1, cost, optBefore3, optAfter3);
	}
	
	/// <summary>
	/// Building 0 uses the health view (type 5). Buildings 1 and 2 compare the wave with fixed
	/// thresholds 7 and 21: at level 0 they show a buy view (6) once the wave is reached, otherwise
	/// no button. Building 3 offers upgrades (type 7) below level 3.
	/// </summary>
	void onClickHeadUpgrade(string type) {
		playSound(0);
		int stageno = define._stageno + 1;
		string check = "butheaditem";
		string sel = type.TrimStart(check.ToCharArray());
		m_sbsel = int.Parse(sel);
		string upgradepic = "alert_upgrade00@2x";
		string selectedpic = "alert_upgrade01@2x";
		define.Instance.set_image_NGUIImageButton(m_upgradeconfirm_button, upgradepic, selectedpic);
		string portrait = string.Empty;
		int optBefore1 = 0, optBefore2 = 0, optAfter1 = 0, optAfter2 = 0, cost = 0;
		int Lv = define.get_headLv(m_sbsel);
		
		int type_upgradepanel = 1;
		if(m_sbsel == 0) {
			type_upgradepanel = Lv < StaticData.HouseData.Instance.GetData[0].MaxLv ? 5 : 4;
			
			portrait = "head_skill00_1";
			if(Lv > 0 && Lv < StaticData.HouseData.Instance.GetData[0].Point.Length) {
				cost = get_priceHouse(Lv-1);
				optBefore1 = StaticData.HouseData.Instance.GetData[0].Point[Lv-1].Int;
				optAfter1 = StaticData.HouseData.Instance.GetData[0].Point[Lv].Int;
			}
		}
		else if(m_sbsel == 1) {
			if(Lv >= StaticData.HouseData.Instance.GetData[1].MaxLv) {
				type_upgradepanel = 4;
			}
			else if(Lv == 0 && stageno < 7) {
				type_upgradepanel = 4;
			}
			else if(Lv == 0 && stageno >= 7) {
				type_upgradepanel = 6;
			}
			else if(Lv > 0 && stageno >= 7) {
				type_upgradepanel = 1;
			}
			portrait = "head_skill01_1";
			// Buildings 1 and 2 price with Cost[Lv], so at level 0 the buy costs Cost[0], and the
			// after-stat is Point[Lv].
			if(Lv < StaticData.HouseData.Instance.GetData[1].Point.Length) {
				cost = StaticData.HouseData.Instance.GetData[1].Cost[Lv].Int;
				optAfter2 = StaticData.HouseData.Instance.GetData[1].Point[Lv].Int;
			}
			if(Lv > 0 && Lv < StaticData.HouseData.Instance.GetData[1].Point.Length) {
				optBefore2 = StaticData.HouseData.Instance.GetData[1].Point[Lv-1].Int;
			}
		}
		else if(m_sbsel == 2) {
			if(Lv >= StaticData.HouseData.Instance.GetData[2].MaxLv) {
				type_upgradepanel = 4;
			}
			else if(Lv == 0 && stageno < 21) {
				type_upgradepanel = 4;
			}
			else if(Lv == 0 && stageno >= 21) {
				type_upgradepanel = 6;
			}
			else if(Lv > 0 && stageno >= 21) {
				type_upgradepanel = 1;
			}
			portrait = "head_skill02_1";
			if(Lv < StaticData.HouseData.Instance.GetData[2].Point.Length) {
				cost = get_pricecannon(Lv);
				optAfter2 = StaticData.HouseData.Instance.GetData[2].Point[Lv].Int;
			}
			if(Lv > 0 && Lv < StaticData.HouseData.Instance.GetData[2].Point.Length) {
				optBefore2 = StaticData.HouseData.Instance.GetData[2].Point[Lv-1].Int;
			}
		}
		else if(m_sbsel == 3) {
			type_upgradepanel = Lv < 3 ? 7 : 4;
			portrait = "head_skill03_1";
			// At level 0 the cost stays 0; set_upgradeconfirm_panel then shows no button because
			// the level is 0 and the type is not 6.
			if(Lv > 0) {
				cost = get_priceobn(Lv-1);
			}
		}
		define.Instance.set_collider(m_panel[3].gameObject, false);
		define.Instance.set_collider(m_panel[6].gameObject, false);
		define.Instance.set_active_collider(m_panel[5].gameObject, true);
		
		string title = define.Instance.get_string(61+m_sbsel);
		string contents = define.Instance.get_string(36+m_sbsel);
		
		set_upgradeconfirm_panel(type_upgradepanel, portrait, title, contents, optBefore1, optBefore2, optAfter1, optAfter2, Lv, Lv+1, cost, 0, 0);
	}
	
	/// <summary>
	/// set_upgradeconfirm_panel only hides rows, so this puts every row and the button back before
	/// the next opening; onClickExitUpgrade calls it.
	/// </summary>
	void upgradepanel_orign_set() {
		NGUITools.SetActive(m_upgradeconfirm_button.gameObject, true);
		
		m_upgradeconfirm_icons[0].gameObject.SetActive(true);
		m_upgradeconfirm_icons[1].gameObject.SetActive(true);
		m_upgradeconfirm_icons[2].gameObject.SetActive(true);
		
		m_upgradeconfirm_mark[0].gameObject.SetActive(true);
		m_upgradeconfirm_mark[1].gameObject.SetActive(true);
		m_upgradeconfirm_mark[2].gameObject.SetActive(true);
		
		m_upgradeconfirm_Before[0].gameObject.SetActive(true);
		m_upgradeconfirm_After[0].gameObject.SetActive(true);
		m_upgradeconfirm_Before[1].gameObject.SetActive(true);
		m_upgradeconfirm_After[1].gameObject.SetActive(true);
		m_upgradeconfirm_Before[2].gameObject.SetActive(true);
		m_upgradeconfirm_After[2].gameObject.SetActive(true);
	}
	
	void onClickBackRoom() {
		playSound(0);
		// Returns to the title scene with 1.5-second fades out and in.
		AutoFade.LoadLevel("GameTitle", 1.5f, 1.5f, Color.black);
	}
	
	/// <summary>
	/// Opens the army and skill selection, hides the gold total and the extra panel 6, then
	/// rebuilds the selection state from define.
	/// </summary>
	void onClickNextSelectArmySkill() {
		NGUITools.SetActive(m_panelTotalgold.gameObject, false);
		playSound(4);
		define.Instance.set_active_collider(m_panel[4].gameObject, true);
		define.Instance.set_collider(m_panel[0].gameObject, false);
		define.Instance.set_active_collider(m_panel[6].gameObject, false);
		
		set_select_army_skill_panel();
	}
	
	void onClickExitUpgradePanel() {
		playSound(0);
		// Closes every panel from index 1 upward and hands input back to the main screen.
		for(int i = 1 ; i < m_panel.Length ; i++) {
			define.Instance.set_active_collider(m_panel[i].gameObject, false);
		}
		define.Instance.set_collider(m_panel[0].gameObject, true);
		define.Instance.set_active_collider(m_panel[6].gameObject, false);
	}
	
	void onClickBuyCoin() {
		playSound(0);
		// Collider-disables each open panel so only the shop reacts; onClickExitCash enables them
		// again.
		for(int i = 1 ; i < m_panel.Length ; i++) {
			if(m_panel[i].gameObject.activeSelf) {
				define.Instance.set_collider(m_panel[i].gameObject, false);
			}
		}
		define.Instance.set_active_collider(m_panel[7].gameObject, true);
	}
	
	void onClickBackSelect() {
		NGUITools.SetActive(m_panelTotalgold.gameObject, true);
		playSound(0);
		define.Instance.set_active_collider(m_panel[4].gameObject, false);
		
		define.Instance.set_collider(m_panel[0].gameObject, true);
		define.Instance.set_active_collider(m_panel[6].gameObject, false);
	}
	
	/// <summary>
	/// Restores the confirmation widgets first, then re-enables input on whichever upgrade list (1
	/// to 3) is open and on panel 6.
	/// </summary>
	void onClickExitUpgrade() {
		upgradepanel_orign_set();
		playSound(0);
		for(int i = 1 ; i < 4 ; i++) {
			if(m_panel[i].gameObject.activeSelf) {
				define.Instance.set_collider(m_panel[i].gameObject, true);
			}
		}
		define.Instance.set_collider(m_panel[6].gameObject, true);
		define.Instance.set_active_collider(m_panel[5].gameObject, false);
	}
	
	/// <summary>
	/// chp/nhp are health, catk/natk attack, cGunAtk/nGunAtk the third stat; level 0 forces type 4
	/// unless it is a purchase. Types 0 and 8 show three rows (8 adds %), 1 and 5 one row, 2 and 3
	/// two rows, 4 no stats or button, 6 and 7 a button only, with 6 using the buy image.
	/// </summary>
	void set_upgradeconfirm_panel(int type, string portrait, string title, string contents, int chp,
		int catk, int nhp, int natk, int cLv, int nLv, int price, int cGunAtk, int nGunAtk)
	{
		if(type != 6) {
			if(cLv == 0) {
				type = 4;
			}
		}
		m_upgradeconfirm_portrait.gameObject.SetActive(true);
		m_upgradeconfirm_title.gameObject.SetActive(true);
		m_upgradeconfirm_contents.gameObject.SetActive(true);
		m_upgradeconfirm_LvBefore.gameObject.SetActive(true);
		m_upgradeconfirm_LvAfter.gameObject.SetActive(true);
		m_upgradeconfirm_price.gameObject.SetActive(true);
		m_upgradeconfirm_portrait.spriteName = portrait + "@2x";
		m_upgradeconfirm_title.Text = title;
		m_upgradeconfirm_contents.Text = contents;
		m_upgradeconfirm_LvBefore.text = string.Format("Lv{0}", cLv);
		m_upgradeconfirm_LvAfter.text = string.Format("Lv{0}", nLv);
		m_upgradeconfirm_price.text = string.Format("{0}", price);
		// Level labels are shown only for upgrades of owned items, never in the purchase view.
		m_upgradeconfirm_LvBefore.gameObject.SetActive(type != 6 && cLv > 0 ? true : false);
		m_upgradeconfirm_LvAfter.gameObject.SetActive((type != 6 && cLv > 0) && nLv > 0 ? true : false);
		
		if(type == 0 || type == 8) {
			m_upgradeconfirm_icons[0].spriteName = "alert_att@2x";
			m_upgradeconfirm_icons[1].spriteName = "alert_att01@2x";
			m_upgradeconfirm_icons[2].spriteName = "alert_hart@2x";
			m_upgradeconfirm_Before[0].text = string.Format("{0}", catk);
			m_upgradeconfirm_After[0].text = string.Format("{0}", natk);
			m_upgradeconfirm_Before[1].text = string.Format("{0}", cGunAtk);
			m_upgradeconfirm_After[1].text = string.Format("{0}", nGunAtk);
			m_upgradeconfirm_Before[2].text = string.Format("{0}", chp);
			m_upgradeconfirm_After[2].text = string.Format("{0}", nhp);
			
			if(type == 8) {
				m_upgradeconfirm_Before[0].text += "%";
				m_upgradeconfirm_After[0].text += "%";
				m_upgradeconfirm_Before[1].text += "%";
				m_upgradeconfirm_After[1].text += "%";
				m_upgradeconfirm_Before[2].text += "%";
				m_upgradeconfirm_After[2].text += "%";
			}
		}
		else if(type == 1 || type == 5) {
			m_upgradeconfirm_icons[0].spriteName = type == 1 ? "alert_att@2x" : "alert_hart@2x";
			m_upgradeconfirm_icons[1].gameObject.SetActive(false);
			m_upgradeconfirm_icons[2].gameObject.SetActive(false);
			m_upgradeconfirm_mark[1].gameObject.SetActive(false);
			m_upgradeconfirm_mark[2].gameObject.SetActive(false);
			m_upgradeconfirm_Before[0].text = string.Format("{0}", type == 1 ? catk : chp);
			m_upgradeconfirm_After[0].text = string.Format("{0}", type == 1 ? natk : nhp);
			m_upgradeconfirm_Before[1].gameObject.SetActive(false);
			m_upgradeconfirm_After[1].gameObject.SetActive(false);
			m_upgradeconfirm_Before[2].gameObject.SetActive(false);
			m_upgradeconfirm_After[2].gameObject.SetActive(false);
		}
		else if(type == 2 || type == 3) {
			m_upgradeconfirm_icons[0].spriteName = type == 3 ? "alert_care@2x" : "alert_att@2x";
			m_upgradeconfirm_icons[1].spriteName = "alert_hart@2x";
			m_upgradeconfirm_icons[2].gameObject.SetActive(false);
			m_upgradeconfirm_mark[2].gameObject.SetActive(false);
			m_upgradeconfirm_Before[0].text = string.Format("{0}", catk);
			m_upgradeconfirm_After[0].text = string.Format("{0}", natk);
			m_upgradeconfirm_Before[1].text = string.Format("{0}", chp);
			m_upgradeconfirm_After[1].text = string.Format("{0}", nhp);
			m_upgradeconfirm_Before[2].gameObject.SetActive(false);
			m_upgradeconfirm_After[2].gameObject.SetActive(false);
		}
		else if(type == 4) {
			m_upgradeconfirm_icons[0].gameObject.SetActive(false);
			m_upgradeconfirm_icons[1].gameObject.SetActive(false);
			m_upgradeconfirm_icons[2].gameObject.SetActive(false);
			
			m_upgradeconfirm_mark[0].gameObject.SetActive(false);
			m_upgradeconfirm_mark[1].gameObject.SetActive(false);
			m_upgradeconfirm_mark[2].gameObject.SetActive(false);
			
			m_upgradeconfirm_Before[0].gameObject.SetActive(false);
			m_upgradeconfirm_After[0].gameObject.SetActive(false);
			m_upgradeconfirm_Before[1].gameObject.SetActive(false);
			m_upgradeconfirm_After[1].gameObject.SetActive(false);
			m_upgradeconfirm_Before[2].gameObject.SetActive(false);
			m_upgradeconfirm_After[2].gameObject.SetActive(false);
			
			m_upgradeconfirm_LvBefore.gameObject.SetActive(false);
			m_upgradeconfirm_LvAfter.gameObject.SetActive(false);
			
			m_upgradeconfirm_price.gameObject.SetActive(false);
			NGUITools.SetActive(m_upgradeconfirm_button.gameObject, false);
		}
		else if(type == 6 || type == 7) {
			NGUITools.SetActive(m_upgradeconfirm_button.gameObject, true);
			if(type == 6) {
				string upgradepic = "alert_buy00@2x";
				string selectedpic = "alert_buy01@2x";
				define.Instance.set_image_NGUIImageButton(m_upgradeconfirm_button, upgradepic, selectedpic);
			}
			m_upgradeconfirm_icons[0].gameObject.SetActive(false);
			m_upgradeconfirm_icons[1].gameObject.SetActive(false);
			m_upgradeconfirm_icons[2].gameObject.SetActive(false);
			
			m_upgradeconfirm_mark[0].gameObject.SetActive(false);
			m_upgradeconfirm_mark[1].gameObject.SetActive(false);
			m_upgradeconfirm_mark[2].gameObject.SetActive(false);
			
			m_upgradeconfirm_Before[0].gameObject.SetActive(false);
			m_upgradeconfirm_After[0].gameObject.SetActive(false);
			m_upgradeconfirm_Before[1].gameObject.SetActive(false);
			m_upgradeconfirm_After[1].gameObject.SetActive(false);
			m_upgradeconfirm_Before[2].gameObject.SetActive(false);
			m_upgradeconfirm_After[2].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// The price comes back from the confirmation label; with too little gold only a sound plays.
	/// Otherwise the gold is taken and the open list decides what rises: Alice row 0 also copies
	/// the After labels into _satk, _gatk and _mhp, weapons move 0 to 100 to 200, everything else
	/// gains one level.
	/// </summary>
	void onClickUpgradeOK() {
		int price = int.Parse(m_upgradeconfirm_price.text);
		
		if(define._coin < price) {
			playSound(2);
			return;
		}
		define._coin -= price;
		
		if(m_panel[1].gameObject.activeSelf) {
			if(m_sbsel == 0) {
				define.set_alice_skillLv(m_sbsel, define.get_alice_skillLv(m_sbsel)+1);
				define._satk = int.Parse(m_upgradeconfirm_After[0].text);
				define._gatk = int.Parse(m_upgradeconfirm_After[1].text);
				define._mhp = int.Parse(m_upgradeconfirm_After[2].text);
			}
			else if(m_sbsel == 7) {
				define.set_alice_weapon_buy(0, define.get_alice_weapon_buy(0) == 100 ? 200 : 100);
			}
			else if(m_sbsel == 8) {
				define.set_alice_weapon_buy(1, define.get_alice_weapon_buy(1) == 100 ? 200 : 100);
			}
			else {
				define.set_alice_skillLv(m_sbsel, define.get_alice_skillLv(m_sbsel)+1);
			}
			
			set_alice_panel();
		}
		else if(m_panel[2].gameObject.activeSelf) {
			define.set_armyLv(m_sbsel, define.get_armyLv(m_sbsel)+1);
			set_army_panel();
		}
		else if(m_panel[3].gameObject.activeSelf) {
			define.set_headLv(m_sbsel, define.get_headLv(m_sbsel)+1);
			set_headquarter_panel();
		}
		// Saves after the level change and before closing, then refreshes the gold label at once.
		define.Instance.save_information();
		
		m_labelTotalGold.text = string.Format("{0}", define._coin);
		playSound(1);
		onClickExitUpgrade();
	}
	
	/// <summary>
	/// Leaving for battle needs at least one selected army. The analytics label reads, for example,
	/// "hard, stgno:4" for stage index 4 in hard mode; data is saved before the GameRuns scene
	/// loads.
	/// </summary>
	void onClickNextGoBattle() {
		int nArmy = 0;
		for(int i = 0 ; i < 5 ; i++) {
			if(define._selected_army[i] > 0) {
				nArmy++;
			}
		}
		
		if(nArmy < 1) {
			return;
		}
		playSound(5);
		
		
		string label = string.Format("{0}, stgno:{1}", define._hard > 0 ? "hard" : "normal", define._stageno);
		define.Instance.SendGoogleAnalytics(new GAEvent("GAME_ACTION", "Battle Begin", label));
		
		define.Instance.save_information();
		
		AutoFade.Instance.start_loading();
		AutoFade.LoadLevel("GameRuns", 1.5f, 1.5f, Color.black);
	}
	
	
	void onClickQueryInventory(GameObject go) {
		// A new inventory panel is created on each press rather than reused; hiding the button
		// afterwards keeps it to one panel per list received.
		GameObject panel = Instantiate(Resources.Load("panel/PanelQueryInvetory")) as GameObject;
		panel.transform.parent = m_cameras[0].transform;
		panel.transform.localScale = Vector3.one;
		panel.transform.localPosition = new Vector3(0.0f, 0.0f, -300.0f);
		
		panel.SetActive(true);
		
		m_BtnQueryInventory.SetActive(false);
	}
	
	/// <summary>
	/// The cooldown starts at press time, before any video plays and even when offline, where only
	/// a message box appears. The reward panel comes from UnityAdsVideoCompleted.
	/// </summary>
	void onClickShowUnityAdsVideo(GameObject go) {
		playSound(0);
		m_objAdsVideoGoldFree.SetActive(false);
		m_strRemainAdsVideoTime.gameObject.SetActive(true);
		m_strRemainAdsVideoTime.text = "00:00";
		
		_LastAdsVideoShowTime = System.DateTime.Now;
		
		_MaxVideoTime = CONST_SECONDTIME_VIDEO;
		
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			ShowMessageBox("If you see the Video, you can get some gold.");
		}
		else {
			UnityAdsManager.Instance.ShowUnityAdsVedio();
			
			define.Instance.SendGoogleAnalytics(new GAEvent("GAME_ACTION", "Ads", "Video"));
		}
		
	}
	
	void onClickOption(GameObject go) {
		
		playSound(0);
		
		// The option panel is created once at z -100 in front of the first camera and shown again
		// on later presses.
		if(m_panelOption == null) {
			GameObject go2 = (GameObject)Instantiate(Resources.Load("panel/PanelOption"));
			
			go2.transform.parent = m_cameras[0].transform;
			go2.transform.localScale = Vector3.one;
			go2.transform.localPosition = new Vector3(0.0f, 0.0f, -100.0f);
			m_panelOption = go2.GetComponent<UIPanelOption>();
			
		}
		
		m_panelOption.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Index selects both the product id from define._arrProducts and the gold amount. The shop is
	/// locked and a loading overlay shown; success_purchase or failed_purchase then removes the
	/// overlay and closes the shop.
	/// </summary>
	public void onClickCash(int index) {
		
		bool isSimulate = false;
		
		if(isSimulate) {
			playSound(1);
			define._coin += m_cashvalue[index].Int;
			m_labelTotalGold.text = string.Empty + define._coin;
			define.Instance.save_information();
			
			onClickExitCash();
		}
		else {
			define.Instance.set_collider(m_panel[7].gameObject, false);
			m_loading.SetActive(true);
			define.Instance.SendGoogleAnalytics(new GAEvent("GAME_ACTION", "BuyCash", "Type: " + index));
			// The chosen id is also kept in GoogleIABEventListener._ProductID before the purchase
			// request goes out.
			string productID = define._arrProducts[index];
			GoogleIABEventListener._ProductID = productID;
			GoogleIAB.purchaseProduct(productID);
			
		}
	}
	
	void remove_loadingbar() {
		m_loading.SetActive(false);
		// Input returns to the shop only if it is still open.
		if(m_panel[7].gameObject.activeSelf) {
			define.Instance.set_collider(m_panel[7].gameObject, true);
		}
	}
	
	/// <summary>
	/// The message is not used; the overlay is removed and the shop closed.
	/// </summary>
	public override void failed_purchase(string message) {
		remove_loadingbar();
		onClickExitCash();
	}
	
	/// <summary>
	/// Replaces the shared static list with the latest results and shows the inventory button only
	/// when it holds at least one purchase.
	/// </summary>
	public void success_queryinventory_purchase(List<GooglePurchase> purchases) {
		
		UIPanelQueryInvetory._Purchases.Clear();
		
		foreach(GooglePurchase purchase in purchases) {
			UIPanelQueryInvetory._Purchases.Add(purchase);
		}
		
		m_BtnQueryInventory.SetActive(UIPanelQueryInvetory._Purchases.Count > 0);
	}
	
	/// <summary>
	/// On success the gold is credited, define._ispurchase is set, and the data is saved locally
	/// and through SaveCloud; with either result the overlay goes and the shop closes.
	/// </summary>
	public override void success_purchase(bool isSuccess, string productID) {
		if(isSuccess) {
			playSound(2);
			processPurcaseProduct(productID);
			define._ispurchase = 1;
			playSound(1);
			m_labelTotalGold.text = string.Empty + define._coin;
			define.Instance.save_information();
			
			UIPanelOption.SaveCloud(false);
		}
		remove_loadingbar();
		onClickExitCash();
	}
	
	/// <summary>
	/// Finds the product's position in define._arrProducts and credits the matching amount; an id
	/// not in the list keeps index 0 and credits m_cashvalue[0]. Example: the third product id
	/// gives index 2 and adds 80000.
	/// </summary>
	public void processPurcaseProduct(string productID) {
		int choiceIndex = 0;
		
		for(int i = 0 ; i < define._arrProducts.Count ; i++) {
			if(productID == define._arrProducts[i]) {
				choiceIndex = i;
				break;
			}
		}
		
		define._coin += m_cashvalue[choiceIndex].Int;
	}
	
	public void onClickExitCash() {
		// Acts only while the shop is open, so calls from the purchase callbacks after it closed
		// do nothing.
		if(m_panel[7].gameObject.activeSelf) {
			playSound(0);
			for(int i = 1 ; i < m_panel.Length ; i++) {
				if(m_panel[i].gameObject.activeSelf) {
					define.Instance.set_collider(m_panel[i].gameObject, true);
				}
			}
			define.Instance.set_active_collider(m_panel[7].gameObject, false);
		}
	}
	
	/// <summary>
	/// Creates a new reward panel under the first camera for each completion event, whatever the
	/// skipped value, and calls its initialize through SendMessage.
	/// </summary>
	public void UnityAdsVideoCompleted(bool skipped) {
		GameObject prefabRewardPanel = (GameObject)Instantiate(Resources.Load("panel/PanelAdsReward"));
		
		prefabRewardPanel.transform.parent = m_cameras[0].transform;
		prefabRewardPanel.transform.localScale = Vector3.one;
		prefabRewardPanel.transform.localPosition = Vector3.zero;
		
		prefabRewardPanel.SetActive(true);
		
		prefabRewardPanel.SendMessage("initialize");
		
	}
	
	void OnGUI() {
	}
	
	public override void GUIGameEndMode_Destory() {}
	/// <summary>
	/// After the scene fade finishes, input is enabled on the main screen.
	/// </summary>
	public override void did_fade_end() {
		define.Instance.set_collider(m_panel[0].gameObject, true);
	}
	
	/// <summary>
	/// Three separate if-chains run in turn, so a name is tested against each chain; indexed
	/// buttons are matched with Contains and fixed ones with CompareTo. In the last chain
	/// "butCurArmy" is tested before "butSelectArmy", and the battle button's name is
	/// "onClickNextGoBattle".
	/// </summary>
	void OnClickButtonUp(string type) {
		if(type.Contains("butShowUpgradePanel")) {
			onClickShowUpgrade(type);
		}
		else if(type.CompareTo("butBackRoom") == 0) {
			onClickBackRoom();
		}
		else if(type.CompareTo("butNextSelectArmy") == 0) {
			onClickNextSelectArmySkill();
		}
		else if(type.CompareTo("butExitUpgradePanel") == 0) {
			onClickExitUpgradePanel();
		}
		else if(type.CompareTo("butBuyCoin") == 0) {
			onClickBuyCoin();
		}
		else if(type.CompareTo("butBackSelect") == 0) {
			onClickBackSelect();
		}
		
		if(type.Contains("butaliceitem")) {
			onClickAliceUpgrade(type);
		}
		else if(type.CompareTo("butUpgradeExit") == 0) {
			onClickExitUpgrade();
		}
		
		if(type.Contains("butarmyitem")) {
			onClickArmyUpgrade(type);
		}
		if(type.Contains("butheaditem")) {
			onClickHeadUpgrade(type);
		}
		else if(type.CompareTo("butUpgradeOK") == 0) {
			onClickUpgradeOK();
		}
		else if(type.Contains("butCurArmy")) {
			onClickSelectArmyCancel(type);
		}
		else if(type.Contains("butSelectArmy")) {
			onClickSelectArmy(type);
		}
		else if(type.Contains("butCurSkill")) {
			onClickSelectSkillCancel(type);
		}
		else if(type.Contains("butSelectSkill")) {
			onClickSelectSkill(type);
		}
		else if(type.CompareTo("onClickNextGoBattle") == 0) {
			onClickNextGoBattle();
		}
	}
	
	void OnClickButtonDown(string type) {
	}
	
	void OnActivate(UICheckbox check) {
	}
}
