// Part of the engine stand-in: members of the engine namespaces that scripts import (UnityEngine.Events, UI, Video, PostProcessing).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public partial class UnityEvent
	{
		private readonly List<UnityAction> m_listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { m_listeners.Add(call); }
		public void RemoveListener(UnityAction call) { m_listeners.Remove(call); }
		public void RemoveAllListeners() { m_listeners.Clear(); }
		public void Invoke() { foreach (UnityAction a in m_listeners.ToArray()) a(); }
	}

	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent<T0>
	{
		private readonly List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { m_listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { m_listeners.Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in m_listeners.ToArray()) a(arg0); }
	}
}

namespace UnityEngine.UI
{
	// The scripts import this namespace without using its members.
	internal static class NamespaceMarker { }
}

namespace UnityEngine.Video
{
	// The scripts import this namespace without using its members.
	internal static class NamespaceMarker { }
}

namespace UnityEngine.PostProcessing
{
	// The scripts import this namespace without using its members.
	internal static class NamespaceMarker { }
}
