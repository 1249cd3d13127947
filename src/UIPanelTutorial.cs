/*
 * Shows the first battle's tutorial tips on m_label and hides each one after TIP_TIME seconds.
 * Start shows the opening tip. die_actor, set_damage, taking_item and ControlSkillButton show
 * their own tip on their first call, noted in the m_did flags. show_tip restarts the static
 * _TutorialTime, which Update counts down.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The first battle's tips. While a tip shows, _TutorialTime is above 0 and GameRuns holds the
/// battle. Each tip shows once.
/// </summary>
public class UIPanelTutorial : MonoBehaviour {
	public const float TIP_TIME = 3;	// seconds a tip holds the battle

	public static float _TutorialTime = 0;

	public UILabel m_label;

	private bool m_didKill = false;
	private bool m_didDamage = false;
	private bool[] m_didItem = new bool[2];
	private bool[] m_didSkill = new bool[2];

	void Awake() {
		_TutorialTime = 0;
	}

	/// <summary>
	/// The count is static, so it is cleared when the panel is created and again when it is
	/// destroyed, and no leftover time outlives this panel.
	/// </summary>
	void OnDestroy() {
		_TutorialTime = 0;
	}

	void Start() {
		show_tip("Enemies are coming! Tap them to attack before they reach the base.");
	}

	void Update() {
		if (_TutorialTime > 0) {
			_TutorialTime -= Time.deltaTime;
			if (_TutorialTime <= 0) {
				// A frame can overshoot: with 0.01 left, a 0.02 step gives -0.01, so the count is
				// reset to exactly 0.
				_TutorialTime = 0;
				NGUITools.SetActive(m_label.gameObject, false);
			}
		}
	}

	void show_tip(string text)
	{
		m_label.text = text;
		NGUITools.SetActive(m_label.gameObject, true);
		_TutorialTime = TIP_TIME;
	}

	public IEnumerator die_actor(GEnemy enemy, int total)
	{
		if (m_didKill == false) {
			m_didKill = true;
			show_tip(string.Format("Well done! Defeat all {0} enemies to clear the wave.", total));
		}
		yield return null;
	}

	public IEnumerator set_damage(int damage)
	{
		if (m_didDamage == false) {
			m_didDamage = true;
			show_tip("Ouch! You were hurt. Stop the enemies before they reach you.");
		}
		yield return null;
	}

	public IEnumerator taking_item(int type)
	{
		// type must be 0 or 1 to index m_didItem; 0 gives the gold tip and 1 the bread tip.
		if (m_didItem[type] == false) {
			m_didItem[type] = true;
			if (type == 0) show_tip("Gold! Spend it on upgrades after the battle.");
			else show_tip("Bread! Use it to send soldiers into battle.");
		}
		yield return null;
	}

	public void ControlSkillButton(int i)
	{
		NGUITools.SetActive(GameRuns.GetRuns().m_butSkills[i].gameObject, true);
		if (m_didSkill[i] == false) {
			m_didSkill[i] = true;
			show_tip("Your skill is ready! Tap its button to use it.");
		}
	}
}
