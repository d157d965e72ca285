// Part of the engine stand-in: the base of all engine objects (lifetime, null comparison, copy, find, destroy).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61
	}

	public partial class Object
	{
		private static int s_nextId = 1;
		private int m_id = s_nextId++;
		private string m_name = "";
		internal bool m_destroyed;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value ?? ""; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return m_id; }

		internal bool IsAlive { get { return !m_destroyed; } }

		// A copy of an asset-like object (not a GameObject or component), for Instantiate.
		internal Object CloneAsset()
		{
			Object o = (Object)MemberwiseClone();
			o.m_id = s_nextId++;
			return o;
		}

		public static implicit operator bool(Object exists)
		{
			return (object)exists != null && !exists.m_destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.m_destroyed;
			bool yNull = (object)y == null || y.m_destroyed;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public override bool Equals(object other)
		{
			if (other == null) return m_destroyed;
			Object o = other as Object;
			return (object)o != null && this == o;
		}

		public override int GetHashCode() { return m_id; }

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// ---- creation copies ----

		public static Object Instantiate(Object original)
		{
			return Lifecycle.Instantiate(original, null, false, null, null);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Lifecycle.Instantiate(original, parent, false, null, null);
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return Lifecycle.Instantiate(original, parent, instantiateInWorldSpace, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Lifecycle.Instantiate(original, null, true, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return Lifecycle.Instantiate(original, parent, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Lifecycle.Instantiate(original, null, false, null, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Lifecycle.Instantiate(original, parent, false, null, null);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Lifecycle.Instantiate(original, parent, worldPositionStays, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Lifecycle.Instantiate(original, null, true, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Lifecycle.Instantiate(original, parent, true, position, rotation);
		}

		// ---- destruction ----

		public static void Destroy(Object obj)
		{
			Lifecycle.Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Lifecycle.Destroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			Lifecycle.DestroyNow(obj);
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			// allowDestroyingAssets is ignored, and the call goes to Lifecycle.DestroyNow just as
			// the one-argument form does; Unity refuses to destroy an asset unless it is true.
			Lifecycle.DestroyNow(obj);
		}

		/// <summary>
		/// Empty body: nothing is marked or kept, whereas Unity keeps the target alive through
		/// later scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		// ---- finding ----

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Lifecycle.FindActiveObjects(type))
				return o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Lifecycle.FindActiveObjects(typeof(T)))
				list.Add((T)o);
			return list.ToArray();
		}

		// The array's element type is the requested type, so callers may cast it to T[].
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>(Lifecycle.FindActiveObjects(type));
			Array typed = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
			return (Object[])typed;
		}
	}
}
