// Part of the engine stand-in: coroutines, yield instructions and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class YieldInstruction
	{
	}

	public sealed partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_methodName;
		internal bool m_done;
		internal Coroutine m_child;
		internal Scheduler.Wait m_wait;
		internal object m_waitOn;
		internal double m_resumeAt;
		internal int m_readyFrame;

		internal Coroutine() { }
	}

	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public partial class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private double m_waitUntil = -1;
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; }

		public override bool keepWaiting
		{
			get
			{
				if (m_waitUntil < 0) m_waitUntil = Time.s_realtime + waitTime;
				return Time.s_realtime + 1e-6 < m_waitUntil;
			}
		}
	}

	public sealed partial class WaitForEndOfFrame : YieldInstruction
	{
		public WaitForEndOfFrame() { }
	}

	public sealed partial class WaitForFixedUpdate : YieldInstruction
	{
		public WaitForFixedUpdate() { }
	}

	public abstract partial class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed partial class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> m_predicate;
		public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
		public override bool keepWaiting { get { return !m_predicate(); } }
	}

	public sealed partial class WaitWhile : CustomYieldInstruction
	{
		private readonly Func<bool> m_predicate;
		public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
		public override bool keepWaiting { get { return m_predicate(); } }
	}

	public partial class AsyncOperation : YieldInstruction
	{
		internal volatile bool m_isDone;
		internal float m_progress;
		/// <summary>
		/// This is a plain event, so a handler added after Complete has run is never called; Unity
		/// calls such a late handler at once.
		/// </summary>
		public event Action<AsyncOperation> completed;

		public bool isDone { get { return m_isDone; } }
		public float progress { get { return m_isDone ? 1f : m_progress; } }
		public int priority { get; set; }
		/// <summary>
		/// This flag has no effect here, and Complete sets isDone whatever its value; in Unity,
		/// setting it false holds a scene load at progress 0.9 with isDone false.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;

		internal void Complete()
		{
			m_progress = 1f;
			m_isDone = true;
			Action<AsyncOperation> c = completed;
			if (c != null) c(this);
		}
	}

	internal static class Scheduler
	{
		internal enum Wait { NextFrame, Seconds, EndOfFrame, Routine, Custom, Async }

		private static readonly List<Coroutine> s_routines = new List<Coroutine>();
		private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		internal static int s_endOfFramePassFrame;

		private sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float repeat;
			public bool cancelled;
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner ? owner.name : "null") + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_owner = owner;
			co.m_routine = routine;
			co.m_methodName = methodName;
			s_routines.Add(co);
			Step(co);
			return co;
		}

		private static void Step(Coroutine co)
		{
			if (co.m_done) return;
			bool moved;
			try
			{
				moved = co.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				Finish(co);
				return;
			}
			if (co.m_done) return;
			if (!moved)
			{
				Finish(co);
				// a coroutine waiting for this one goes on at once
				foreach (Coroutine waiter in s_routines.ToArray())
					if (!waiter.m_done && waiter.m_wait == Wait.Routine && waiter.m_waitOn == co && !OwnerGone(waiter))
						Step(waiter);
				return;
			}
			object y = co.m_routine.Current;
			co.m_readyFrame = Time.s_frameCount + 1;
			co.m_waitOn = null;
			co.m_child = null;
			// Here WaitForFixedUpdate resumes like a yield of null, after the next frame's Update
			// pass; Unity resumes it after the next physics FixedUpdate step, which can happen
			// more than once in a frame or not at all.
			if (y == null || y is WaitForFixedUpdate)
				co.m_wait = Wait.NextFrame;
			else if (y is WaitForSeconds ws)
			{
				co.m_wait = Wait.Seconds;
				co.m_resumeAt = Time.s_time + ws.m_Seconds;
			}
			else if (y is WaitForEndOfFrame)
			{
				co.m_wait = Wait.EndOfFrame;
				co.m_readyFrame = s_endOfFramePassFrame >= Time.s_frameCount ? Time.s_frameCount + 1 : Time.s_frameCount;
			}
			else if (y is Coroutine other)
			{
				co.m_wait = Wait.Routine;
				co.m_waitOn = other;
			}
			else if (y is CustomYieldInstruction)
			{
				co.m_wait = Wait.Custom;
				co.m_waitOn = y;
			}
			else if (y is IEnumerator nested)
			{
				co.m_wait = Wait.Routine;
				Coroutine child = new Coroutine();
				child.m_owner = co.m_owner;
				child.m_routine = nested;
				co.m_child = child;
				co.m_waitOn = child;
				s_routines.Add(child);
				Step(child);
			}
			else if (y is AsyncOperation)
			{
				co.m_wait = Wait.Async;
				co.m_waitOn = y;
			}
			else
				co.m_wait = Wait.NextFrame;
		}

		private static void Finish(Coroutine co)
		{
			if (co.m_done) return;
			co.m_done = true;
			s_routines.Remove(co);
			if (co.m_child != null) Finish(co.m_child);
		}

		private static bool OwnerGone(Coroutine co)
		{
			return !co.m_owner || !co.m_owner.gameObject.activeInHierarchy;
		}

		// Resumes the coroutines whose wait is over (after Update).
		internal static void RunCoroutines()
		{
			foreach (Coroutine co in s_routines.ToArray())
			{
				if (co.m_done) continue;
				if (OwnerGone(co)) { Finish(co); continue; }
				if (Ready(co)) Step(co);
			}
		}

		private static bool Ready(Coroutine co)
		{
			int frame = Time.s_frameCount;
			switch (co.m_wait)
			{
				case Wait.NextFrame: return frame >= co.m_readyFrame;
				case Wait.Seconds: return frame >= co.m_readyFrame && Time.s_time + 1e-6 >= co.m_resumeAt;
				case Wait.Routine: return ((Coroutine)co.m_waitOn).m_done;
				case Wait.Custom: return frame >= co.m_readyFrame && !((CustomYieldInstruction)co.m_waitOn).keepWaiting;
				case Wait.Async: return frame >= co.m_readyFrame && ((AsyncOperation)co.m_waitOn).isDone;
				default: return false;
			}
		}

		internal static void RunEndOfFrame()
		{
			s_endOfFramePassFrame = Time.s_frameCount;
			foreach (Coroutine co in s_routines.ToArray())
			{
				if (co.m_done || co.m_wait != Wait.EndOfFrame) continue;
				if (OwnerGone(co)) { Finish(co); continue; }
				if (co.m_readyFrame <= Time.s_frameCount) Step(co);
			}
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in s_routines.ToArray())
				if (co.m_owner == owner && co.m_routine == routine) Finish(co);
		}

		internal static void Stop(MonoBehaviour owner, Coroutine routine)
		{
			if (routine != null) Finish(routine);
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in s_routines.ToArray())
				if (co.m_owner == owner && co.m_methodName == methodName) Finish(co);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_routines.ToArray())
				if (ReferenceEquals(co.m_owner, owner)) Finish(co);
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.s_time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_invokes)
				if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) e.cancelled = true;
			s_invokes.RemoveAll(e => e.cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_invokes)
				if (!e.cancelled && ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) return true;
			return false;
		}

		internal static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (e.cancelled) continue;
				if (!e.owner) { e.cancelled = true; continue; }
				if (Time.s_time + 1e-6 < e.due) continue;
				if (e.repeat > 0f) e.due += e.repeat;
				else e.cancelled = true;
				Lifecycle.CallByName(e.owner, e.method, null, false);
			}
			s_invokes.RemoveAll(e => e.cancelled);
		}

		internal static void Clear()
		{
			s_routines.Clear();
			s_invokes.Clear();
			s_endOfFramePassFrame = 0;
		}
	}
}
