// Stand-in for UnityEngine.MonoBehaviour: the game's scripts. Its messages (Awake, Start, Update...) are
// called by EngineLoop by reflection; coroutines and Invoke are scheduled there too.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_EnabledCalled;

		// ---- coroutines ----
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Scheduler.Start(this, routine);
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.FindMethod(GetType(), methodName, value);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			IEnumerator e = r as IEnumerator;
			Coroutine co = e != null ? StartCoroutine(e) : null;
			return co;
		}

		public void StopAllCoroutines() { Scheduler.StopAll(this); }

		// ---- Invoke ----
		public void Invoke(string methodName, float time) { Scheduler.AddInvoke(this, methodName, time, -1f); }
		public void CancelInvoke(string methodName) { Scheduler.CancelInvoke(this, methodName); }
	}
}
