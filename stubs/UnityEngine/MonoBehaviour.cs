// Headless stand-in for the game engine: scripts, coroutines and timers.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;
		internal Engine.ScriptInfo m_info;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine((IEnumerator)Engine.Invoke(this, methodName, null, false)); }
		/// <summary>
		/// Here a routine can be stopped only through its Coroutine handle. The engine also offers
		/// StopCoroutine(string) to stop routines that were started by method name.
		/// </summary>
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_done = true; }
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }

		public void Invoke(string methodName, float time) { Engine.AddTimer(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddTimer(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelTimers(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelTimers(this, methodName); }
		public bool IsInvoking(string methodName) { return Engine.HasTimer(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal object m_wait;
		internal int m_resumeFrame;
		internal float m_resumeTime;
		internal bool m_done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
