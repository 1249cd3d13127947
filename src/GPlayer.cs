using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Alice, on the object named "Player". She hits the enemies that are tapped, uses the skills
/// GameRuns' buttons ask for, and ends the stage when she or the base falls. The statics outlive
/// the scene, so Awake sets them again.
/// </summary>
public class GPlayer : MonoBehaviour {
	// States from Victory up end the stage: skills are refused there.
	public enum PlayerState { Idle, Attack, Skill, Damage, Cake, Victory, GameOver };

	public const float ALICE_X = 60;		// Alice stands at the base line
	public const float REACH = 300;			// her short attack reaches this far; her gun goes beyond
	public const float HIT_WIDTH = 40;		// a tap hits an enemy this close to it along x
	public const float CAKE_TIME = 5;		// seconds the cake runs

	public Camera m_camera;
	public Texture2D m_hptexture;

	public static Camera m_cameraLayer01 = null;
	public static Texture2D m_texhp = null;
	public static float m_landscapewidth = 1067;
	public static float m_landscape_ratio = 1;
	public static float m_timer_cake = 0;
	public static PlayerState m_state = PlayerState.Idle;
	public static PlayerState m_changestate = PlayerState.Idle;

	public int m_chp = 0;
	public int m_mhp = 0;
	private float m_recover = 0;			// health recovered, not yet whole

	void Awake() {
		m_cameraLayer01 = m_camera;
		m_texhp = m_hptexture;
		m_landscapewidth = 1067;
		m_landscape_ratio = 1;
		m_timer_cake = 0;
		m_state = m_changestate = PlayerState.Idle;
	}

	void Start() {
		// GameRuns reads the saved game in its Awake; the health is taken after it.
		m_chp = m_mhp = define._mhp;
		m_recover = 0;
	}

	void Update () {
		if (m_timer_cake > 0) {
			m_timer_cake -= Time.deltaTime;
			if (m_timer_cake < 0) m_timer_cake = 0;
		}
		if (GameRuns.m_state != GameRuns.GameState.BRun || is_end()) return;
		if (UIPanelTutorial._TutorialTime > 0) return;

		if (m_chp < m_mhp) {
			m_recover += define._recoveryhp * Time.deltaTime;
			int whole = (int)m_recover;
			m_recover -= whole;
			m_chp = Mathf.Min(m_chp + whole, m_mhp);
		}

		if (Input.GetMouseButtonDown(0)) {
			Vector3 pos = m_cameraLayer01.ScreenToWorldPoint(Input.mousePosition);
			tap_enemy(pos);
		}
	}

	bool is_end()
	{
		return (int)m_state >= (int)PlayerState.Victory;
	}

	/// <summary>
	/// The nearest enemy under the tap along x (y is not checked: the line is thin) is hit.
	/// </summary>
	void tap_enemy(Vector3 pos)
	{
		GEnemy best = null;
		float bestdx = HIT_WIDTH;
		foreach (GEnemy ge in field_enemies())
		{
			float dx = Mathf.Abs(ge.transform.position.x - pos.x);
			if (dx <= bestdx) {
				best = ge;
				bestdx = dx;
			}
		}
		if (best == null) return;
		m_state = PlayerState.Attack;
		bool near = best.transform.position.x <= ALICE_X + REACH;
		best.set_damage(near ? define._satk : define._gatk);
		m_state = PlayerState.Idle;
	}

	static List<GEnemy> field_enemies()
	{
		List<GEnemy> list = new List<GEnemy>();
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Mob"))
		{
			if (go.activeSelf == false) continue;
			GEnemy ge = go.GetComponent<GEnemy>();
			if (ge != null && ge.IsAlive()) list.Add(ge);
		}
		return list;
	}

	/// <summary>
	/// Skill n (0 cshot, 1 slash, 2 mgun, 3 cake, 4 hammer, 5 train) at its bought level.
	/// </summary>
	public void action_skill(int n)
	{
		if (is_end()) return;
		StaticData.AliceData data = StaticData.AliceData.Instance;
		StaticData.iAlice[] skills = new StaticData.iAlice[] { data.cshot, data.slash, data.mgun, data.cake, data.hammer, data.train };
		int lv = Mathf.Max(define.get_alice_skillLv(n + 1), 1);
		int point = skills[n].Point[lv - 1].Int;
		m_state = PlayerState.Skill;
		if (n == 3) {
			// cake: heals a share of the full health, and its gauge waits while it runs.
			m_chp = Mathf.Min(m_chp + m_mhp * point / 100, m_mhp);
			m_timer_cake = CAKE_TIME;
		} else {
			foreach (GEnemy ge in field_enemies()) ge.set_damage(point);
		}
		m_state = PlayerState.Idle;
	}

	/// <summary>
	/// An enemy blew up by the base. GameRuns hears it too, for the tutorial.
	/// </summary>
	void set_damage_alice(int atk)
	{
		if (is_end() || m_chp <= 0) return;
		m_chp -= atk;
		send_state("set_damage", atk);
		if (m_chp <= 0) {
			m_chp = 0;
			set_gameover();
		}
	}

	void set_gameover()  // the base fell (GameRuns) or Alice did.
	{
		if (is_end()) return;
		m_state = m_changestate = PlayerState.GameOver;
		send_state("set_gameover");
	}

	void set_gameclear()
	{
		if (is_end()) return;
		m_state = m_changestate = PlayerState.Victory;
		send_state("show_clearwindow");
	}

	void set_idle()
	{
		if (is_end()) return;
		m_state = m_changestate = PlayerState.Idle;
	}

	/// <summary>
	/// A message to the GameState object, where GameRuns runs.
	/// </summary>
	public static void send_state(string msg, object arg)
	{
		GameObject.FindWithTag("GameState").SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
	}

	public static void send_state(string msg)
	{
		GameObject.FindWithTag("GameState").SendMessage(msg, SendMessageOptions.DontRequireReceiver);
	}
}
