// Part of the engine stand-in: GameObject, the holder of components in the object hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public partial class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_filled;      // created by serialized field filling (not a scene object)
		internal int m_fillDepth;    // 0 for scene objects, depth of filling otherwise
		private Transform m_transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.AttachTo(this);
			m_components.Add(m_transform);
			Lifecycle.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }

		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Any value is kept; Unity accepts only layers 0 to 31 and logs an error for others.
		/// </summary>
		public int layer { get; set; }

		/// <summary>
		/// Any string is accepted; Unity throws when a tag is set that is not defined in the
		/// project.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public bool CompareTag(string tag) { return this.tag == tag; }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.gameObject.m_activeSelf) return false;
				return !m_destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (m_destroyed || m_activeSelf == value) return;
			bool wasActive = activeInHierarchy;
			m_activeSelf = value;
			Lifecycle.ActiveChanged(this, wasActive);
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)Lifecycle.AddComponent(this, typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return Lifecycle.AddComponent(this, componentType);
		}

		public T GetComponent<T>()
		{
			// A T that is neither a component type nor an interface just gives default here; Unity
			// throws an ArgumentException for it.
			foreach (Component c in m_components)
				if (c is T t && c.IsAlive) return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && c.IsAlive) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
				if (c.IsAlive && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components)
				if (c is T t && c.IsAlive) list.Add(t);
			return list.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && c.IsAlive) list.Add(c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (T t in Lifecycle.ComponentsInChildren<T>(this, includeInactive))
				return t;
			return default(T);
		}

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			foreach (Component c in Lifecycle.ComponentsInChildren<Component>(this, includeInactive))
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return new List<T>(Lifecycle.ComponentsInChildren<T>(this, includeInactive)).ToArray();
		}

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in Lifecycle.ComponentsInChildren<Component>(this, includeInactive))
				if (type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}

		public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }

		public T GetComponentInParent<T>(bool includeInactive)
		{
			foreach (T t in Lifecycle.ComponentsInParent<T>(this, includeInactive))
				return t;
			return default(T);
		}

		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			return new List<T>(Lifecycle.ComponentsInParent<T>(this, includeInactive)).ToArray();
		}

		// ---- messages ----

		public void SendMessage(string methodName) { Lifecycle.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Lifecycle.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Lifecycle.SendMessage(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Lifecycle.SendMessage(this, methodName, value, true, options); }

		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, false, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { SendMessageUpwards(methodName, value, true, options); }

		private void SendMessageUpwards(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = transform; t != null; t = t.m_parent)
				received |= Lifecycle.SendMessage(t.gameObject, methodName, value, hasValue, SendMessageOptions.DontRequireReceiver);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, true, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, false, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { BroadcastMessage(methodName, parameter, true, options); }

		private void BroadcastMessage(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			List<GameObject> all = new List<GameObject>();
			Lifecycle.CollectHierarchy(this, all);
			foreach (GameObject go in all)
				received |= Lifecycle.SendMessage(go, methodName, value, hasValue, SendMessageOptions.DontRequireReceiver);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		// ---- finding ----

		public static GameObject Find(string name)
		{
			return Lifecycle.Find(name, true);
		}
	}
}
