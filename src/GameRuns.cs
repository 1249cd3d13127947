/*
 * Runs one battle stage. Awake and Start load cached monster, army and wave tables from decrypted
 * CSV text, build a pool of inactive prefabs, and set up the army, skill and bread gauges from the
 * player's selections. In the BRun state, Update fills the gauges, spawns monsters at random from
 * the current wave list, moves on to queued rush waves, and detects a clear once no waves or
 * Mob-tagged objects remain. Button callbacks spend bread to spawn armies, fire skills, pause, or
 * raise the bread level. Messages from other objects report kills, pickups and damage to the
 * headquarters, and clear or failure opens a result panel that leads to the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GalnevexCommon;
using Trollpants.CloudOnce;

public class GameRuns : GameBasic {
    /// <summary>
    /// Play moves from BReady to BRun after a one-second delay in Update. It moves to BGameClear
    /// through set_gameclear and to BFailed through set_gameover. Only BRun advances gauges and
    /// spawning.
    /// </summary>
    public enum GameState { BReady, BRun, BPause, BFailed, BGameClear };
    public AudioClip[] m_snd;
    public AudioSource m_bgm;
    public AudioClip[] m_bgmclip;
    public Camera[] m_cameras;

    public UIImageButton[] m_butCreateArmys;
    public UILabel m_labelBreadLv;
    public UILabel m_labelBreadPoint;
    public UISlider[] m_sliderArmys;
    public UIPanel[] m_panels;
    public UISprite[] m_gageBack;
    public UISlider[] m_gageSlider;
    public GameObject m_upgradebread;
    public GameObject m_objBradeBoard;

    public UISlider[] m_sliderSkills;
    public UIImageButton[] m_butSkills;
    public UIImageButton m_butUpgradeBread;
    public UISprite m_sound_on;
    public UISprite m_music_on;
    
    public GameObject m_objFailed;
    public UILabel m_labelFailedCollected;

    public GameObject m_objSuccess;
    public UILabel[] m_labelSuccess;
    public GameObject[] m_headquarter;
    public UISprite m_heroarrive;
    public UILabel  m_txtEnemyPer;
	public GameObject m_objEnemyPer;
    public UILabel m_txtWave;
    public UISprite m_wavespr;

    /// <summary>
    /// Stage count. onClickClearFailedNext clamps define._stageno to LAST_WAVE - 1 and loads the
    /// ending scene once it is reached.
    /// </summary>
    public const int LAST_WAVE = 60;
    /// <summary>
    /// Running id handed to each spawned enemy or army. It wraps back to 11 when it reaches 20000.
    /// </summary>
    private static int m_enemycount = 11;

    /// <summary>
    /// Filled in Start with every object tagged touchException, and cleared in OnDestroy.
    /// </summary>
    public static List<GameObject> m_touchexception = null;
    /// <summary>
    /// Holds the object created when a rush wave begins. didEndOffWithAni sets it back to null.
    /// </summary>
    public static GameObject m_offwith = null;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so GetRuns returns null outside a running stage.
    /// </summary>
    private static GameRuns m_instance = null;

    public static bool _isTutorial = false;
    public static int _admobShowCount = 0;

    /// <summary>
    /// Static so that other scripts can read the play state without a reference to this object.
    /// </summary>
    public static GameState m_state   = GameState.BReady;
    /// <summary>
    /// m_mobs and m_arms are static caches filled once by read_monsterinfo and read_armysinfo. They
    /// keep their contents across scene loads, and create_enemy and create_army index them by kind.
    /// </summary>
    public static List<Monster> m_mobs   = new List<Monster>();
    public static List<Monster> m_arms   = new List<Monster>();
    /// <summary>
    /// Wave table loaded once by read_regeninfos. Entries are copied with copy_regen before use so
    /// that spawning never consumes the cached lists.
    /// </summary>
    public static List<_Regen> m_regens = new List<_Regen>();
    public static List<GameObject> m_prefabs = null;

    /// <summary>
    /// Each flag is 1 while an active clone of that army prefab exists, and blocks another spawn of
    /// that kind in Update. GameObject.Find does not return inactive objects, so pooled copies do
    /// not count.
    /// </summary>
    public static int m_no4Enable = 0, m_no6Enable = 0, m_no7Enable = 0, m_no9Enable = 0;
    /// <summary>
    /// m_housechp runs from m_housemhp down to 0. It drives the HP bar in OnGUI and the headquarter
    /// sprites in set_damage_home.
    /// </summary>
    private int m_housechp    = 0;
    private int m_housemhp    = 0;
    private int m_heroappear  = 0;
    /// <summary>
    /// Kills over total monsters give the percentage label. The total counts the main wave plus
    /// every rush wave, including their bosses.
    /// </summary>
    private int m_mobkillcount = 0;
    private int m_mobtotalcount = 0;
    /// <summary>
    /// m_cPointBread gains one point each m_maxPointBreadTime seconds, up to m_maxPointBread. Army
    /// spawns and bread upgrades spend these points.
    /// </summary>
    private int m_maxPointBread = 0;
    private int m_cPointBread   = 0;
    private float m_cPointBreadTimer = 0;
    private float m_maxPointBreadTime = 0;
    /// <summary>
    /// Time with no waves, rushes or monsters left. set_gameclear runs once it passes 3 seconds.
    /// </summary>
    private float m_clearwaittimer    = 0;
    private int m_cTotalGold          = 0;   //   현재 스테이지에서 속한 금액.
    /// <summary>
    /// m_takeGold collects only the gold from coin pickups. m_cTotalGold also adds the stage award
    /// given in show_clearwindow.
    /// </summary>
    private int m_takeGold            = 0;

    private float m_defaulttimer = 0;
    /// <summary>
    /// Time since the last spawn. A spawn happens once it exceeds m_regen.time, and Awake starts it
    /// at 10 so the first spawn comes early.
    /// </summary>
    private float m_mobtimer     = 0;
    private float m_cleartimer   = 0;
    private float m_check_addwartimer = 0;
    /// <summary>
    /// Countdown set to 15 when the first rush wave begins in normal mode. LateUpdate spawns the
    /// event hero as it crosses 3.
    /// </summary>
    private float m_timer_heroarrive  = 0;
    /// <summary>
    /// Working copy of the current wave. Update removes entries from its arrays list as monsters
    /// spawn, and replaces it when a rush wave begins.
    /// </summary>
    private _Regen m_regen      = null;

    /// <summary>
    /// Bread level index from 0 to 3. It selects entries of m_breadmaxpoint, m_breaduppoint,
    /// m_gageBack and m_gageSlider.
    /// </summary>
    private int m_breadLv = 0;
    /// <summary>
    /// Bread cost per army kind (selected army number minus one). Awake fills it as AntiHackInt
    /// values.
    /// </summary>
    private AntiHackInt[] m_spendOfBread = new AntiHackInt[10];
    private AntiHackInt[] m_breadmaxpoint  = new AntiHackInt[4];
    /// <summary>
    /// Seconds to fill the spawn gauge for each army kind, indexed by the selected army number
    /// minus one.
    /// </summary>
    private float[] m_speedOfGageArmy = new float[] { 3.0f, 4.0f, 4.5f, 5, 6, 5.5f, 7.0f, 7.0f, 6, 7.0f };
    /// <summary>
    /// Bread points needed to upgrade from each level. The button only shows while m_breadLv &lt;
    /// 3, so only the first three entries are ever used.
    /// </summary>
    private int[] m_breaduppoint   = new int[] { 30, 50, 70, 100 };
    /// <summary>
    /// Seconds to fill each skill gauge, indexed by the selected skill number minus one.
    /// </summary>
    private float[] m_speedOfGageSkill = new float[] { 8.0f, 10.0f, 18.0f, 23.0f, 30.0f, 45 };
    private float[,] m_timerCreateArmys = new float[2,5]; // 0: 타이머, 1: 게이지찰 때의 시간 ( 시트 값 )
    private float[] m_timer_skillgage  = new float[2] { 0, 0 };
    /// <summary>
    /// Set to 1 when a skill gauge fills. Nothing else in this class reads it.
    /// </summary>
    private float[] m_timer_skillbutscale = new float[2] { 0,0 };
    /// <summary>
    /// Queue of 1-based wave numbers for the rush waves still to come. Update takes them from the
    /// front.
    /// </summary>
    private List<int> m_rushno = new List<int>();
    /// <summary>
    /// World position that OnGUI projects to the screen to place the headquarters HP bar.
    /// </summary>
    private Vector3 _housepos = new Vector3(50, 1670, 0);
    /// <summary>
    /// Nothing else in this class reads this value.
    /// </summary>
    private int m_clearjumpstage = 1;
    private GameObject m_player = null;

    private UIPanelTutorial m_panelTutorial = null;
    private UIPanelMessageBox m_panelMsgBox = null;
    private float _wavewaittime = 0;

    public static GameRuns GetRuns() { return m_instance; }
    public int GetcPointBread() { return m_cPointBread; }
    public int GetSpendOfBread(int index) { return m_spendOfBread[index].Int; }
    public void SetTimer_skillgage(int index, float vb) { m_timer_skillgage[index] = vb; }
    public float GetSpeedOfGageSkill(int index) { return m_speedOfGageSkill[index]; }

    /// <summary>
    /// When the app loses focus during play, the game is paused without the click sound, so it does
    /// not run on while in the background.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {  // focus is lost or mobile...pause
        if (pauseStatus && m_state == GameState.BRun)
        {
            onClickPause(false);
        }
    }

    /// <summary>
    /// Static fields outlive the scene, so Awake resets the state, the prefab pool and the
    /// army-kind flags before reading options and saved information.
    /// </summary>
    void Awake() {
        m_instance = this;
        // Each value is copied into an AntiHackInt at the matching index. m_spendOfBread gets 10
        // costs and m_breadmaxpoint gets 4 maximums.
        int[] spends = new int[] { 5, 10, 15, 10, 20, 30, 40, 55, 45, 65 };
        for (int i = 0; i < 10; i++) m_spendOfBread[i] = new AntiHackInt((uint)spends[i]);
        int[] maxpoints = new int[] { 50, 75, 100, 125 };
        for (int i = 0; i < 4; i++) m_breadmaxpoint[i] = new AntiHackInt((uint)maxpoints[i]);
        m_prefabs  = new List<GameObject>();
        m_no4Enable = (GameObject.Find("army04@2x(Clone)") != null) ? 1 : 0;
        m_no6Enable = (GameObject.Find("army06@2x(Clone)") != null) ? 1 : 0;
        m_no7Enable = (GameObject.Find("army07@2x(Clone)") != null) ? 1 : 0;
        m_no9Enable = (GameObject.Find("army09@2x(Clone)") != null) ? 1 : 0;

        m_state      = GameState.BReady;
        m_mobtimer   = 10;

        define.Instance.read_option();
        define.Instance.read_information();

        m_player = GameObject.Find("Player");
        // Only slots that have a selected army get a gauge target. Empty slots keep 0 in both
        // rows, and Start hides their sliders.
        for ( int i = 0; i < 5; i++ )
        {
            if ( define._selected_army[i] > 0 ) {
                m_timerCreateArmys[0,i] = 0;
                m_timerCreateArmys[1,i] = m_speedOfGageArmy[define._selected_army[i] - 1];
            }
        }
        
        // The stored level is 1-based and is clamped at 0, so a missing or zero level still
        // indexes the first bread tier.
        m_breadLv  = define.get_headLv(3) - 1;
        if ( m_breadLv < 0 ) m_breadLv = 0;
        m_maxPointBread     = m_breadmaxpoint[m_breadLv].Int;
        // A full gauge always takes about 40 seconds. At level 0, 40/50 gives 0.8 s per point. At
        // level 3, 40/125 gives 0.32 s per point.
        m_maxPointBreadTime = 40f / m_maxPointBread;
        m_housechp = m_housemhp = StaticData.HouseData.Instance.GetData[0].Point[define.get_headLv(0) - 1].Int;
        m_txtWave.text = "" + (define._stageno + 1);

        // Both readers return at once if their static list is already filled, so the CSV is parsed
        // only once per run of the app.
        read_monsterinfo(m_mobs);
        read_armysinfo(m_arms);
    }

    void OnDestroy() {
        m_instance  = null;
        m_touchexception = null;
        m_offwith = null;
        m_prefabs = null;
    }

    void OnEnable() {
    }

    void OnDisable() {
        _isTutorial = false;
        AdMobManager.Instance.HideAdMob();
    }

	// Use this for initialization
	void Start () {
        // Covers starting this scene directly, before the global define state has been set up.
        if ( define._appstarted == false ) define.Instance.initialize();
        define.Instance.PlayBGM(m_bgm);
        m_touchexception = new List<GameObject>();
        GameObject[] exceptions = GameObject.FindGameObjectsWithTag("touchException");
        foreach (GameObject go in exceptions)
        {
            m_touchexception.Add(go);
        }
        // m_breadLv was set in Awake, which runs before Start, so this targets the gauge for the
        // current bread tier.
        m_gageSlider[m_breadLv].sliderValue = 0;
        NGUITools.SetActive(m_upgradebread, false);
        NGUITools.SetActive(m_butUpgradeBread.gameObject, false);
        set_labeltext();
  
        m_regen = null;
        // The stage's wave is copied by its position in m_regens, indexed by define._stageno.
        m_regen = new _Regen();
        read_regeninfos(m_regens);
        copy_regen(m_regens[define._stageno], m_regen);
        m_mobtotalcount += m_regen.arrays.Count;
        if ( m_regen.boss > 0)   m_mobtotalcount++;
        // Each of the three rush slots holds a 1-based wave number, or 0 for none. Rush monsters
        // and bosses are added to the total now so the kill percentage covers the whole stage. For
        // example, a main wave of 20 with a boss and one rush of 10 without a boss gives a total
        // of 31.
        for(int i=0;i<3;i++)
        {
            if ( m_regen.rushno[i] > 0 ) {
                m_rushno.Add(m_regen.rushno[i]);
                _Regen rush = new _Regen();
                copy_regen(m_regens[m_regen.rushno[i] - 1], rush);
                m_mobtotalcount += rush.arrays.Count;
                if ( rush.boss > 0) m_mobtotalcount++;
                rush = null;
            }
        }

        // Create buttons start hidden. Update shows a slot's button once its gauge is full and
        // enough bread is available.
        for (int i = 0; i < 5; i++)
        {
            m_sliderArmys[i].sliderValue = 0;
            NGUITools.SetActive(m_butCreateArmys[i].gameObject, false);
            if (define._selected_army[i] > 0)
            {
                // Button, slider back and slider fill images are picked by two-digit army number
                // with the _1, _2 and _3 suffixes.
                string imgname = string.Format("army{0:00}_2@2x", define._selected_army[i]);
                string pressname = string.Format("army{0:00}_3@2x", define._selected_army[i]);
                define.Instance.set_image_NGUIImageButton(m_butCreateArmys[i], imgname, pressname);
                UISprite spr1 = m_sliderArmys[i].GetComponentInChildren<UISprite>();
                spr1.spriteName = string.Format("army{0:00}_1@2x", define._selected_army[i]);
                UIFilledSprite spr2 = m_sliderArmys[i].GetComponentInChildren<UIFilledSprite>();
                spr2.spriteName = imgname;
            }
            else
            {
                NGUITools.SetActive(m_sliderArmys[i].gameObject, false);
            }
        }
        for (int i = 0; i < 2; i++)
        {
            NGUITools.SetActive(m_butSkills[i].gameObject, false);
            NGUITools.SetActive(m_sliderSkills[i].gameObject, (define._selected_skill[i] > 0 ) ? true : false);
            m_sliderSkills[i].sliderValue = 0;
            if (define._selected_skill[i] > 0)  // selected..
            {
                // Skill sprite names use the selected number minus one, formatted as two digits.
                int n = define._selected_skill[i] - 1;
                define.Instance.set_image_NGUISlider(m_sliderSkills[i], string.Format("skill{0:00}_1@2x", n), string.Format("skill{0:00}@2x", n));
                define.Instance.set_image_NGUIImageButton(m_butSkills[i], string.Format("skill{0:00}@2x", n), string.Format("skill{0:00}_1@2x", n));
            }
            else
            {
                NGUITools.SetActive(m_sliderSkills[i].gameObject, false);
            }
        }
        NGUITools.SetActive(m_gageBack[m_breadLv].gameObject, true);
        NGUITools.SetActive(m_gageSlider[m_breadLv].gameObject, true);
        setup_defencer();
        prepare_resources();
        AutoFade.Instance.stop_loading();

        // Shows 0% at the start, since the kill count is still zero here.
        m_txtEnemyPer.text = string.Format("{0}%", (int)((float)m_mobkillcount / m_mobtotalcount * 100));
        CheckTutorial();
        define.Instance.SubmitScreenRatio(m_cameras);
    }

    /// <summary>
    /// Only runs when a tutorial was requested through the static _isTutorial flag. The panel's
    /// presence then sends kills, damage, pickups and skill-ready events to it.
    /// </summary>
    void CheckTutorial()
    {
        if (_isTutorial == false) return;
        // panel load.
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("panel/PanelTutorial"));
        go.transform.parent = m_cameras[0].transform;
        go.transform.localPosition = new Vector3(0, 0, -100);
        go.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
        go.gameObject.SetActive(true);
        m_panelTutorial = go.GetComponent<UIPanelTutorial>();
    }

    /// <summary>
    /// Pre-builds inactive instances for find_charobj to reuse: one per selected army (by army
    /// number minus one), the 14 monster kinds, and three effect or drop prefabs.
    /// </summary>
    private void prepare_resources()
    {
        for ( int i=0;i<5;i++)
        {
            if ( define._selected_army[i] > 0 ) {
                string prefabname = string.Format("prefabs/army{0:00}@2x", define._selected_army[i] - 1);
                GameObject prefab = (GameObject)GameObject.Instantiate(Resources.Load(prefabname));
                prefab.SetActive(false);
                m_prefabs.Add(prefab);
            }
        }
        for(int i=0;i<14;i++)
        {
            string prefabname = string.Format("prefabs/mob{0:00}@2x", i);
            GameObject prefab = (GameObject)GameObject.Instantiate(Resources.Load(prefabname));
            prefab.SetActive(false);
            m_prefabs.Add(prefab);
        }
        string[] arElements = new string[] { "prefabs/Heroattack00ef@2x", "prefabs/dropitem_coin@2x", "prefabs/dropitem_bread@2x" };
        foreach (string v in arElements)
        {
            GameObject prefab = (GameObject)GameObject.Instantiate(Resources.Load(v));
            prefab.SetActive(false);
            m_prefabs.Add(prefab);
        }
    }

    /// <summary>
    /// Appends to regen.arrays instead of replacing it, so the destination must be a fresh _Regen.
    /// Copying the entries keeps RemoveAt in Update from emptying the cached table.
    /// </summary>
    public static void copy_regen(_Regen src, _Regen regen)
    {
        for( int i = 0; i < src.arrays.Count ; i++ )
        {
            regen.arrays.Add( src.arrays[i] );
        }
        regen.idx     = src.idx;
        regen.boss    = src.boss;
        regen.chpup   = src.chpup;
        regen.atkup   = src.atkup;
        regen.rushno[0]  = src.rushno[0];
        regen.rushno[1]  = src.rushno[1];
        regen.rushno[2]  = src.rushno[2];
        regen.totalcount = src.totalcount;
        regen.time    = src.time;
    }

    /// <summary>
    /// Head level 1 sets how many of the four wall defenders appear: one for each threshold 0, 2, 4
    /// and 6 it exceeds. For example, level 5 places three. Head level 2 adds a gate defender above
    /// 0 and another above 2.
    /// </summary>
    private void setup_defencer()
    {
        Vector3[] pos = new Vector3[] { new Vector3(578, 1068), new Vector3(533, 1068), new Vector3(268, 1075), new Vector3(215, 1075) };
        for ( int i = 0; i < 4; i++)
        {
            if (define.get_headLv(1) > (i * 2))
            {
                GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/defencer@2x"), pos[i], Quaternion.identity);
                go.SendMessage("initialize", 0, SendMessageOptions.DontRequireReceiver);
                go.SendMessage("set_depth", 280, SendMessageOptions.DontRequireReceiver);
            }
        }
        // gate lv1
        if ( define.get_headLv(2) > 0 ) {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/defencer@2x"), new Vector3(320, 1606), Quaternion.identity);
            go.SendMessage("initialize", 1, SendMessageOptions.DontRequireReceiver);
        }
        if (define.get_headLv(2) > 2) {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/defencer@2x"), new Vector3(408, 1070), Quaternion.identity);
            go.SendMessage("initialize", 1, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("set_depth", 280, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// ss is indexed as [column, row]. Columns 0 to 11 map to the Monster fields in order. Row
    /// order sets the index that create_enemy uses for each kind.
    /// </summary>
    public static void read_monsterinfo(List<Monster> mobs)
    {
        if (mobs.Count > 0) return;
        TextAsset ta = Resources.Load("data/mob00") as TextAsset;
        string[,] ss = CSVReader.SplitCsvGrid(PushEncryptor.Decrypt(ta.text));
        int lastRow  = ss.GetUpperBound(1);
        // Row 0 is the header. The loop stops before index lastRow - 1, so the last two rows from
        // GetUpperBound are skipped as well.
        for (int i = 1, j = lastRow - 1; i < j; i++) {
            Monster mob  = new Monster();
            mob.idx      = int.Parse(ss[0, i]);
            mob.name     = ss[1, i];
            mob.movespeed= int.Parse(ss[2, i]);
            mob.range    = int.Parse(ss[3, i]);
            mob.delaytime= float.Parse(ss[4, i]);
            mob.AttackPower = int.Parse(ss[5, i]);
            mob.Health   = int.Parse(ss[6, i]);
            mob.takegold = int.Parse(ss[7, i]);
            mob.takefood = int.Parse(ss[8, i]);
            mob.blowed   = int.Parse(ss[9, i]);
            mob.blowatk  = int.Parse(ss[10, i]);
            mob.HealthBarOffsetY = float.Parse(ss[11, i]);
            mobs.Add(mob);
        }
        ss = null;
        ta = null;
    }

    /// <summary>
    /// Same layout as read_monsterinfo, except that there are no gold or food columns, so blowed,
    /// blowatk and the health-bar offset move to columns 7 to 9.
    /// </summary>
    public static void read_armysinfo(List<Monster> arms)
    {
        if (arms.Count > 0) return;
        TextAsset ta = Resources.Load("data/army00") as TextAsset;
        string[,] ss = CSVReader.SplitCsvGrid(PushEncryptor.Decrypt(ta.text));
        int lastRow  = ss.GetUpperBound(1);
        for (int i = 1, j = lastRow - 1; i < j; i++) {
            Monster mob  = new Monster();
            mob.idx      = int.Parse(ss[0, i]);
            mob.name     = ss[1, i];
            mob.movespeed= int.Parse(ss[2, i]);
            mob.range    = int.Parse(ss[3, i]);
            mob.delaytime= float.Parse(ss[4, i]);
            mob.AttackPower = int.Parse(ss[5, i]);
            mob.Health   = int.Parse(ss[6, i]);
            mob.blowed   = int.Parse(ss[7, i]);
            mob.blowatk  = int.Parse(ss[8, i]);
            mob.HealthBarOffsetY = float.Parse(ss[9, i]);
            arms.Add(mob);
        }
        ss = null;
        ta = null;
    }

    /// <summary>
    /// Hard mode reads a separate world table. Column 1 holds kind=count pairs joined by
    /// underscores. For example, 3=5_7=2 expands to five entries of kind 3 and two of kind 7, and
    /// Update later picks from them at random.
    /// </summary>
    public static void read_regeninfos(List<_Regen> regens)
    {
        if (regens.Count > 0) return;
        string worldName = define._hard == 0 ? "data/world" : "data/world_hard";
        TextAsset ta = Resources.Load(worldName) as TextAsset;
        string[,] ss = CSVReader.SplitCsvGrid(PushEncryptor.Decrypt(ta.text));
        int lastRow  = ss.GetUpperBound(1);
        for (int i = 1, j = lastRow - 1; i < j; i++) {
            _Regen regen = new _Regen();
            string kinds = ss[1,i];
            char[] pairSeparator = new char[] { '_' };
            string[] pairs = kinds.Split(pairSeparator, System.StringSplitOptions.RemoveEmptyEntries );
            int pairCount = pairs.Length;
            // Rows with no pairs are not added at all. The rows that are added are later indexed
            // by position, through define._stageno and rush numbers minus one.
            if ( pairCount > 0 )
            {
                char[] countSeparator = new char[] { '=' };
                for ( int k = 0; k < pairCount; k++)
                {
                    string[] pair = pairs[k].Split(countSeparator, System.StringSplitOptions.RemoveEmptyEntries);
                    int kind = int.Parse( pair[0] );
                    int count = int.Parse( pair[1] ) ;
                    for ( int z = 0; z < count; z++ ) regen.arrays.Add( kind );
                }
                // The wave number in column 0 is stored 0-based. totalcount records the starting
                // size, which the boss and rush thresholds in Update compare against.
                regen.idx       = int.Parse(ss[0,i]) - 1;
                regen.boss      = int.Parse(ss[2,i]);
                regen.chpup     = float.Parse(ss[3,i]);
                regen.atkup     = float.Parse(ss[4,i]);
                regen.rushno[0] = int.Parse(ss[5,i]);
                regen.rushno[1] = int.Parse(ss[6,i]);
                regen.rushno[2] = int.Parse(ss[7,i]);
                regen.time      = float.Parse(ss[8,i]);
                regen.totalcount= regen.arrays.Count;
                regens.Add(regen);

                pairSeparator = null;
            }
        }
        ss = null;
    }

    void set_labeltext()
    {
        m_labelBreadLv.text = string.Format("{0}", m_breadLv + 1 );
        m_labelBreadPoint.text = string.Format("{0}", m_cPointBread );
    }

    /// <summary>
    /// Draws the headquarters HP bar in GUI space, scaled from a 1067x640 reference. GUI y runs
    /// from the top, so the projected screen y is flipped. For example, at half HP the fill is (112
    /// - 2) * 0.5 = 55 reference pixels wide.
    /// </summary>
    void OnGUI()
    {
        Vector3 initpos = GPlayer.m_cameraLayer01.WorldToScreenPoint(_housepos);
        float hp_ratio = (float)m_housechp / m_housemhp;
        float hpheight = 7.5f;
        float hpwidth  = 56;
        float pos_y    = 168;
        float xscale   = define.screenwidth / 1067f;
        float yscale   = define.screenheight / 640f;
        float yy = define.screenheight - initpos.y - pos_y * yscale;
        define.Instance.DrawTextureWithTexCoords(GPlayer.m_texhp, initpos.x - hpwidth * xscale, yy - 1, (hpwidth * 2) * xscale, hpheight * yscale, 0, 0, 54, 6);
        define.Instance.DrawTextureWithTexCoords(GPlayer.m_texhp, initpos.x - (hpwidth - 1) * xscale, yy, ((hpwidth * 2) - 2) * hp_ratio * xscale, 6 * yscale, 0, 6, 54 * hp_ratio, 6);

        // Covers the scene with black while the loading fade is still being checked.
        if (AutoFade.Instance.m_didCheckLoading)
        {
            AutoFade.DrawQuad(Color.black, 1);  // fade.
        }
    }

    /// <summary>
    /// Called through messaging when an enemy dies. For example, 7 kills out of 30 gives 23% after
    /// integer truncation.
    /// </summary>
    void die_actor(GEnemy bd)
    {
        m_mobkillcount++;
        m_txtEnemyPer.text = string.Format("{0}%", (int)((float)m_mobkillcount / m_mobtotalcount * 100));
        if (m_panelTutorial != null)
        {
            StartCoroutine(m_panelTutorial.die_actor(bd, m_mobtotalcount));
        }
    }

    /// <summary>
    /// Advances the stage first, so the review, award and achievement checks all use the number of
    /// the next stage.
    /// </summary>
    void show_clearwindow() {
        define._stageno++;
        if (define._isreview == 0)
        {
            if (define._stageno == 9 || define._stageno == 23)
            {
                GameRoom.m_isreview = true;
            }
        }
        m_objSuccess.SetActive(true);
        int stageno   = define._stageno;
        int awardGold = CommonDefine.GetAwardCoin(m_mobkillcount, stageno);
        m_cTotalGold  += awardGold;
        m_labelSuccess[0].text = string.Empty + awardGold;
        m_labelSuccess[1].text = string.Format("{0}", m_takeGold );
        m_labelSuccess[2].text = string.Format("{0}", m_cTotalGold);

        string achievementID = string.Empty;
        if (define._stageno == 10) achievementID = CloudIDs.AchievementIDs.Stage10Clear;
        else if (define._stageno == 20) achievementID = CloudIDs.AchievementIDs.Stage20Clear;
        else if (define._stageno == 30) achievementID = CloudIDs.AchievementIDs.Stage30Clear;
        else if (define._stageno == 40) achievementID = CloudIDs.AchievementIDs.Stage40Clear;
        else if (define._stageno == 50) achievementID = CloudIDs.AchievementIDs.Stage50Clear;
        else if (define._stageno == 60) achievementID = CloudIDs.AchievementIDs.Stage60Clear;

        // An achievement id is set only on every tenth stage from 10 to 60. It is unlocked and
        // also reported as 100% progress.
        if (achievementID.Length > 1)
        {
            Cloud.Provider.Achievements.UnlockAchievement(achievementID, null);
            Cloud.Provider.Achievements.IncrementAchievement(achievementID, 100.0, null); // progress complete.
        }
    }
    /// <summary>
    /// Damage only counts while playing, while the headquarters still has HP, and while the player
    /// is alive. At or below half of max HP the damaged sprite is shown, and at 0 the ruined one.
    /// For example, with 100 max HP, the sprite switches once HP is 50 or less.
    /// </summary>
    void set_damage_home(int atk)    // BULLET에서 호출.
    {
        if (m_state == GameState.BRun && m_housechp > 0)
        {
            play_wave(52);
            GPlayer gp = m_player.GetComponent<GPlayer>();
            if (gp.m_chp > 0)
            {
                m_housechp -= atk;
                if (m_housechp <= 0)
                {
                    m_headquarter[0].SetActive(false);
                    m_headquarter[1].SetActive(false);
                    m_headquarter[2].SetActive(true);
                    m_housechp = 0;
                    m_player.SendMessage("set_gameover", SendMessageOptions.DontRequireReceiver);
                }
                else if (m_housechp <= m_housemhp / 2)
                {
                    m_headquarter[0].SetActive(false);
                    m_headquarter[1].SetActive(true);
                    m_headquarter[2].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Called when the rush-wave intro ends. It clears the shared reference and switches the
    /// background music to the second clip.
    /// </summary>
    void didEndOffWithAni()
    {
        m_offwith = null;
        m_bgm.Stop();
        m_bgm.clip = m_bgmclip[1];
        define.Instance.PlayBGM(m_bgm);
    }

	// Update is called once per frame
	void Update () {
        // While the tutorial timer runs, the whole frame is skipped, including the escape-key
        // check.
        if ( UIPanelTutorial._TutorialTime > 0 ) return; 
        if (m_state == GameState.BReady)
        {
            m_defaulttimer += Time.smoothDeltaTime;
            if (m_defaulttimer > 1)
            {
                m_defaulttimer = 0;
                m_state = GameState.BRun;// playing
            }
        }
        else if (m_state == GameState.BGameClear)
        {
            if (m_cleartimer > 0) {
                m_cleartimer -= Time.smoothDeltaTime;
                if ( m_cleartimer <= 0 ) {
                    m_cleartimer = 0;
                    m_player.SendMessage("set_gameclear", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        else if (m_state == GameState.BRun)
        {
            // Spawn gauges only advance for slots whose slider is visible, and each is capped at
            // its full time so the ratio stays between 0 and 1.
            for (int i = 0; i < 5; i++)
            {
	            if (m_sliderArmys[i].gameObject.activeSelf)
	            {
	                m_timerCreateArmys[0,i] += Time.smoothDeltaTime;
	                if ( m_timerCreateArmys[0,i] >= m_timerCreateArmys[1,i] ) m_timerCreateArmys[0,i] = m_timerCreateArmys[1,i];

	                float ratio = m_timerCreateArmys[0,i] / m_timerCreateArmys[1,i];
	                m_sliderArmys[i].sliderValue = ratio;
	            }
            }
            // Bread builds while any tier's gauge is visible. The timer resets after each point,
            // and the point total is capped at the current tier's maximum.
            if (m_gageSlider[0].gameObject.activeSelf || m_gageSlider[1].gameObject.activeSelf || m_gageSlider[2].gameObject.activeSelf || m_gageSlider[3].gameObject.activeSelf) {
                m_cPointBreadTimer += Time.smoothDeltaTime;
                if ( m_cPointBreadTimer > m_maxPointBreadTime ) {
                    m_cPointBread ++;
                    if ( m_cPointBread > m_maxPointBread ) m_cPointBread = m_maxPointBread;
                    m_cPointBreadTimer = 0;
                    m_labelBreadPoint.text = string.Format("{0}",m_cPointBread );
                }
                float ratio = (float)m_cPointBread / m_maxPointBread;
                m_gageSlider[m_breadLv].sliderValue = ratio;
            }

            // Refreshed each frame so the limit on one active instance per special army kind
            // follows units that spawn or die.
            m_no4Enable = (GameObject.Find("army04@2x(Clone)") != null) ? 1 : 0;
            m_no6Enable = (GameObject.Find("army06@2x(Clone)") != null) ? 1 : 0;
            m_no7Enable = (GameObject.Find("army07@2x(Clone)") != null) ? 1 : 0;
            m_no9Enable = (GameObject.Find("army09@2x(Clone)") != null) ? 1 : 0;

            // A create button appears only when the slot has an army, its gauge is full, bread
            // covers the cost, and the button is not already showing. Army kinds 4, 6, 7 and 9 are
            // skipped while one of them is active.
            for( int i = 0; i < 5; i++)
            {
                int n = define._selected_army[i] - 1;
                if ( n >= 0 && m_timerCreateArmys[0,i] >= m_timerCreateArmys[1,i] && m_cPointBread >= m_spendOfBread[n].Int && m_butCreateArmys[i].gameObject.activeSelf == false )
	            {
                    if (n == 4 && m_no4Enable > 0) continue; 
                    else if (n == 6 && m_no6Enable > 0) continue;
                    else if (n == 7 && m_no7Enable > 0) continue;
                    else if (n == 9 && m_no9Enable > 0) continue;
	                NGUITools.SetActive(m_butCreateArmys[i].gameObject,true);
	            }
            }

            // One random entry is drawn per spawn interval. The boss spawns once when the
            // remaining list drops below 70% of the starting size. For example, with 20 entries,
            // (int)14.0 = 14, so it appears after the seventh spawn.
            m_mobtimer += Time.smoothDeltaTime;
            if ( m_mobtimer > m_regen.time)
            {
                m_mobtimer = 0;
                if ( m_regen.arrays.Count > 0 )
                {
                    int n = UnityEngine.Random.Range(0, m_regen.arrays.Count);
                    int kind = m_regen.arrays[n];
                    m_regen.arrays.RemoveAt(n); 
                    create_enemy(kind);
                    if (m_regen.arrays.Count < (int)(m_regen.totalcount * 0.7f) && m_regen.boss > 0) {
                        create_enemy(m_regen.boss);
                        m_regen.boss = 0;
                    }
                }
            }

            // Checked every 0.1 s. Once the current list is empty and fewer than 30% of its
            // starting size are still alive as Mob objects, the next rush wave replaces m_regen.
            // For example, with 20 entries that means fewer than 6 alive.
            m_check_addwartimer += Time.smoothDeltaTime;
            if ( m_check_addwartimer > 0.1f )
            {
                m_check_addwartimer = 0;
                if ( m_regen.arrays.Count < 1 )
                {
                    if ( m_rushno.Count > 0 ) {
                        GameObject[] mobs = GameObject.FindGameObjectsWithTag("Mob"); 
                        if ( mobs.Length < (int)(m_regen.totalcount * 0.3f) )
                        {
                            m_regen = null;
                            m_regen = new _Regen();
                            int n = m_rushno[0] - 1;
                            m_rushno.RemoveAt(0);
                            copy_regen(m_regens[n], m_regen);
                            m_offwith = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/offwith@2x"));
                            define.Instance.PlayWave(base.audio, m_snd[2]);
                            // The hero arrival countdown starts only on the first rush wave in
                            // normal mode.
                            if ( m_heroappear == 0 && define._hard == 0 ) {
                                m_timer_heroarrive = 15;
                                m_heroappear = 1;
                            }
                        }
                    }
                }
            }

            // The upgrade prompt shows while points reach the next tier's cost below level 3, and
            // hides again if spending drops points below that cost.
            if (m_upgradebread.activeSelf == false)
            {
                if (m_breadLv < 3 && m_cPointBread >= m_breaduppoint[m_breadLv])
                {
                    NGUITools.SetActive(m_upgradebread, true);
                    NGUITools.SetActive(m_butUpgradeBread.gameObject, true);
                }
            }
            else
            {
                if (m_cPointBread < m_breaduppoint[m_breadLv])
                {
                    NGUITools.SetActive(m_upgradebread, false);
                    NGUITools.SetActive(m_butUpgradeBread.gameObject, false);
                }
            }

            // Clear needs an empty wave list, no queued rushes and no Mob-tagged objects, held for
            // more than 3 accumulated seconds.
            if (m_regen.arrays.Count == 0 && m_rushno.Count == 0)
            {
                GameObject[] mobs = GameObject.FindGameObjectsWithTag("Mob");
                if (mobs.Length == 0)
                {
                    m_clearwaittimer += Time.smoothDeltaTime;
                    if (m_clearwaittimer > 3) set_gameclear();
                }
            }

            // A skill gauge fills up to its skill's time. While GPlayer.m_timer_cake is positive,
            // skill 4's gauge is held at zero. When full, the button shows, or with a tutorial
            // panel present, that panel decides.
            for (int i = 0; i < 2; i++)
            {
                if ( define._selected_skill[i] > 0 && m_timer_skillgage[i] < m_speedOfGageSkill[define._selected_skill[i] - 1] )
                {
                    m_timer_skillgage[i] += Time.smoothDeltaTime;
                    if ( GPlayer.m_timer_cake > 0 && define._selected_skill[i] == 4 )
                    {
                        m_timer_skillgage[i] = 0;
                    }
                    if ( m_timer_skillgage[i] >= m_speedOfGageSkill[define._selected_skill[i] - 1] )
                    {
                        m_timer_skillgage[i] = m_speedOfGageSkill[define._selected_skill[i] - 1];
                        if (m_panelTutorial != null)
                        {
                            m_panelTutorial.ControlSkillButton(i);
                        }
                        else
                        {
                            NGUITools.SetActive(m_butSkills[i].gameObject, true);
                        }
                        m_timer_skillbutscale[i] = 1;
                    }
                    m_sliderSkills[i].sliderValue = m_timer_skillgage[i] / m_speedOfGageSkill[define._selected_skill[i] - 1];
                }
            }
        }

        CheckEscapeKey();
	}

    /// <summary>
    /// Opens the quit prompt only if no message box is visible. The answer comes back through
    /// ResponseMessageBox with attribute 110.
    /// </summary>
    void CheckEscapeKey()
    {
        if (m_panelMsgBox == null || m_panelMsgBox.gameObject.activeSelf == false)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                ShowMessageBox(null, "Are you sure quit?", UIPanelMessageBox.ETYPE.YesNo, 110);
            }
        }
    }

    void LateUpdate()
    {
        // The wave label stays for 3 seconds, then fades at 3.3 alpha per second (about 0.3 s) and
        // is hidden along with its sprite.
        if (m_txtWave.gameObject.activeSelf == true)
        {
            _wavewaittime += Time.smoothDeltaTime;
            if (_wavewaittime > 3)
            {
                m_txtWave.alpha -= Time.smoothDeltaTime * 3.3f;
                m_wavespr.alpha = m_txtWave.alpha;
                if (m_txtWave.alpha <= 0)
                {
                    m_txtWave.alpha = m_wavespr.alpha = 0;
                    NGUITools.SetActive(m_txtWave.gameObject, false);
                    NGUITools.SetActive(m_wavespr.gameObject, false);
                }
            }
        }

        if (m_timer_heroarrive > 0)
            {
                float oldtimer = m_timer_heroarrive;
                m_timer_heroarrive -= Time.smoothDeltaTime;
                // The hero spawns on the single frame when the countdown crosses 3 seconds, and
                // only on stages 14, 18 and 30. The arrival banner then stays until the countdown
                // ends.
                if (oldtimer > 3 && m_timer_heroarrive <= 3)
                {
                    bool createevent = false;
                    if (define._stageno == 14)
                    {
                        create_army(6,true);    // 용사 3번째. :z
                        createevent = true;
                    }
                    else if (define._stageno == 18)
                    {
                        create_army(7, true);    // 용사 4번째. :요괴
                        createevent = true;
                    }
                    else if (define._stageno == 30)
                    {
                        create_army(9, true);   // 용사 5번째. : 삼만이와 캬라몰.
                        createevent = true;
                    }
                    if ( createevent ) NGUITools.SetActive(m_heroarrive.gameObject, true);
                }
                if (m_timer_heroarrive <= 0)
                {
                    m_timer_heroarrive = 0;
                    NGUITools.SetActive(m_heroarrive.gameObject, false);
                }
            }
    }

    /// <summary>
    /// Indexes past the clip array are ignored, so callers can pass any index.
    /// </summary>
    public void play_wave(int idx)
    {
        if ( idx < m_snd.Length ) 
            define.Instance.PlayWave(audio, m_snd[idx]);
    }

    /// <summary>
    /// Takes a pooled or new instance through find_charobj, moves it, and sends initialize(false).
    /// </summary>
    public static GameObject create_effect(string prefab, float x, float y, float z)
    {
        GameObject go = find_charobj( prefab );
        go.transform.position = new Vector3(x, y, z);
        go.SendMessage("initialize", false, SendMessageOptions.DontRequireReceiver);
        return go;
    }

    /// <summary>
    /// Skips the first 8 characters, the "prefabs/" folder prefix, so the name can match clone
    /// names such as mob03@2x(Clone). The first inactive match is reused. Otherwise a new instance
    /// is loaded and added to the pool.
    /// </summary>
    public static GameObject find_charobj(string prefabsName)
    {
        string name = prefabsName.Substring(8);
        foreach (GameObject go in m_prefabs)
        {
            if (go.activeSelf == false && go.name.Contains(name))
            {
                go.SetActive(true);
                return go;
            }
        }
        GameObject q = (GameObject)GameObject.Instantiate(Resources.Load(prefabsName));
        m_prefabs.Add(q);
        return q;
    }

    IEnumerator set_damage(int p)
    {
        if (m_panelTutorial != null)
        {
            StartCoroutine(m_panelTutorial.set_damage(p));
        }
        yield return null;
    }

    /// <summary>
    /// Enemies enter near the right edge of the landscape, on one of three random lanes. Stats from
    /// m_mobs are scaled by the wave's multipliers. For example, Health 100 with chpup 1.5 gives
    /// 150 HP.
    /// </summary>
    void create_enemy(int kind)
    {
        string name = string.Format("prefabs/mob{0:00}@2x", kind);
        int[] arPosY = new int[] { 967, 977, 987 };
	    GameObject mob = find_charobj(name);
	    if ( mob != null ) {
            float x = GPlayer.m_landscapewidth * GPlayer.m_landscape_ratio - 30;   

            GEnemy gem = mob.GetComponent<GEnemy>();
            gem.create_enemy(kind, m_enemycount++, new Vector2( x, arPosY[Random.Range(0, 3)]));
            gem.m_atk   = (int)(m_mobs[kind].AttackPower * m_regen.atkup);
            gem.m_chp   = gem.m_mhp = (int)(m_mobs[kind].Health * m_regen.chpup);
            gem.m_speed = m_mobs[kind].movespeed;
            gem.m_blowed= m_mobs[kind].blowed;
            gem.m_blowatk = m_mobs[kind].blowatk;
            gem.m_range = m_mobs[kind].range;
            gem.m_healthpos = m_mobs[kind].HealthBarOffsetY;
            m_enemycount = m_enemycount + 1;
            if (m_enemycount >= 20000) m_enemycount = 11;
        }
    }

    /// <summary>
    /// Armies enter at x 60 on one of three lanes. Attack and HP come from the army level table,
    /// with a minimum level of 1. Event spawns cost no bread. Normal spawns deduct the cost and
    /// hide any create button that can no longer be afforded.
    /// </summary>
    void create_army(int kind, bool isEvent)
    {
        string name = string.Format("prefabs/army{0:00}@2x", kind);
        int[]  arPosY  = new int[] { 967, 977, 987 };
        GameObject army = find_charobj(name);
        if (army != null) {
            int lv = define.get_armyLv(kind); if (lv < 1) lv = 1;
            GEnemy gem  = army.GetComponent<GEnemy>();
            gem.create_army(kind, m_enemycount++, new Vector2(60, arPosY[Random.Range(0, 3)]));
            gem.m_atk   = StaticData.ArmyData.Instance.GetData[kind].AttackPoint[lv-1].Int;
            gem.m_chp   = gem.m_mhp = StaticData.ArmyData.Instance.GetData[kind].HealthPoint[lv-1].Int;
            gem.m_speed = m_arms[kind].movespeed;
            gem.m_range = m_arms[kind].range;
            gem.m_blowed= m_arms[kind].blowed;
            gem.m_blowatk = m_arms[kind].blowatk;
            gem.m_healthpos = m_arms[kind].HealthBarOffsetY;
            m_enemycount = m_enemycount + 1;
            if (m_enemycount >= 20000) m_enemycount = 11;
            if (isEvent == false)
            {
                m_cPointBread -= m_spendOfBread[kind].Int;
                for (int i = 0; i < 5; i++)
                {
                    if (m_butCreateArmys[i].gameObject.activeSelf == true && m_cPointBread < m_spendOfBread[define._selected_army[i] - 1].Int)
                    {
                        NGUITools.SetActive(m_butCreateArmys[i].gameObject, false);
                    }
                }
            }
        }
    }

    void onClickCreateArmy(string type)
    {
        define.Instance.PlayWave(base.audio, m_snd[0]);
        
        // TrimStart removes any leading characters found in the set of letters of "butArmyCreate".
        // Digits are not in that set, so "butArmyCreate2" leaves "2", the slot index.
        string sel = type.TrimStart("butArmyCreate".ToCharArray());
        int n = int.Parse(sel);
        int r = define._selected_army[n] - 1;
	    create_army(r,false);
	    // Resetting the slot's timer makes Update wait for a full gauge again before showing the
	    // button.
	    m_timerCreateArmys[0,n] = 0;
	    NGUITools.SetActive(m_butCreateArmys[n].gameObject,false);
        set_labeltext();
	}

    /// <summary>
    /// Skipped after a purchase, when banners are disabled, or with no network. An ad is tried when
    /// 600 seconds have passed since the last one, or on every second call. The static counter
    /// keeps its value across stages.
    /// </summary>
    void CheckAdMobAds()
    {
        if (define._ispurchase > 0 || define._isEnableBanner == false || Application.internetReachability == NetworkReachability.NotReachable) return;

        float gap = Time.realtimeSinceStartup - define._lastTimeAdMobShow;
        if (gap >= 600 || ++_admobShowCount >= 2)
        {
            _admobShowCount = 0;
            define._lastTimeAdMobShow = Time.realtimeSinceStartup;
            if (AdMobManager.Instance != null && AdMobManager.Instance.ShowFullPageAd() == false)
            {
                if (AdMobManager.Instance.ShowFullPageAd() == false)
                {
                    AdMobManager.Instance.ShowAdMob();
                }
            }
        }
    }

    /// <summary>
    /// With more than one Army object left, they get victory messages and the player's clear is
    /// delayed 4 seconds through the BGameClear branch of Update. Otherwise it is sent at once.
    /// </summary>
    void set_gameclear()  // GPlayer..
    {
        m_bgm.Pause();
        GameObject[] armys = GameObject.FindGameObjectsWithTag("Army");
        if ( armys.Length > 1) 
        {
            m_cleartimer = 4;
            foreach(GameObject go in armys)
            {
                go.SendMessage("set_victory", SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            m_player.SendMessage("set_gameclear", SendMessageOptions.DontRequireReceiver);
        }
        m_player.SendMessage("set_idle", SendMessageOptions.DontRequireReceiver);
        m_state = GameState.BGameClear;
        play_wave(41);
        CheckAdMobAds();
    }

    void set_gameover()
    {
        m_objFailed.SetActive(true);
        m_labelFailedCollected.text = string.Format("{0}", m_takeGold );
        m_state = GameState.BFailed;
        play_wave(42);
        CheckAdMobAds();
    }

    /// <summary>
    /// Type 0 is a coin and adds the stage's kill coin to both gold totals. Type 1 is bread and
    /// adds 2 points, capped at the tier maximum.
    /// </summary>
    void taking_item(int type)
    {
        if (m_panelTutorial != null)
        {
            StartCoroutine(m_panelTutorial.taking_item(type));
        }
        if ( type == 0 ) 
        {
            int stageno    = define._stageno;
            int awardGold  = CommonDefine.GetKillCoin(stageno);
            m_takeGold     += awardGold;
            m_cTotalGold   += awardGold;
            // coin..
        } else if ( type == 1 ) {
            // bread..
            m_cPointBread += 2;
            if (m_cPointBread >= m_maxPointBread) m_cPointBread = m_maxPointBread;
        }
        set_labeltext();
    }

    /// <summary>
    /// Sets the global time scale to 0, which stops every timer that uses smoothDeltaTime. It also
    /// swaps input from the main panel to the pause panel.
    /// </summary>
    void onClickPause(bool snd = true) {
        if (snd)
        {
            define.Instance.PlayWave(base.audio, m_snd[0]);
        }
        define.Instance.set_collider(m_panels[0].gameObject,false);
        define.Instance.set_active_collider(m_panels[1].gameObject, true);
        m_sound_on.gameObject.SetActive(define._enablesound);
        m_music_on.gameObject.SetActive(define._enablemusic);
        Time.timeScale = 0;
    }

    /// <summary>
    /// Ignored while the player state or pending state is 5 or higher. Otherwise the slot's gauge
    /// is emptied and the skill number minus one is passed to GPlayer.action_skill.
    /// </summary>
    void onClickActionSkill(string type) {
        if ((int)GPlayer.m_state >= 5 || (int)GPlayer.m_changestate >= 5) return;
        define.Instance.PlayWave(base.audio, m_snd[0]);
        int n  = define.Instance.GetIndexFromString(type, "butSkill");
        m_timer_skillgage[n] = 0;
        m_sliderSkills[n].sliderValue = 0;
        NGUITools.SetActive(m_butSkills[n].gameObject,false); 
        n  = define._selected_skill[n] - 1;
        GPlayer player = m_player.GetComponent<GPlayer>();
        player.action_skill(n);
    }
    
    /// <summary>
    /// Button suffix 0 toggles sound, 1 toggles music, 2 resumes, and 3 returns to the title. The
    /// time scale is global and persists, so it is restored to 1 before leaving the scene.
    /// </summary>
    void onClickStatePause(string type) {
        define.Instance.PlayWave(base.audio, m_snd[0]);
        int n = define.Instance.GetIndexFromString(type, "butPause");
        if ( n == 0) {
            define._enablesound = !define._enablesound;
            m_sound_on.gameObject.SetActive(define._enablesound);
            define.Instance.save_option();
        } else if ( n == 1) {
            define._enablemusic = !define._enablemusic;
            m_music_on.gameObject.SetActive(define._enablemusic);
            // save..
            define.Instance.save_option();
            // control music.
            if(define._enablemusic) m_bgm.Play();
            else m_bgm.Pause();
        } else if ( n == 2) {
            define.Instance.set_active_collider(m_panels[1].gameObject,false);
            define.Instance.set_collider(m_panels[0].gameObject, true);
            Time.timeScale = 1;
        } else if ( n == 3) {
            Time.timeScale = 1;
            AutoFade.LoadLevel("GameTitle", 1.5f, 1.5f, Color.black);
        }
    }

    /// <summary>
    /// Both cleared and failed stages bank the gathered gold. Cloud saving happens only after a
    /// clear. Once the stage number reaches LAST_WAVE, it is clamped and the ending scene loads
    /// instead of the room.
    /// </summary>
    void onClickClearFailedNext() {
        define.Instance.PlayWave(base.audio, m_snd[0]);
	    if ( define._stageno >= LAST_WAVE ) 
	    {
		    define._stageno = LAST_WAVE - 1;
		    define._coin += m_cTotalGold;
            define._totalcoin += m_cTotalGold;

            define.Instance.save_information();
            if (m_state == GameState.BGameClear) UIPanelOption.SaveCloud(false);
            AutoFade.LoadLevel("GameEnding", 1.5f, 1.5f, Color.black);
	    } else {
		    define._coin += m_cTotalGold;
            define._totalcoin += m_cTotalGold;

            define.Instance.save_information();
            if (m_state == GameState.BGameClear) UIPanelOption.SaveCloud(false);
            AutoFade.LoadLevel("GameRoom", 1.5f, 1.5f, Color.black);
	    }
        Cloud.Provider.Leaderboards.SubmitScore(CloudIDs.LeaderboardIDs.GoldCollected, define._totalcoin, null);
    }

    /// <summary>
    /// Only reachable when Update has shown the button, that is below level 3 with enough points.
    /// For example, going from level 0 costs 30 points and raises the cap to 75, at 40/75 or about
    /// 0.53 s per point.
    /// </summary>
    void onClickUpgradeBread() {
        play_wave(54);
        m_cPointBread -= m_breaduppoint[m_breadLv];
        NGUITools.SetActive(m_gageBack[m_breadLv].gameObject,false);
        NGUITools.SetActive(m_gageSlider[m_breadLv].gameObject,false);
        m_breadLv ++;    //0~3

        m_maxPointBread     = m_breadmaxpoint[m_breadLv].Int;
        m_maxPointBreadTime = 40f / m_maxPointBread;

        set_labeltext();
        NGUITools.SetActive(m_gageBack[m_breadLv].gameObject,true);
        NGUITools.SetActive(m_gageSlider[m_breadLv].gameObject,true);
        NGUITools.SetActive(m_upgradebread, false);
        for (int i = 0; i < 5; i++)
        {
            int n  = define._selected_army[i] - 1;
            if ( n >= 0 && m_cPointBread < m_spendOfBread[n].Int )
            {
                NGUITools.SetActive(m_butCreateArmys[i].gameObject,false);
            }
        }
    }

    /// <summary>
    /// The message box is created once under the first camera and reused for later messages.
    /// </summary>
    public void ShowMessageBox(GameObject sender, string msg, UIPanelMessageBox.ETYPE type, int attribute)
    {
        if (m_panelMsgBox == null)
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("panel/PanelMessageBox"));
            go.transform.parent = m_cameras[0].transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(0, 0, -550);
            m_panelMsgBox = go.GetComponent<UIPanelMessageBox>();
        }
        m_panelMsgBox.gameObject.SetActive(true);
        m_panelMsgBox.ShowMessage(sender, msg, type, attribute);
    }

    public override void ResponseMessageBox(int attribute)
    {
        if (attribute == 110)  // Quit Application.
        {
            Application.Quit();
        }
    }

    IEnumerator onEventAnimation(int intValue)
    {
        yield return null;
    }

    public override void GUIGameEndMode_Destory()
    {
    }

    public override void did_fade_end()
    {
    }

    /// <summary>
    /// The exact butPause check comes before the Contains check, so the pause button itself opens
    /// the pause panel, and longer butPause names reach the pause-menu handler.
    /// </summary>
    void OnClickButtonUp( string type )
    {
	    if ( type.Contains("butArmyCreate") )
	    {
            onClickCreateArmy(type);
	    }
	    else if ( type.CompareTo("butPause") == 0 )
	    {
            onClickPause(true);
	    }
	    else if ( type.Contains("butSkill" ))
        {
            onClickActionSkill(type);
	    }
	    else if ( type.Contains("butPause" ))
	    {
		    onClickStatePause(type);
	    }
	    else if ( type.CompareTo("butClearNext") == 0 )
	    {
		    onClickClearFailedNext();
	    }
	    else if ( type.CompareTo("butUpgradeBread") == 0 )
	    {
            onClickUpgradeBread();
	    }
    }

    void OnClickButtonDown(string type)
    {
    }

    void OnActivate(UICheckbox check)
    {
    }
}
