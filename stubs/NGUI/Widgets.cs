// Stand-in for the NGUI interface library's widgets: only the members this game calls.
// Nothing is drawn; each widget keeps what the scripts set on it.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UIFilledSprite : UISprite
{
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;

	void Update()
	{
		if( repositionNow )
			Reposition();
	}

	// There is no layout to work out without a renderer: the request is only taken.
	public void Reposition()
	{
		repositionNow = false;
	}
}
