using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the screen out, loads a level and fades back in. It lives on its own object that is
/// kept across loads, and tells the new scene's GameState object did_fade_end at the end.
/// </summary>
public class AutoFade : MonoBehaviour
{
	static AutoFade m_instance = null;
	static Texture2D m_texture = null;

	// Set while a scene is loading its battle: GameRuns covers the screen until stop_loading.
	public bool m_didCheckLoading = false;

	bool m_isFading = false;
	float m_alpha = 0f;
	Color m_color = Color.black;

	public static AutoFade Instance
	{
		get
		{
			if( m_instance == null )
			{
				GameObject go = new GameObject( "AutoFade" );
				DontDestroyOnLoad( go );
				m_instance = go.AddComponent<AutoFade>();
			}
			return m_instance;
		}
	}

	public void start_loading()
	{
		m_didCheckLoading = true;
	}

	public void stop_loading()
	{
		m_didCheckLoading = false;
	}

	/// <summary>
	/// A call made while a fade runs is ignored.
	/// </summary>
	public static void LoadLevel( string name, float fadeOutTime, float fadeInTime, Color color )
	{
		AutoFade fade = Instance;
		if( fade.m_isFading )
			return;
		fade.m_isFading = true;
		fade.StartCoroutine( fade.fade_load( name, fadeOutTime, fadeInTime, color ) );
	}

	// Unscaled time, so a fade also runs while the battle is paused (timeScale 0).
	IEnumerator fade_load( string name, float fadeOutTime, float fadeInTime, Color color )
	{
		m_color = color;

		float time = 0f;
		while( time < fadeOutTime )
		{
			time += Time.unscaledDeltaTime;
			m_alpha = Mathf.Clamp01( time / fadeOutTime );
			yield return null;
		}
		m_alpha = 1f;

		// The load takes effect at the end of this frame.
		Application.LoadLevel( name );
		yield return null;

		time = 0f;
		while( time < fadeInTime )
		{
			time += Time.unscaledDeltaTime;
			m_alpha = 1f - Mathf.Clamp01( time / fadeInTime );
			yield return null;
		}
		m_alpha = 0f;
		m_isFading = false;

		GameObject go = GameObject.FindWithTag( "GameState" );
		if( go != null )
			go.SendMessage( "did_fade_end", SendMessageOptions.DontRequireReceiver );
	}

	void OnGUI()
	{
		if( m_alpha > 0f )
			DrawQuad( m_color, m_alpha );
	}

	// Covers the whole screen with the colour at that alpha.
	public static void DrawQuad( Color color, float alpha )
	{
		if( m_texture == null )
		{
			m_texture = new Texture2D( 1, 1 );
			m_texture.SetPixel( 0, 0, Color.white );
			m_texture.Apply();
		}
		Color old = GUI.color;
		color.a = alpha;
		GUI.color = color;
		GUI.depth = -1000;
		GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height ), m_texture );
		GUI.color = old;
	}
}
