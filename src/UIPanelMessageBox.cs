using UnityEngine;

/// <summary>
/// The message box (panel/PanelMessageBox). OK or Yes closes it and sends
/// ResponseMessageBox(attribute) to the sender, or to the GameState object when there is no
/// sender; No only closes it.
/// </summary>
public class UIPanelMessageBox : MonoBehaviour
{
	public enum ETYPE { OK, YesNo }

	public UILabel		m_label;
	public GameObject	m_BtnOK;
	public GameObject	m_BtnYes;
	public GameObject	m_BtnNo;

	GameObject	m_sender = null;
	int			m_attribute = 0;

	/*Event Function*/
	// MonoBehaviour
	void Awake()
	{
		define.Instance.AddClickEventListener( m_BtnOK, onClickOK );
		define.Instance.AddClickEventListener( m_BtnYes, onClickYes );
		define.Instance.AddClickEventListener( m_BtnNo, onClickNo );
	}

	public void ShowMessage( GameObject sender, string text, ETYPE type, int attribute )
	{
		m_sender = sender;
		m_attribute = attribute;
		m_label.text = text;

		m_BtnOK.SetActive( type == ETYPE.OK );
		m_BtnYes.SetActive( type == ETYPE.YesNo );
		m_BtnNo.SetActive( type == ETYPE.YesNo );
	}

	void send_response()
	{
		gameObject.SetActive( false );

		GameObject target = m_sender;
		if( target == null )
			target = GameObject.FindWithTag( "GameState" );
		if( target != null )
			target.SendMessage( "ResponseMessageBox", m_attribute, SendMessageOptions.DontRequireReceiver );
	}

	void onClickOK( GameObject go )
	{
		send_response();
	}

	void onClickYes( GameObject go )
	{
		send_response();
	}

	void onClickNo( GameObject go )
	{
		gameObject.SetActive( false );
	}
}
