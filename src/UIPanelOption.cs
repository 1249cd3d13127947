/*
 * Options panel for sound, achievements, leaderboards and cloud save and load through CloudOnce.
 * The save and load buttons first ask for confirmation in a message box. That box calls
 * ResponseMessageBox with code 15 or 16, which runs the save or load a tenth of a second later. A
 * successful load shows a box with code 10, whose answer reloads the GameRoom scene. The static
 * SaveCloud and LoadCloudData copy the define game state to and from CloudVariables, and both need
 * a signed-in provider.
 */
using UnityEngine;
using Trollpants.CloudOnce;
using Trollpants.CloudOnce.Internal.Providers;
using Trollpants.CloudOnce.Leaderboards;
using Trollpants.CloudOnce.Internal;
using SimpleJSON;

//-------------------------------------------------------------------------
// UIPanelOption.cs
//-------------------------------------------------------------------------
public class UIPanelOption : MonoBehaviour 
{
	[SerializeField] private GameObject				m_btnExit;
	[SerializeField] private GameObject 			m_btnAchievement;
	[SerializeField] private GameObject 			m_btnRanking;
	[SerializeField] private GameObject				m_btnCloudSave;
	[SerializeField] private GameObject				m_btnCloudLoad;
	[SerializeField] private GameObject				m_btnSound;
	[SerializeField] private GameObject				m_obSoundMark;

	/*Event functions*/
	// MonoBehaviour
	void Awake()
	{
		define.Instance.AddClickEventListener( m_btnExit, onClickExit );
		define.Instance.AddClickEventListener( m_btnAchievement, onClickAchievement );
		define.Instance.AddClickEventListener( m_btnRanking, onClickRanking );
		define.Instance.AddClickEventListener( m_btnCloudSave, onClickCloudSave );
		define.Instance.AddClickEventListener( m_btnCloudLoad, onClickCloudLoad );
		define.Instance.AddClickEventListener( m_btnSound, onClickSound );
	}

	// Use this for initialization
	void Start()
	{
	}

	void OnEnable()
	{
		m_obSoundMark.SetActive( !define._enablemusic );

		// These handlers are attached only while the panel is enabled and removed in OnDisable. A
		// failed sign-in goes to the same empty handler as a successful one.
		Cloud.Provider.OnInitializeComplete += OnInitializeComplete;
		Cloud.Provider.OnCloudLoadComplete += OnCloudLoadComplete;
		Cloud.Provider.OnSignedIn += OnSignedIn;
		Cloud.Provider.OnSignInFailed += OnSignedIn;
	}
	
	void OnDisable()
	{
		Cloud.Provider.OnInitializeComplete -= OnInitializeComplete;
		Cloud.Provider.OnCloudLoadComplete -= OnCloudLoadComplete;
		Cloud.Provider.OnSignedIn -= OnSignedIn;
		Cloud.Provider.OnSignInFailed -= OnSignedIn;
	}
	
	void OnInitializeComplete()
	{
		GooglePlayGamesCloudProvider.IsGuestUserDefault = false;
	}
	
	void OnCloudLoadComplete( bool result )
	{
	}
	
	void OnSignedIn()
	{
	}

	static void ShowMessageBoxFailLogin()
	{
		GameRoom.GetRoom().ShowMessageBox( "You are not logged in to Google services." );
	}

	/// <summary>
	/// The codes match those this class passes to ShowMessageBox: 10 after a load, 15 for save and
	/// 16 for load. Any other code does nothing.
	/// </summary>
	public void ResponseMessageBox( int attribute )
	{
		if( attribute == 10 )
		{
			// Reached after a cloud load completes; reloads the GameRoom scene with 0.7-second
			// black fades.
			AutoFade.LoadLevel( "GameRoom", 0.7f, 0.7f, Color.black );
		}
		else if( attribute == 15 )
		{
			// Invoke looks the method up by its name string, so renaming InvokeSaveCloud or
			// InvokeLoadCloud breaks these calls without any compile error.
			Invoke( "InvokeSaveCloud", 0.1f );
		}
		else if( attribute == 16 )
		{
			Invoke( "InvokeLoadCloud", 0.1f );
		}
	}

	void InvokeSaveCloud()
	{
		SaveCloud();
	}

	void InvokeLoadCloud()
	{
		if( LoadCloudData() )
		{
			// Code 10 routes the OK press back to ResponseMessageBox, which then reloads the
			// scene.
			GameRoom.GetRoom().ShowMessageBox( this.gameObject, "Cloud Load Complete", UIPanelMessageBox.ETYPE.OK, 10 );
		}
		else
		{
			GameRoom.GetRoom().ShowMessageBox( "Load Failed Cloud!" );
		}
	}

	void onClickAchievement( GameObject go )
	{
		if( Cloud.Provider.IsSignedIn )
		{
			GameRoom.GetRoom().playSound(0);

			Cloud.Provider.Achievements.ShowOverlay();
		}
		else
		{
			ShowMessageBoxFailLogin();
		}
	}

	void onClickRanking( GameObject go )
	{
		if( Cloud.Provider.IsSignedIn )
		{
			GameRoom.GetRoom().playSound(0);

			Cloud.Provider.Leaderboards.ShowOverlay( string.Empty );
		}
		else
		{
			ShowMessageBoxFailLogin();
		}
	}

	public static void SaveCloud( bool isMsgBox = true )
	{
		// Returns silently when not signed in, unlike LoadCloudData, which shows the login
		// message.
		if( Cloud.Provider.IsSignedIn == false )
			return;

		// Uses fixed counts of 7 skill levels, 10 army levels and 4 head levels. LoadCloudData
		// reads back exactly these counts, so changing one means changing both.
		int[] iArrayAliceStatusLv = new int[7];
		int[] iArrayArmyLv = new int[10];
		int[] iArrayHeadLv = new int[4];
		for( int i=0; i<7; ++i )
			iArrayAliceStatusLv[i] = define.get_alice_skillLv(i);
		for( int i=0; i<10; ++i )
			iArrayArmyLv[i] = define.get_armyLv(i);
		for( int i=0; i<4; ++i )
			iArrayHeadLv[i] = define.get_headLv(i);

		// Arrays are stored as strings built with a comma separator and are parsed back with
		// ConvertStringToIntArray on load.
		string strSelectedSkills = define.Instance.ConvertIntArrToString(",", define._selected_skill );
		string strSkillLv = define.Instance.ConvertIntArrToString(",", iArrayAliceStatusLv );
		string strArmyLv = define.Instance.ConvertIntArrToString(",", iArrayArmyLv );
		string strHeadLv = define.Instance.ConvertIntArrToString(",", iArrayHeadLv );
		string strSelectedArmy = define.Instance.ConvertIntArrToString(",", define._selected_army );

		CloudVariables.isReview			= define._isreview;
		CloudVariables.isPrologue		= define._prologue;
		CloudVariables.isHard			= define._hard;
		CloudVariables.mHP 				= define._mhp;
		CloudVariables.sATK 			= define._satk;
		CloudVariables.gATK 			= define._gatk;
		CloudVariables.Recoveryhp		= define._recoveryhp;
		CloudVariables.Coin 			= define._coin;
		CloudVariables.StageNo 			= define._stageno;
		CloudVariables.WeaponBuy0 		= define.get_alice_weapon_buy(0);
		CloudVariables.WeaponBuy1 		= define.get_alice_weapon_buy(1);
		CloudVariables.SelectedSkill 	= strSelectedSkills;
		CloudVariables.SkillLv 			= strSkillLv;
		CloudVariables.ArmyLv 			= strArmyLv;
		CloudVariables.HeadLv 			= strHeadLv;
		CloudVariables.SelectedArmy 	= strSelectedArmy;
		CloudVariables.TotalCoin 		= define._totalcoin;
		// Only a positive purchase flag is written, so a local zero never overwrites a purchase
		// already held in the cloud.
		if( define._ispurchase > 0 )
			CloudVariables.isPurchase = define._ispurchase;

		Cloud.Provider.Storage.Save();

		// isMsgBox lets callers save silently, and no box is shown when there is no GameRoom.
		if( GameRoom.GetRoom() != null && isMsgBox )
			GameRoom.GetRoom().ShowMessageBox( "Cloud Save Complete" );
	}

	void onClickCloudSave( GameObject go )
	{
		if( Cloud.Provider.IsSignedIn == false )
		{
			ShowMessageBoxFailLogin();
			return;
		}

		GameRoom.GetRoom().ShowMessageBox( this.gameObject, "Do you want to cloud save?", UIPanelMessageBox.ETYPE.YesNo, 15 );
	}

	public static bool LoadCloudData()
	{
		if( Cloud.Provider.IsSignedIn == false )
		{
			ShowMessageBoxFailLogin();
			return false;
		}

		Cloud.Provider.Storage.Load();

		// A zero mHP is treated as no usable cloud data, and the call fails before any local value
		// changes.
		if( CloudVariables.mHP == 0 )
			return false;

		define._isreview			= CloudVariables.isReview;
		define._prologue			= CloudVariables.isPrologue;
		define._hard				= CloudVariables.isHard;
		GameRuns.m_regens.Clear();
		define._mhp					= CloudVariables.mHP;
		define._satk				= CloudVariables.sATK;
		define._gatk				= CloudVariables.gATK;
		define._recoveryhp			= CloudVariables.Recoveryhp;
		define._coin				= CloudVariables.Coin;
		define._totalcoin			= CloudVariables.TotalCoin;
		define._stageno				= CloudVariables.StageNo;
		define.set_alice_weapon_buy(0, CloudVariables.WeaponBuy0);
		define.set_alice_weapon_buy(1, CloudVariables.WeaponBuy1);
		string strSkill				= CloudVariables.SelectedSkill;
		string strSkillLv			= CloudVariables.SkillLv;
		string strArmyLv			= CloudVariables.ArmyLv;
		string strHeadLv			= CloudVariables.HeadLv;
		string strArmy				= CloudVariables.SelectedArmy;
		// As when saving, the purchase flag is copied only when positive, so a cloud load cannot
		// clear it locally.
		if( CloudVariables.isPurchase > 0 )
			define._ispurchase		= CloudVariables.isPurchase;

		define._selected_skill = define.Instance.ConvertStringToIntArray(',', strSkill);
		define._selected_army = define.Instance.ConvertStringToIntArray(',', strArmy);
		int[] iArrayAliceStatusLv	= define.Instance.ConvertStringToIntArray(',', strSkillLv);
		int[] iArrayArmyLv		= define.Instance.ConvertStringToIntArray(',', strArmyLv);
		int[] iArrayHeadLv		= define.Instance.ConvertStringToIntArray(',', strHeadLv);
		// Indexing assumes the parsed arrays hold at least 7, 10 and 4 entries, the counts
		// SaveCloud writes.
		for( int i=0; i<7; ++i )
			define.set_alice_skillLv(i, iArrayAliceStatusLv[i]);
		for( int i=0; i<10; ++i )
			define.set_armyLv(i, iArrayArmyLv[i]);
		for( int i=0; i<4; ++i )
			define.set_headLv(i, iArrayHeadLv[i]);

		define.Instance.save_information();

		return true;
	}

	void onClickCloudLoad( GameObject go )
	{
		// There is no sign-in check here. LoadCloudData makes it after the confirmation and shows
		// the login message.
		GameRoom.GetRoom().ShowMessageBox( this.gameObject, "Do you want to cloud load?", UIPanelMessageBox.ETYPE.YesNo, 16 );
	}

	void onClickSound( GameObject go )
	{
		// Music and sound toggle together. The mark shows while music is off, and the choice is
		// saved through save_option.
		define._enablemusic = !define._enablemusic;
		define._enablesound = !define._enablesound;
		m_obSoundMark.SetActive( !define._enablemusic );
		if( define._enablemusic )
			GameRoom.GetRoom().m_bgm.Play();
		else
			GameRoom.GetRoom().m_bgm.Pause();
		define.Instance.save_option();

		GameRoom.GetRoom().playSound(0);
	}

	void onClickExit( GameObject go )
	{
		GameRoom.GetRoom().playSound(0);
		this.gameObject.SetActive( false );
	}
}
