// Stand-in for the NGUI interface library's controls (buttons, slider, checkbox, click events, NGUITools):
// only the members this game calls.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite = "";
	public string hoverSprite = "";
	public string pressedSprite = "";

	// The button shows its own sprite.
	void Awake()
	{
		target = GetComponent<UISprite>();
		if( target == null )
			target = gameObject.AddComponent<UISprite>();
	}
}

public class UISlider : MonoBehaviour
{
	public UISprite background;
	public UIFilledSprite foreground;
	float m_value;

	public float sliderValue
	{
		get { return m_value; }
		set
		{
			m_value = Mathf.Clamp01( value );
			if( foreground != null )
				foreground.fillAmount = m_value;
		}
	}

	// The slider's two sprites are its children, background first, as NGUI builds a slider.
	void Awake()
	{
		background = child_sprite<UISprite>( "Background" );
		foreground = child_sprite<UIFilledSprite>( "Foreground" );
		foreground.fillAmount = m_value;
	}

	T child_sprite<T>( string childName ) where T : UISprite
	{
		Transform t = transform.Find( childName );
		GameObject go;
		if( t != null )
		{
			go = t.gameObject;
		}
		else
		{
			go = new GameObject( childName );
			go.transform.parent = transform;
		}
		T spr = go.GetComponent<T>();
		if( spr == null )
			spr = go.AddComponent<T>();
		return spr;
	}
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked;
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate( GameObject go );

	public VoidDelegate onClick;

	public static UIEventListener Get( GameObject go )
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if( listener == null )
			listener = go.AddComponent<UIEventListener>();
		return listener;
	}

	// A click reaches the object as SendMessage("OnClick").
	public void OnClick()
	{
		if( onClick != null )
			onClick( gameObject );
	}
}

public static class NGUITools
{
	public static void SetActive( GameObject go, bool state )
	{
		go.SetActive( state );
	}
}
