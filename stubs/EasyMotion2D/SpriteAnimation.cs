// Stand-in for the EasyMotion2D sprite animation library: only the members this game calls.
// No frames are drawn; a clip that plays runs for one second, then sends EndAnimation as a clip's end event does.
using UnityEngine;
using System.Collections.Generic;

namespace EasyMotion2D
{
	public class SpriteAnimationState
	{
		public readonly string name;
		public float normalizedTime;
		internal bool playing;
		internal bool paused;

		internal SpriteAnimationState( string clipName )
		{
			name = clipName;
		}
	}

	public class SpriteAnimationEvent
	{
		public readonly SpriteAnimation animation;
		public readonly SpriteAnimationState state;

		public SpriteAnimationEvent( SpriteAnimation anim, SpriteAnimationState clipState )
		{
			animation = anim;
			state = clipState;
		}
	}

	public class SpriteAnimation : MonoBehaviour
	{
		const float CLIP_LENGTH = 1f;

		public bool playAutomatically = true;
		public bool smoothAnimation = true;
		public string defaultClip = "default";

		Dictionary<string, SpriteAnimationState> m_states = new Dictionary<string, SpriteAnimationState>();
		SpriteAnimationState m_current;

		public SpriteAnimationState this[string clipName]
		{
			get
			{
				SpriteAnimationState state;
				if( !m_states.TryGetValue( clipName, out state ) )
				{
					state = new SpriteAnimationState( clipName );
					m_states[clipName] = state;
				}
				return state;
			}
		}

		void Start()
		{
			if( playAutomatically )
				Play();
		}

		void Update()
		{
			SpriteAnimationState state = m_current;
			if( state == null || !state.playing || state.paused )
				return;

			state.normalizedTime += Time.deltaTime / CLIP_LENGTH;
			if( state.normalizedTime >= 1f )
			{
				state.normalizedTime = 1f;
				state.playing = false;
				SendMessage( "EndAnimation", new SpriteAnimationEvent( this, state ), SendMessageOptions.DontRequireReceiver );
			}
		}

		public void Play()
		{
			Play( defaultClip );
		}

		// One clip plays at a time: playing one stops the others.
		public void Play( string clipName )
		{
			SpriteAnimationState state = this[clipName];
			if( m_current != null && m_current != state )
				m_current.playing = false;
			state.normalizedTime = 0f;
			state.playing = true;
			state.paused = false;
			m_current = state;
		}

		public void Stop()
		{
			StopAll();
		}

		public void Stop( string clipName )
		{
			SpriteAnimationState state = this[clipName];
			state.playing = false;
			state.paused = false;
		}

		public void StopAll()
		{
			foreach( SpriteAnimationState state in m_states.Values )
			{
				state.playing = false;
				state.paused = false;
			}
		}

		// A paused clip holds its time and still counts as playing.
		public void Pause( string clipName )
		{
			this[clipName].paused = true;
		}

		public bool IsPlaying( string clipName )
		{
			SpriteAnimationState state;
			return m_states.TryGetValue( clipName, out state ) && state.playing;
		}
	}
}
