// Stand-in for the Steamworks SDK core: SteamAPI start-up, Callback<T>, CallResult<T> and the queue RunCallbacks() empties.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public partial struct SteamAPICall_t
	{
		public static readonly SteamAPICall_t Invalid = new SteamAPICall_t();

		public ulong m_SteamAPICall;

		public static bool operator ==(SteamAPICall_t x, SteamAPICall_t y) { return x.m_SteamAPICall == y.m_SteamAPICall; }
		public static bool operator !=(SteamAPICall_t x, SteamAPICall_t y) { return !(x == y); }
		public override bool Equals(object other) { return other is SteamAPICall_t && this == (SteamAPICall_t)other; }
		public override int GetHashCode() { return m_SteamAPICall.GetHashCode(); }
		public override string ToString() { return m_SteamAPICall.ToString(); }
	}

	/// <summary>
	/// The user the setting names signs in through the shared folder (SteamBackend). Results and callbacks queued by the interfaces are delivered on the
	/// next RunCallbacks(), as the SDK does (SteamManager calls it every frame).
	/// </summary>
	public static partial class SteamAPI
	{
		private static ulong s_lastCallHandle;
		private static List<Action> s_queue = new List<Action>();

		public static bool Init()
		{
			SteamBackend.SignIn();
			return true;
		}

		public static bool IsSteamRunning()
		{
			return true;
		}

		/// <summary>Signs out, drops what is queued and the stats held in memory (what StoreStats wrote stays in the file).</summary>
		public static void Shutdown()
		{
			SteamBackend.SignOut();
			s_queue.Clear();
			SteamUserStats.Unload();
		}

		/// <summary>Reads what the shared folder brought, then delivers everything queued before this call; anything a handler queues waits for the next call.</summary>
		public static void RunCallbacks()
		{
			SteamBackend.Poll();
			if (s_queue.Count == 0)
			{
				return;
			}
			List<Action> pending = s_queue;
			s_queue = new List<Action>();
			foreach (Action deliver in pending)
			{
				// As in the SDK, a handler's exception is logged and the other deliveries go on.
				try
				{
					deliver();
				}
				catch (Exception e)
				{
					UnityEngine.Debug.LogException(e);
				}
			}
		}

		/// <summary>Queues data for every registered Callback&lt;T&gt;.</summary>
		internal static void QueueCallback<T>(T data)
		{
			s_queue.Add(() => Callback<T>.Dispatch(data));
		}

		/// <summary>Queues the result of an asynchronous call: to the CallResult&lt;T&gt; set on the returned handle, and to Callback&lt;T&gt; listeners.</summary>
		internal static SteamAPICall_t QueueCallResult<T>(T result, bool ioFailure = false)
		{
			SteamAPICall_t handle = new SteamAPICall_t { m_SteamAPICall = ++s_lastCallHandle };
			s_queue.Add(() =>
			{
				CallResult<T>.Dispatch(handle, result, ioFailure);
				Callback<T>.Dispatch(result);
			});
			return handle;
		}
	}

	public partial class Callback<T>
	{
		public delegate void DispatchDelegate(T param);

		private static readonly List<Callback<T>> s_registered = new List<Callback<T>>();

		private DispatchDelegate m_Func;

		public static Callback<T> Create(DispatchDelegate func)
		{
			Callback<T> callback = new Callback<T>();
			callback.Register(func);
			return callback;
		}

		/// <summary>Sets the handler (replacing an earlier one) and starts listening.</summary>
		public void Register(DispatchDelegate func)
		{
			m_Func = func;
			if (!s_registered.Contains(this))
			{
				s_registered.Add(this);
			}
		}

		public void Unregister()
		{
			s_registered.Remove(this);
		}

		internal static void Dispatch(T data)
		{
			foreach (Callback<T> callback in s_registered.ToArray())
			{
				if (callback.m_Func != null)
				{
					callback.m_Func(data);
				}
			}
		}
	}

	public partial class CallResult<T>
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		private static readonly List<CallResult<T>> s_active = new List<CallResult<T>>();

		private APIDispatchDelegate m_Func;
		private SteamAPICall_t m_hAPICall = SteamAPICall_t.Invalid;

		public static CallResult<T> Create(APIDispatchDelegate func = null)
		{
			return new CallResult<T> { m_Func = func };
		}

		/// <summary>Waits for the result of hAPICall; a non-null func replaces the handler.</summary>
		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null)
			{
				m_Func = func;
			}
			m_hAPICall = hAPICall;
			if (!s_active.Contains(this))
			{
				s_active.Add(this);
			}
		}

		public bool IsActive()
		{
			return m_hAPICall != SteamAPICall_t.Invalid;
		}

		public void Cancel()
		{
			m_hAPICall = SteamAPICall_t.Invalid;
			s_active.Remove(this);
		}

		internal static void Dispatch(SteamAPICall_t handle, T result, bool ioFailure)
		{
			foreach (CallResult<T> callResult in s_active.ToArray())
			{
				if (callResult.m_hAPICall == handle)
				{
					callResult.Cancel();
					if (callResult.m_Func != null)
					{
						callResult.m_Func(result, ioFailure);
					}
				}
			}
		}
	}
}
