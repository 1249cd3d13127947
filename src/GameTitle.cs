/*
 * Runs the title scene. Update fades the title text in, blinks the touch prompt, and scrolls the
 * mist. A touch then enables the main menu. NGUI button names reach OnClickButtonUp, which
 * dispatches to handlers. These toggle colliders among three panels, change sound and music
 * options, reset progress, or leave for the prologue or GameRoom scene. Escape opens a quit prompt
 * through the shared message box. A cloud button loads saved data when the player is signed in.
 */
using Trollpants.CloudOnce;
using System;
using System.Xml.Serialization;
using System.Security.Cryptography;
using UnityEngine;

public class GameTitle : GameBasic
{
	/// <summary>
	/// Set in Awake and handed out by GetTitle, so it points at the most recently awakened title.
	/// </summary>
	static GameTitle m_instance=null;

	public UISprite m_hardmode=null,m_txtAlice=null,m_pressanykey=null;
	/// <summary>
	/// Index 0 is turned on by the touch and back-to-main handlers, index 1 by options, and index 2
	/// by reset.
	/// </summary>
	public UIPanel[] m_panel=null;
	public UISprite m_sound_on=null,m_music_on=null;
	public UISprite[] m_mist=null;
	public AudioSource m_bgm=null;
	public AudioClip[] m_snd=null;
	public Camera[] m_cameras=null;

	public GameObject m_BtnMoreGame;
	public GameObject m_BtnCloudLoad;

	public GameObject m_Loading=null;

	public UISysFontLabel m_strVersion;
	/// <summary>
	/// 0 fades the title in, 1 blinks the prompt and waits for a touch, and 2 shows the menu;
	/// Update does nothing extra in state 2.
	/// </summary>
	int m_state=0;
	/// <summary>
	/// Cycles from 0 to 1 second and drives the prompt blink.
	/// </summary>
	float m_timer_pressanykey=0;
	public static GameTitle GetTitle()
	{
		return m_instance;
	}

	void OnApplicationFocus(bool focus) 
	{
	}


	// Use this for initialization
	void Awake ()
	{
		m_instance=this;
		// Listeners are wired in Awake, before Start runs.
		define.Instance.AddClickEventListener(m_BtnMoreGame, onClickMoreGame);
		define.Instance.AddClickEventListener(m_BtnCloudLoad, onClickCloudLoad);

		m_strVersion.Text = "Ver 2.10";
	}

	// Use this for initialization
	void Start ()
	{
		if(!define._appstarted)
		{
			define.Instance.initialize ();
		}
		define.Instance.PlayBGM(m_bgm);
		
		m_txtAlice.alpha=0;
		m_pressanykey.alpha=0;
		
		// All three panels start without colliders, so no menu input works until the touch handler
		// reaches state 2.
		define.Instance.set_active_collider(m_panel[0].gameObject,false);
		define.Instance.set_active_collider(m_panel[1].gameObject,false);
		define.Instance.set_active_collider(m_panel[2].gameObject,false);
		
		define.Instance.SubmitScreenRatio(m_cameras);

		// Reachability is checked once here, so the button does not appear or hide later in the
		// scene.
		m_BtnMoreGame.SetActive( Application.internetReachability != NetworkReachability.NotReachable);
	}
	
	void OnEnable()
	{
		// Subscribing in OnEnable and unsubscribing in OnDisable keeps the provider from holding
		// this handler while the object is disabled.
		Trollpants.CloudOnce.Cloud.Provider.OnSignedIn += OnSignedIn;
	}

	void OnDisable()
	{
		Trollpants.CloudOnce.Cloud.Provider.OnSignedIn -= OnSignedIn;
	}

	void OnSignedIn()
	{ 
	}

	void InvokeLoadCloud()
	{
		// Short-circuiting means LoadCloudData runs only when signed in, and the scene changes
		// only if it returns true.
		if(Cloud.Provider.IsSignedIn && UIPanelOption.LoadCloudData())
		{
			AutoFade.LoadLevel("GameRoom",0.7f, 0.7f, Color.black);
		}
	}

	void OnGUI()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		switch(m_state)
		{
		case 0:
			// The step is 0.2 per second of frame time, so the fade takes about five seconds if
			// increase_clamp adds the step and caps at 1.
			m_txtAlice.alpha=define.Instance.increase_clamp(m_txtAlice.color.a,0,1,Time.smoothDeltaTime*0.2f);
			if(m_txtAlice.color.a>=1.0f) m_state=1;
			break;
		case 1:
			m_timer_pressanykey+=Time.smoothDeltaTime;
			// The prompt shows for the first 0.6 s of each 1 s cycle and is hidden for the last
			// 0.4 s.
			if(m_timer_pressanykey>=1.0f) m_timer_pressanykey=0;
			m_pressanykey.alpha=(m_timer_pressanykey<0.6f) ? 1.0f:0.0f;
			break;
		}

        // Only the first two mist sprites move, at 0.05 world units per second leftward. A sprite
        // jumps back to world x 3.48 once its local x drops below -530.
        for (int i = 0; i < 2;i++ )
        {
            Vector3 pos = m_mist[i].transform.position;
            pos.x -= Time.smoothDeltaTime * 0.05f;
            if (m_mist[i].transform.localPosition.x < -530)
            {
                pos.x = 3.48f;
            }
            m_mist[i].transform.position = pos;
        }


		CheckEscapeKey();
	}
    
	void CheckEscapeKey()
	{
		// Escape is ignored while the message box is showing, so quit prompts don't stack.
		if( m_panelMsgBox == null || m_panelMsgBox.gameObject.activeSelf == false )
		{
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				// Tag 110 is what ResponseMessageBox treats as the quit answer.
				ShowMessageBox(null, "Are you sure quit?", UIPanelMessageBox.ETYPE.YesNo, 110);
			}
		}
	}
	
	UIPanelMessageBox m_panelMsgBox=null;
	public void ShowMessageBox( GameObject sender, string msg, UIPanelMessageBox.ETYPE type, int attribute )
	{
		// The box is built once on first use under the first camera at z -550, then reused.
		if( m_panelMsgBox == null )
		{
			GameObject panelMsg = Instantiate( Resources.Load("panel/PanelMessageBox") ) as GameObject;
			panelMsg.transform.parent = m_cameras[0].transform;
			panelMsg.transform.localScale = Vector3.one;
			panelMsg.transform.localPosition =  new Vector3(0, 0, -550);
			m_panelMsgBox = panelMsg.GetComponent<UIPanelMessageBox>();
			
		}
		m_panelMsgBox.gameObject.SetActive(true);
		m_panelMsgBox.ShowMessage( sender, msg, type, attribute );
	}
	
	public override void ResponseMessageBox( int attribute )
	{
		// Only the quit prompt's tag is acted on; any other attribute is ignored.
		if(attribute==110)
		{
			Application.Quit();
		}
	}

    public void playSound(int index)
    {
        // An index past the clip array is skipped without playing.
        if (index < m_snd.Length)
            define.Instance.PlayWave(audio, m_snd[index]);
    }

    void onClickGamePlay()
    {
        playSound(0);

        // A fresh normal-mode game at stage 0 wipes progress and plays the prologue; anything else
        // continues in GameRoom.
        if (define._stageno == 0 && define._hard == 0)
        {
            reset_gameinfo();
            AutoFade.LoadLevel("GamePrologue", 1.5f, 1.5f, Color.black);
        }
        else
        {
            AutoFade.LoadLevel("GameRoom", 1.5f, 1.5f, Color.black);
        }
    }
    void onClickOption()
    {
        playSound(0);

        define.Instance.set_active_collider(m_panel[0].gameObject, false);
        define.Instance.set_active_collider(m_panel[1].gameObject, true);

        // The on-icons are synced with the saved flags each time options open.
        m_sound_on.gameObject.SetActive(define._enablesound);
        m_music_on.gameObject.SetActive(define._enablemusic);

    }

    void onClickCloudLoad(GameObject go)
    {
        InvokeLoadCloud();
    }

	void onClickMoreGame(GameObject go)
	{
        playSound(0);

		// A new panel is instantiated on every click, unlike the cached message box, and placed at
		// z -300.
		GameObject more = Instantiate( Resources.Load("panel/PanelMoreGame") ) as GameObject;
		more.transform.parent = m_cameras[0].transform;
		more.transform.localScale = Vector3.one;
		more.transform.localPosition = new Vector3(0,0,-300);
		more.SetActive(true);
	}

    void onClickReset()
    {
        playSound(0);

        // The options panel uses set_collider while the confirm panel is up; onClickResetYESNO
        // restores it the same way.
        define.Instance.set_collider(m_panel[1].gameObject, false);
        define.Instance.set_active_collider(m_panel[2].gameObject, true);
    }
    void onClickSound()
    {
        // Unlike the other buttons, this toggle plays no click sound.
        define._enablesound = !define._enablesound;

        m_sound_on.gameObject.SetActive(define._enablesound);
        define.Instance.save_option();
    }
    void onClickMusic()
    {
        playSound(0);

        define._enablemusic = !define._enablemusic;
        m_music_on.gameObject.SetActive(define._enablemusic);
        define.Instance.save_option();

        // Pause, not Stop, so the music resumes from the same point.
        if (define._enablemusic) m_bgm.Play();
        else m_bgm.Pause();
    }
    void onClickBackToMain()
    {
        playSound(0);
        define.Instance.set_active_collider(m_panel[0].gameObject, true);
        define.Instance.set_active_collider(m_panel[1].gameObject, false);

        if (define._hard == 0)
            NGUITools.SetActive(m_hardmode.gameObject, false);
    }
    /// <summary>
    /// Restores starting stats, stage, coins and normal mode, then saves. It serves both a new
    /// normal game and the reset YES answer.
    /// </summary>
    public static void reset_gameinfo()
    {
        GameRuns.m_regens.Clear();
        define._mhp = 100;
        define._satk = 9;
        define._gatk = 5;
        define._recoveryhp = 2.5f;
        define._coin = 0;

        define._stageno = 0;
        define.set_alice_weapon_buy(0, 0);
        define.set_alice_weapon_buy(1, 0);
        define._prologue = 0;

        define._hard = 0;

        // Zeroes 7 skills, 10 army types and 4 head entries before the starter entries are raised
        // to level 1.
        for (int i = 0; i < 7; i++)
            define.set_alice_skillLv(i, 0);

        for (int i = 0; i < 10; i++)
            define.set_armyLv(i, 0);

        for (int i = 0; i < 4; i++)
            define.set_headLv(i, 0);

        define.set_alice_skillLv(0, 1);
        define.set_alice_skillLv(1, 1);
        define.set_armyLv(0, 1);
        define.set_headLv(0, 1);

        // Clears all five army slots, puts army 1 in the first, and empties both skill slots.
        for (int i = 0; i < 5; i++) define._selected_army[i] = 0;
        define._selected_army[0] = 1;
        define._selected_skill[0] = define._selected_skill[1] = 0;

        define.Instance.save_information();
    }
    void onClickResetYESNO(int type)
    {
        playSound(0);

        define.Instance.set_collider(m_panel[1].gameObject, true);
        define.Instance.set_active_collider(m_panel[2].gameObject, false);

        // Type 0 is YES; either answer first returns input to the options panel.
        if (type == 0)
        {
            reset_gameinfo();
        }
    }
    void onClickTouchScreen()
    {
        // Taps during the fade-in (state 0) or after the menu opens (state 2) are ignored.
        if (m_state == 1)
        {
            playSound(0);

            // The touch button is looked up by name at runtime; its collider is switched off so it
            // can't fire again.
            GameObject go = GameObject.Find("butTouchScreen");
            if (go != null)
                define.Instance.set_collider(go, false);
			
			m_pressanykey.gameObject.SetActive(false);
            m_state = 2;

            define.Instance.set_active_collider(m_panel[0].gameObject, true);
            // The hard-mode sprite is hidden in normal mode; onClickBackToMain repeats this.
            if (define._hard == 0) NGUITools.SetActive(m_hardmode.gameObject, false);
        }
    }
    
    public override void GUIGameEndMode_Destory()
    {
    }
    
    public override void did_fade_end()
    {
	}
	
    void OnClickButtonUp(string type)
    {
        // Dispatches on the exact button object name; unmatched names do nothing.
        if (type.CompareTo("butPlay") == 0)
        {
            onClickGamePlay();
        }
        else if (type.CompareTo("butOption") == 0)
        {
            onClickOption();
        }
        else if (type.CompareTo("butReset") == 0)
        {
            onClickReset();
        }
        else if (type.CompareTo("butSound") == 0)
        {
            onClickSound();
        }
        else if (type.CompareTo("butMusic") == 0)
        {
            onClickMusic();
        }
        else if (type.CompareTo("butBackToMain") == 0)
        {
            onClickBackToMain();
        }
        else if (type.CompareTo("butResetYES") == 0)
        {
            onClickResetYESNO(0);
        }
        else if (type.CompareTo("butResetNO") == 0)
        {
            onClickResetYESNO(1);
        }
        else if (type.CompareTo("butTouchScreen") == 0)
        {
            onClickTouchScreen();
        }
    }
    void OnClickButtonDown(string type)
    {

    }

    void OnActivate(UICheckbox check)
    {

    }
}
