/*
 * Plays a sprite animation once. When its end event sets m_life below zero, it destroys or
 * deactivates the object. Objects with "offwith" in their name notify the GameState-tagged object
 * when destroyed.
 */
using UnityEngine;

public class OnceAnimation : MonoBehaviour {

	EasyMotion2D.SpriteAnimation m_anim;
	int m_life = 1;
	bool m_isDestory = true;

	void Start() {
		m_anim = GetComponent<EasyMotion2D.SpriteAnimation>();
	
		
	}
	void OnDestroy()
	{
		if( name.Contains("offwith") )
		{
			GameObject go = GameObject.FindWithTag( "GameState");
			if( go != null )
			{
				go.SendMessage("didEndOffWithAni", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void initialize( bool isDestory)
	{
		m_isDestory = isDestory;

		m_life = 0; 
		if( m_anim != null)
		{
			m_anim.StopAll();
			m_anim.Play();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Checked each frame, so removal happens on the first Update after EndAnimation.
		if(m_life < 0) 
		{

			if( m_isDestory)
				DestroyImmediate(gameObject);
			else
				gameObject.SetActive(false);
		}
	}
	
	void EndAnimation(EasyMotion2D.SpriteAnimationEvent evt)
	{
		m_life = -1;
	}
}
