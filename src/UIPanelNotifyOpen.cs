/*
 * Notification popup whose text and picture are set by initialize and which closes with a click
 * sound when OK is pressed.
 */
using UnityEngine;

public class UIPanelNotifyOpen : MonoBehaviour 
{
	public UISprite 		m_notify_pic;
	public UISysFontLabel 	m_notify_title;
	public UISysFontLabel 	m_notify_contents;
	public UILabel 			m_notify_unlocked;
	public GameObject 		m_BtnOK;

	/*Event Function*/
	// MonoBehaviour
	void Awake()
	{
		define.Instance.AddClickEventListener( m_BtnOK, onClickOK );
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	public void initialize( string unlocked, string pic, string title, string contents )
	{
		m_notify_unlocked.text	= unlocked;
		// The @2x suffix is added here, so callers pass the bare sprite name; "icon" becomes
		// "icon@2x".
		m_notify_pic.spriteName	= pic + "@2x";

		m_notify_title.Text 	= title;
		m_notify_contents.Text 	= contents;
	}

	void onClickOK( GameObject go )
	{
		GameRoom.GetRoom().playSound(0);
		this.gameObject.SetActive( false );
	}
}
