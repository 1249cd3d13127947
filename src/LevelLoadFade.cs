/*
 * Fades the screen to a colour or texture, loads a scene by index, and fades back.
 * FadeAndLoadLevel creates a separate "Fade" object with its own component and GUITexture, and
 * DoFade runs there. That object survives the load and destroys itself at the end.
 */
using UnityEngine;

public class LevelLoadFade : MonoBehaviour
{
	static LevelLoadFade m_Instance = null;
	
	public static LevelLoadFade Instance
	{
		get
		{
			if ( m_Instance == null )
			{
				// Created lazily on first access as a new GameObject; it only serves as the entry
				// point for calls.
				m_Instance = new GameObject("LevelLoadFade").AddComponent<LevelLoadFade>();
			}

			return m_Instance;
		}
	}
	

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
		
	public void FadeAndLoadLevel ( int level, Texture2D fadeTexture, float fadeLength )
	{
		if( fadeTexture == null )
		{
			// A null texture falls back to a plain white fade.
			FadeAndLoadLevel( level, Color.white, fadeLength);
			return;
		}
		
		GameObject o = new GameObject("Fade");
		
		o.AddComponent<LevelLoadFade>();
		o.AddComponent<GUITexture>();
		o.transform.position = new Vector3( 0.5f, 0.5f, 1000 );
		o.guiTexture.texture = fadeTexture;
		
		// The coroutine runs on the new object, so it continues even if the caller is destroyed.
		LevelLoadFade f = (LevelLoadFade)o.GetComponent("LevelLoadFade");
		f.StartCoroutine( f.DoFade( level, fadeLength, false ) );
	}
	
	public void FadeAndLoadLevel ( int level, Color color, float fadeLength )
	{
		// Create a texture with the color we want
		Texture2D tex = new Texture2D( 1, 1 );
		tex.SetPixel( 0, 0, color );
		tex.Apply();
		
		// create the object to do the fade
		GameObject o = new GameObject("Fade");
		
		o.AddComponent<LevelLoadFade>();
		o.AddComponent<GUITexture>();
		o.transform.position = new Vector3( 0.5f, 0.5f, 1000 );
		o.guiTexture.texture = tex;
		// The generated texture must outlive the scene load; DoFade destroys it afterwards.
		DontDestroyOnLoad(tex);
		
		LevelLoadFade f = (LevelLoadFade)o.GetComponent("LevelLoadFade");
		f.StartCoroutine( f.DoFade( level, fadeLength, true ) );
	}
	
	System.Collections.IEnumerator DoFade ( int level, float fadeLength, bool destroyTexture )
	{
		// Without this, the load would destroy the object and stop the fade-in half.
		DontDestroyOnLoad(gameObject);
		Color cr = guiTexture.color;
		cr.a = 0.0f;
		guiTexture.color = cr;
		
		// fade out to 'before' the loaded level.
		float time = 0.0f;
		while ( time < fadeLength )
		{
			time += Time.deltaTime;
			cr = guiTexture.color;
			// With fadeLength 2 and time 1, alpha is 0.5.
			cr.a = Mathf.InverseLerp( 0.0f, fadeLength, time );
			guiTexture.color = cr;
			yield return 0;
		}
		cr = guiTexture.color;
		cr.a = 1.0f;
		guiTexture.color = cr;
		yield return 0;
		// The level loads one frame after alpha is forced to 1, so the screen is fully covered
		// first.
		Application.LoadLevel( level );

		// fade in the new level.
		time = 0.0f;
		while ( time < fadeLength )
		{
			time += Time.deltaTime;
			cr = guiTexture.color;
			cr.a = Mathf.InverseLerp( fadeLength, 0.0f, time );
			guiTexture.color = cr;
			yield return 0;
		}
		cr = guiTexture.color;
		cr.a = 0.0f;
		guiTexture.color = cr;
		yield return 0;
		Destroy( gameObject );
		
		// Only the 1x1 texture built here is destroyed; a caller's texture is left alone.
		if( destroyTexture )
			Destroy( guiTexture.texture );
	}
}
