// Stand-in for Unity's coroutine and Invoke machinery: runs coroutines (null = next frame, WaitForSeconds in
// scaled time, CustomYieldInstruction, nested IEnumerator/Coroutine, AsyncOperation, WaitForEndOfFrame)
// and delayed/repeating Invoke calls by method name. Driven by EngineLoop.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scheduler
	{
		static readonly List<Coroutine> s_Running = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

		sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string name;
			public float due;
			public float rate;
			public bool done;
		}

		internal static void Clear()
		{
			s_Running.Clear();
			s_Invokes.Clear();
		}

		// ---- coroutines ----
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Stack.Add(routine);
			s_Running.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.m_Waiting = null;
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack[co.m_Stack.Count - 1];
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.m_Done = true;
					return;
				}
				if (co.m_Done)
					return;
				if (!more)
				{
					co.m_Stack.RemoveAt(co.m_Stack.Count - 1);
					if (co.m_Stack.Count == 0)
					{
						co.m_Done = true;
						return;
					}
					continue;
				}
				object cur = top.Current;
				IEnumerator nested = cur as IEnumerator;
				if (nested != null)
				{
					co.m_Stack.Add(nested);
					continue;
				}
				co.m_Waiting = cur;
				co.m_YieldFrame = Time.frameCount;
				WaitForSeconds w = cur as WaitForSeconds;
				if (w != null)
					co.m_ResumeAt = Time.time + w.m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.m_Waiting;
			if (w is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame)
				return false;
			if (w is Coroutine)
				return ((Coroutine)w).m_Done;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			if (Time.frameCount <= co.m_YieldFrame)
				return false;
			if (w is WaitForSeconds)
				return Time.time >= co.m_ResumeAt;
			// Any other yielded object, such as WaitForFixedUpdate, resumes on the next frame, not
			// after the next physics step as in Unity.
			return true;
		}

		internal static void TickCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Running.ToArray())
			{
				if (co.m_Done)
					continue;
				// Only a destroyed owner ends its coroutines here; in Unity, deactivating the
				// owner's GameObject stops them too.
				if (co.m_Owner == null)
				{
					co.m_Done = true;
					continue;
				}
				if (Ready(co, endOfFrame))
					Advance(co);
			}
			s_Running.RemoveAll(c => c.m_Done);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Running)
				if ((object)co.m_Owner == owner)
					co.m_Done = true;
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.name = name;
			e.due = Time.time + time;
			e.rate = rate;
			s_Invokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			foreach (InvokeEntry e in s_Invokes)
				if ((object)e.owner == owner && (name == null || e.name == name))
					e.done = true;
		}

		internal static void TickInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.done)
					continue;
				if (e.owner == null)
				{
					e.done = true;
					continue;
				}
				if (Time.time < e.due)
					continue;
				if (e.rate > 0f)
					e.due += e.rate;
				else
					e.done = true;
				MethodInfo m = Messages.FindMethod(e.owner.GetType(), e.name, null);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
					continue;
				}
				Messages.Call(e.owner, m, null);
			}
			s_Invokes.RemoveAll(x => x.done);
		}
	}
}
