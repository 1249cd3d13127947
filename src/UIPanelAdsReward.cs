/*
 * Reward popup that plays a sound on start. Its exit button hides it only once at least two
 * seconds of Update time have accumulated since Awake.
 */
using UnityEngine;

public class UIPanelAdsReward : MonoBehaviour 
{
	public UILabel[]	m_strRewardNum;
	public GameObject	m_BtnExit;
    private float       m_timer_hide;
	
	/*Event function*/
	// MonoBehaviour
	void Awake()
	{
        m_timer_hide = 0f;

		define.Instance.AddClickEventListener( m_BtnExit, onClickExit );
	}
	
	// Use this for initialization
	void Start()
	{
		GameRoom.GetRoom().playSound(3);
	}
	
	// Update is called once per frame
	void Update () 
	{
        m_timer_hide += Time.deltaTime;
	}
	
	void initialize()
	{
		// Adds the video reward coins for the current stage and saves them. Both labels show "+
		// N", for example "+ 50" for a reward of 50.
		int reward = CommonDefine.GetVideoRewardCoin( define._stageno );

		define._coin += reward;
		define.Instance.save_information();

		string strReward = "+ " + reward;
		m_strRewardNum[1].text = strReward;
		m_strRewardNum[0].text = strReward;
	}

	void onClickExit( GameObject go )
	{
        if( m_timer_hide >= 2f )
		    this.gameObject.SetActive( false );
	}
}
