using UnityEngine;

/// <summary>
/// A fighter on the battle line: an enemy (tag "Mob") walking to the base, or a soldier (tag
/// "Army") walking away from it. Both come from GameRuns' pool and go back to it (inactive) when
/// they die.
/// </summary>
public class GEnemy : MonoBehaviour {
	public const float BASE_X = 60;			// the base line: soldiers spawn here, enemies stop here
	public const float MIN_REACH = 10;		// a range of 0 still meets a foe that walks into it

	public int m_atk = 0;
	public int m_chp = 0;
	public int m_mhp = 0;
	public float m_speed = 0;
	public int m_blowed = 0;				// > 0: blows up at the base instead of hitting it
	public int m_blowatk = 0;				// Alice's damage when it blows up
	public int m_range = 0;
	public float m_healthpos = 0;

	private int m_kind = 0;
	private int m_id = 0;
	private bool m_isArmy = false;
	private bool m_dead = false;
	private bool m_victory = false;
	private float m_timer = 0;				// counts to the next blow, one a second

	public bool IsAlive() { return m_dead == false && m_chp > 0; }

	public void create_enemy(int kind, int id, Vector2 pos)
	{
		setup(kind, id, pos, false);
	}

	public void create_army(int kind, int id, Vector2 pos)
	{
		setup(kind, id, pos, true);
	}

	void setup(int kind, int id, Vector2 pos, bool isArmy)
	{
		m_kind = kind;
		m_id = id;
		m_isArmy = isArmy;
		gameObject.tag = isArmy ? "Army" : "Mob";
		transform.position = new Vector3(pos.x, pos.y, 0);
		// GameRuns sets the stats next; the rest starts over for a pooled object.
		m_atk = m_chp = m_mhp = m_blowed = m_blowatk = m_range = 0;
		m_speed = m_healthpos = 0;
		m_dead = false;
		m_victory = false;
		m_timer = 0;
	}

	void Update () {
		if (m_dead || m_victory || GameRuns.m_state != GameRuns.GameState.BRun) return;
		if (UIPanelTutorial._TutorialTime > 0) return;	// a tutorial tip holds the battle

		m_timer += Time.deltaTime;
		if (m_timer > 1) m_timer = 1;

		GEnemy foe = find_opponent();
		if (foe != null)
		{
			if (m_timer >= 1) {
				m_timer = 0;
				foe.set_damage(m_atk);
			}
		}
		else if (!m_isArmy && transform.position.x <= BASE_X)
		{
			if (m_blowed > 0) {
				blow_up();
			} else if (m_timer >= 1) {
				m_timer = 0;
				GPlayer.send_state("set_damage_home", m_atk);
			}
		}
		else
		{
			move(Time.deltaTime);
		}
	}

	void move(float dt)
	{
		Vector3 pos = transform.position;
		if (m_isArmy) {
			// Soldiers stop where the enemies come in.
			float end = GPlayer.m_landscapewidth * GPlayer.m_landscape_ratio - 30;
			pos.x = Mathf.Min(pos.x + m_speed * dt, end);
		} else {
			pos.x = Mathf.Max(pos.x - m_speed * dt, BASE_X);
		}
		transform.position = pos;
	}

	/// <summary>
	/// The nearest living foe within range along x: soldiers for an enemy, enemies for a soldier.
	/// </summary>
	GEnemy find_opponent()
	{
		GameObject[] foes = GameObject.FindGameObjectsWithTag(m_isArmy ? "Mob" : "Army");
		float reach = Mathf.Max(m_range, MIN_REACH);
		GEnemy best = null;
		float bestdx = 0;
		foreach (GameObject go in foes)
		{
			if (go.activeSelf == false) continue;
			GEnemy ge = go.GetComponent<GEnemy>();
			if (ge == null || ge.IsAlive() == false) continue;
			float dx = Mathf.Abs(go.transform.position.x - transform.position.x);
			if (dx <= reach && (best == null || dx < bestdx)) {
				best = ge;
				bestdx = dx;
			}
		}
		return best;
	}

	void blow_up()
	{
		// Once only: it hurts Alice and is gone, with no drop.
		GameObject.Find("Player").SendMessage("set_damage_alice", m_blowatk, SendMessageOptions.DontRequireReceiver);
		m_chp = 0;
		die(false);
	}

	/// <summary>
	/// A hit from Alice (taps, skills) or a foe.
	/// </summary>
	public void set_damage(int atk)
	{
		if (m_dead) return;
		m_chp -= atk;
		if (m_chp <= 0) {
			m_chp = 0;
			die(true);
		}
	}

	void die(bool drop)
	{
		m_dead = true;
		if (!m_isArmy) {
			GPlayer.send_state("die_actor", this);
			if (drop) {
				Monster row = GameRuns.m_mobs[m_kind];
				if (row.takegold > 0) GPlayer.send_state("taking_item", 0);
				if (row.takefood > 0) GPlayer.send_state("taking_item", 1);
			}
		}
		// Back to the pool; the tag goes too so that wave counts miss it.
		gameObject.tag = "Untagged";
		gameObject.SetActive(false);
	}

	void set_victory()
	{
		m_victory = true;
	}

	void OnGUI()
	{
		// A small health bar over a hurt fighter, drawn as the base's bar is.
		if (m_dead || m_mhp <= 0 || m_chp >= m_mhp) return;
		Vector3 p = GPlayer.m_cameraLayer01.WorldToScreenPoint(transform.position);
		float ratio = (float)m_chp / (float)m_mhp;
		float y = define.screenheight - p.y - m_healthpos;
		define.Instance.DrawTextureWithTexCoords(GPlayer.m_texhp, p.x - 20, y - 1, 40, 6, 0, 0, 54, 6);
		define.Instance.DrawTextureWithTexCoords(GPlayer.m_texhp, p.x - 19, y, 38 * ratio, 4, 0, 6, 54 * ratio, 6);
	}
}
