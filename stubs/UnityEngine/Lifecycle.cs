// Part of the engine stand-in: the object registry, component lifecycle, messages, filling of serialized fields and copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Keeps registries of every live GameObject and component, and calls their Awake, OnEnable,
	/// Start, per-frame, OnDisable and OnDestroy methods by name through Magic as objects are
	/// added, activated, enabled and destroyed. While a scene is being built, s_batch holds the new
	/// components so that their Awake and OnEnable calls wait until the whole batch exists and its
	/// fields are filled. Destruction goes through queues that ProcessDestroys empties. The class
	/// also looks objects up by name, path or type, routes SendMessage, fills unset serialized
	/// fields, and copies object trees with remapped references for Instantiate.
	/// </summary>
	internal static class Lifecycle
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Component> s_scripts = new List<Component>();
		internal static List<Component> s_batch;          // components of the scene batch being built
		private static readonly List<Object> s_pendingDestroy = new List<Object>();
		private static readonly List<KeyValuePair<double, Object>> s_delayedDestroy = new List<KeyValuePair<double, Object>>();
		internal const int FillDepthLimit = 5;

		// ---------------------------------------------------------------- registry

		internal static void Register(GameObject go) { s_objects.Add(go); }

		internal static List<GameObject> AllObjects() { return new List<GameObject>(s_objects); }

		internal static List<GameObject> Roots()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in s_objects)
				if (go.transform.m_parent == null) roots.Add(go);
			return roots;
		}

		internal static int RootIndex(GameObject go) { return Roots().IndexOf(go); }

		internal static void CollectHierarchy(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform c in go.transform.m_children)
				CollectHierarchy(c.gameObject, list);
		}

		// ---------------------------------------------------------------- components

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (go == null) return null;
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
			{
				Debug.LogError("AddComponent: cannot add a component of type " + type);
				return null;
			}
			if (type == typeof(Transform)) return go.transform;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && !req.IsAbstract && go.GetComponent(req) == null && req != type)
						AddComponent(go, req);
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			c.AttachTo(go);
			go.m_components.Add(c);
			s_scripts.Add(c);
			if (s_batch != null)
			{
				c.m_inBatch = true;
				s_batch.Add(c);
				return c;
			}
			Fill(c);
			if (c.IsAlive && go.activeInHierarchy) WakeOne(c);
			return c;
		}

		// Awake, then OnEnable when enabled.
		private static void WakeOne(Component c)
		{
			if (!c.m_awoken)
			{
				c.m_awoken = true;
				Magic.Call(c, "Awake");
			}
			EnableIfDue(c);
		}

		private static void EnableIfDue(Component c)
		{
			if (c.IsAlive && c.m_awoken && !c.m_enableCalled && IsEnabled(c) && c.m_gameObject.activeInHierarchy)
			{
				c.m_enableCalled = true;
				Magic.Call(c, "OnEnable");
			}
		}

		private static void DisableIfDue(Component c)
		{
			if (c.m_enableCalled && (!IsEnabled(c) || !c.m_gameObject.activeInHierarchy || c.m_destroyed))
			{
				c.m_enableCalled = false;
				Magic.Call(c, "OnDisable");
			}
		}

		private static bool IsEnabled(Component c)
		{
			Behaviour b = c as Behaviour;
			return b == null || b.m_enabled;
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.m_awoken || b.m_gameObject == null || !b.m_gameObject.activeInHierarchy) return;
			if (b.m_enabled) EnableIfDue(b);
			else DisableIfDue(b);
		}

		// A GameObject's activeInHierarchy may have changed (SetActive or a new parent).
		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool nowActive = go.activeInHierarchy;
			if (wasActive == nowActive) return;
			List<GameObject> all = new List<GameObject>();
			CollectHierarchy(go, all);
			if (nowActive)
			{
				foreach (GameObject g in all)
				{
					if (!g.activeInHierarchy) continue;
					foreach (Component c in g.m_components.ToArray())
					{
						if (!c.IsAlive || c.m_inBatch) continue;
						if (!g.activeInHierarchy) break;
						WakeOne(c);
					}
				}
			}
			else
			{
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_components.ToArray())
					{
						DisableIfDue(c);
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null) Scheduler.StopAll(mb);
					}
				}
			}
		}

		internal static void ParentChanged(GameObject go, bool wasActive) { ActiveChanged(go, wasActive); }

		// ---------------------------------------------------------------- scene batches

		internal static void LoadScene(Action build)
		{
			if (s_batch != null) { build(); return; }
			List<Component> batch = new List<Component>();
			s_batch = batch;
			try
			{
				build();
				for (int i = 0; i < batch.Count; i++)
					if (batch[i].IsAlive) Fill(batch[i]);
			}
			finally
			{
				s_batch = null;
				foreach (Component c in batch) c.m_inBatch = false;
			}
			foreach (Component c in batch)
				if (c.IsAlive && !c.m_awoken && c.m_gameObject.activeInHierarchy)
				{
					c.m_awoken = true;
					Magic.Call(c, "Awake");
				}
			foreach (Component c in batch)
				EnableIfDue(c);
		}

		// ---------------------------------------------------------------- frame phases

		internal static void StartPass()
		{
			foreach (Component c in s_scripts.ToArray())
			{
				if (!c.IsAlive || c.m_started || !c.m_awoken || !IsEnabled(c) || !c.m_gameObject.activeInHierarchy) continue;
				c.m_started = true;
				object r = Magic.Call(c, "Start");
				IEnumerator routine = r as IEnumerator;
				MonoBehaviour mb = c as MonoBehaviour;
				if (routine != null && mb != null) Scheduler.Start(mb, routine, null);
			}
		}

		internal static void UpdatePass(string method)
		{
			foreach (Component c in s_scripts.ToArray())
			{
				if (!c.m_started || !c.IsAlive || !IsEnabled(c) || !c.m_gameObject.activeInHierarchy) continue;
				Magic.Call(c, method);
			}
		}

		// ---------------------------------------------------------------- destruction

		internal static void Destroy(Object obj, float delay)
		{
			if ((object)obj == null || obj.m_destroyed) return;
			if (delay > 0f)
			{
				s_delayedDestroy.Add(new KeyValuePair<double, Object>(Time.s_time + delay, obj));
				return;
			}
			if (!s_pendingDestroy.Contains(obj)) s_pendingDestroy.Add(obj);
		}

		internal static void ProcessDestroys()
		{
			for (int i = s_delayedDestroy.Count - 1; i >= 0; i--)
			{
				if (Time.s_time + 1e-6 >= s_delayedDestroy[i].Key)
				{
					Object o = s_delayedDestroy[i].Value;
					s_delayedDestroy.RemoveAt(i);
					if (!s_pendingDestroy.Contains(o)) s_pendingDestroy.Add(o);
				}
			}
			int guard = 0;
			while (s_pendingDestroy.Count > 0 && guard++ < 100)
			{
				Object[] list = s_pendingDestroy.ToArray();
				s_pendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				List<GameObject> all = new List<GameObject>();
				CollectHierarchy(go, all);
				foreach (GameObject g in all)
					foreach (Component c in g.m_components.ToArray())
						if (c.m_enableCalled) { c.m_enableCalled = false; Magic.Call(c, "OnDisable"); }
				foreach (GameObject g in all)
					foreach (Component c in g.m_components.ToArray())
						if (c.m_awoken && !c.m_destroyed) Magic.Call(c, "OnDestroy");
				if (go.transform.m_parent != null)
				{
					go.transform.m_parent.m_children.Remove(go.transform);
					go.transform.m_parent = null;
				}
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_components)
						Kill(c);
					g.m_destroyed = true;
					s_objects.Remove(g);
				}
			}
			else if (comp != null)
			{
				if (comp is Transform)
				{
					Debug.LogError("Destroying the transform component is not allowed.");
					return;
				}
				if (comp.m_enableCalled) { comp.m_enableCalled = false; Magic.Call(comp, "OnDisable"); }
				if (comp.m_awoken && !comp.m_destroyed) Magic.Call(comp, "OnDestroy");
				if (comp.m_gameObject != null) comp.m_gameObject.m_components.Remove(comp);
				Kill(comp);
			}
			else
			{
				obj.m_destroyed = true;
			}
		}

		private static void Kill(Component c)
		{
			c.m_destroyed = true;
			s_scripts.Remove(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Scheduler.StopAll(mb);
				Scheduler.CancelInvoke(mb, null);
			}
		}

		// Destroys everything at once (for EngineHost.Reset).
		internal static void DestroyAll()
		{
			foreach (GameObject go in Roots())
			{
				try { DestroyNow(go); }
				catch (Exception e) { Debug.LogException(e); }
			}
			foreach (GameObject go in s_objects.ToArray()) go.m_destroyed = true;
			foreach (Component c in s_scripts) c.m_destroyed = true;
			s_objects.Clear();
			s_scripts.Clear();
			s_pendingDestroy.Clear();
			s_delayedDestroy.Clear();
			s_leftEmpty.Clear();
			s_batch = null;
		}

		// ---------------------------------------------------------------- finding

		internal static IEnumerable<Object> FindActiveObjects(Type type)
		{
			foreach (GameObject go in AllObjects())
			{
				if (!go.IsAlive || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { yield return go; continue; }
				foreach (Component c in go.m_components.ToArray())
					if (c.IsAlive && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static IEnumerable<T> ComponentsInChildren<T>(GameObject go, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) yield break;
			List<GameObject> all = new List<GameObject>();
			CollectVisible(go, all, includeInactive);
			foreach (GameObject g in all)
				foreach (Component c in g.m_components.ToArray())
					if (c is T t && c.IsAlive) yield return t;
		}

		private static void CollectVisible(GameObject go, List<GameObject> list, bool includeInactive)
		{
			list.Add(go);
			foreach (Transform c in go.transform.m_children)
				if (includeInactive || c.gameObject.m_activeSelf)
					CollectVisible(c.gameObject, list, includeInactive);
		}

		internal static IEnumerable<T> ComponentsInParent<T>(GameObject go, bool includeInactive)
		{
			for (Transform t = go.transform; t != null; t = t.m_parent)
			{
				GameObject g = t.gameObject;
				if (!includeInactive && !g.activeInHierarchy) continue;
				foreach (Component c in g.m_components.ToArray())
					if (c is T r && c.IsAlive) yield return r;
			}
		}

		// A name, or a path "A/B/C" (a leading '/' anchors it at a root); hierarchy order.
		internal static GameObject Find(string nameOrPath, bool activeOnly)
		{
			foreach (GameObject go in FindAll(nameOrPath))
				if (!activeOnly || go.activeInHierarchy) return go;
			return null;
		}

		internal static List<GameObject> FindAll(string nameOrPath)
		{
			List<GameObject> found = new List<GameObject>();
			if (string.IsNullOrEmpty(nameOrPath)) return found;
			bool anchored = nameOrPath.StartsWith("/");
			string[] parts = nameOrPath.Trim('/').Split('/');
			List<GameObject> ordered = new List<GameObject>();
			foreach (GameObject root in Roots()) CollectHierarchy(root, ordered);
			foreach (GameObject go in ordered)
			{
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 1; i >= 0; i--)
				{
					if (t == null || t.gameObject.name != parts[i]) { match = false; break; }
					t = t.m_parent;
				}
				if (match && anchored && t != null) match = false;
				if (match) found.Add(go);
			}
			return found;
		}

		// ---------------------------------------------------------------- messages

		internal static bool SendMessage(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (go != null && go.activeInHierarchy)
			{
				foreach (Component c in go.m_components.ToArray())
				{
					if (!(c is MonoBehaviour) || !c.IsAlive) continue;
					MethodInfo m = Magic.FindForValue(c.GetType(), methodName, value, hasValue);
					if (m == null) continue;
					received = true;
					Magic.Invoke(c, m, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			return received;
		}

		internal static object CallByName(Object target, string methodName, object value, bool hasValue)
		{
			MethodInfo m = Magic.FindForValue(target.GetType(), methodName, value, hasValue);
			if (m == null)
			{
				Debug.LogError("Trying to call method " + target.GetType().Name + "." + methodName + " that does not exist.");
				return null;
			}
			return Magic.Invoke(target, m, value);
		}

		// ---------------------------------------------------------------- serialized field filling

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		private static readonly Dictionary<Type, List<FieldInfo>> s_fieldCache = new Dictionary<Type, List<FieldInfo>>();

		// Instance fields declared outside the engine stand-in, base classes included.
		internal static List<FieldInfo> ScriptFields(Type type)
		{
			List<FieldInfo> list;
			if (s_fieldCache.TryGetValue(type, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				if (t.Assembly == typeof(Object).Assembly) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					list.Add(f);
			}
			s_fieldCache[type] = list;
			return list;
		}

		private static bool IsFillableType(Type t)
		{
			if (t == typeof(GameObject)) return true;
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters;
		}

		// Fields a scene leaves empty (EngineHost.LeaveEmpty): the component and the field's name.
		private static readonly HashSet<KeyValuePair<Component, string>> s_leftEmpty = new HashSet<KeyValuePair<Component, string>>();

		internal static void LeaveEmpty(Component c, string field)
		{
			s_leftEmpty.Add(new KeyValuePair<Component, string>(c, field));
		}

		/// <summary>
		/// Unity never fills a reference field that a scene or script leaves unassigned; such a
		/// field stays null. This stub goes further for a null GameObject or component field. It
		/// first looks for a match on the same GameObject, then for an object whose name matches
		/// the field name, then for the first scene object of the field's type. Failing all three,
		/// it can create a new child GameObject to hold the value.
		/// </summary>
		internal static void Fill(Component c)
		{
			int depth = c.m_gameObject.m_fillDepth;
			foreach (FieldInfo f in ScriptFields(c.GetType()))
			{
				if (!IsSerialized(f) || s_leftEmpty.Contains(new KeyValuePair<Component, string>(c, f.Name))) continue;
				Type ft = f.FieldType;
				object value;
				try { value = f.GetValue(c); }
				catch { continue; }
				if (value != null) continue;
				if (ft.IsArray)
				{
					if (ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				{
					f.SetValue(c, Activator.CreateInstance(ft));
				}
				else if (IsSerializableClass(ft))
				{
					object inst = NewSerializable(ft, 0);
					if (inst != null) f.SetValue(c, inst);
				}
				else if (depth < FillDepthLimit && IsFillableType(ft) && !f.IsDefined(typeof(HideInInspector), true))
				{
					try
					{
						Object link = FindLink(c, f.Name, ft);
						// A new object is made only for a kind not already among the filled objects it
						// would sit under (a neighbour, a next one): a scene leaves such links empty.
						if (link == null && !KindAbove(c, ft))
							link = CreateFilledChild(c, f.Name, ft);
						if (link != null) f.SetValue(c, link);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			}
		}

		// A plain class the engine's serializer would create: [Serializable], concrete, not an engine object.
		private static bool IsSerializableClass(Type t)
		{
			if (!t.IsClass || t.IsAbstract || t.ContainsGenericParameters || !t.IsSerializable) return false;
			if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t == typeof(string)) return false;
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		// A new instance whose null serialized lists, arrays and plain classes are created too (a few levels deep).
		private static object NewSerializable(Type t, int depth)
		{
			object inst;
			try { inst = Activator.CreateInstance(t, true); }
			catch (Exception) { return null; }
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
			{
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f) || f.GetValue(inst) != null) continue;
					Type ft = f.FieldType;
					if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(inst, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(inst, Activator.CreateInstance(ft));
					else if (depth < FillDepthLimit && ft != t && IsSerializableClass(ft)) f.SetValue(inst, NewSerializable(ft, depth + 1));
				}
			}
			return inst;
		}

		private static string Normalize(string s)
		{
			return s.Replace("_", "").ToLowerInvariant();
		}

		private static Object FindLink(Component owner, string fieldName, Type ft)
		{
			bool plain = ft == typeof(GameObject) || ft == typeof(Transform);
			GameObject own = owner.m_gameObject;
			if (!plain)
			{
				foreach (Component c in own.m_components)
					if (c != owner && c.IsAlive && ft.IsInstanceOfType(c)) return c;
			}
			// By name: the match nearest the owner in the hierarchy (two screens may each hold an
			// object of that name), an active one before an inactive one.
			string key = Normalize(fieldName);
			Object best = null;
			int bestRank = int.MinValue;
			foreach (GameObject go in s_objects)
			{
				if (go.m_filled || !go.IsAlive || go == own || Normalize(go.name) != key) continue;
				Object candidate;
				if (ft == typeof(GameObject)) candidate = go;
				else if (ft == typeof(Transform)) candidate = go.transform;
				else
				{
					Component found = null;
					foreach (Component c in go.m_components)
						if (c != owner && c.IsAlive && ft.IsInstanceOfType(c)) { found = c; break; }
					candidate = found;
				}
				if (candidate == null) continue;
				int rank = CommonAncestorDepth(own.transform, go.transform) * 2 + (go.activeInHierarchy ? 1 : 0);
				if (rank > bestRank)
				{
					best = candidate;
					bestRank = rank;
				}
			}
			if (best != null) return best;
			if (plain) return null;
			// Otherwise the first scene object of that type, as a scene links a field to an object it
			// holds; objects under an inactive root (templates kept for copies) are linked by name only.
			foreach (GameObject go in s_objects)
			{
				if (go.m_filled || !go.IsAlive || !RootOf(go).m_activeSelf) continue;
				foreach (Component c in go.m_components)
					if (c != owner && c.IsAlive && ft.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		private static GameObject RootOf(GameObject go)
		{
			Transform t = go.transform;
			while (t.m_parent != null) t = t.m_parent;
			return t.gameObject;
		}

		// The depth of the deepest object both are under (0: different roots, 1: the same root...).
		private static int CommonAncestorDepth(Transform a, Transform b)
		{
			List<Transform> chain = new List<Transform>();
			for (Transform t = a; t != null; t = t.m_parent) chain.Insert(0, t);
			List<Transform> other = new List<Transform>();
			for (Transform t = b; t != null; t = t.m_parent) other.Insert(0, t);
			int depth = 0;
			while (depth < chain.Count && depth < other.Count && chain[depth] == other[depth]) depth++;
			return depth;
		}

		// Whether the owner or a filled object above it is of that kind (objects and transforms aside).
		private static bool KindAbove(Component owner, Type ft)
		{
			if (ft == typeof(GameObject) || ft == typeof(Transform)) return false;
			for (Transform t = owner.transform; t != null && t.gameObject.m_filled; t = t.m_parent)
				foreach (Component c in t.gameObject.m_components)
					if (ft.IsInstanceOfType(c)) return true;
			return ft.IsInstanceOfType(owner);
		}

		private static Object CreateFilledChild(Component owner, string fieldName, Type ft)
		{
			GameObject child = new GameObject(fieldName);
			child.m_filled = true;
			child.m_fillDepth = owner.m_gameObject.m_fillDepth + 1;
			child.transform.SetParent(owner.transform, false);
			if (ft == typeof(GameObject)) return child;
			if (ft == typeof(Transform)) return child.transform;
			return AddComponent(child, ft);
		}

		// ---------------------------------------------------------------- copies

		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null || original.m_destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			Component srcComp = original as Component;
			if (srcGo == null && srcComp != null) srcGo = srcComp.m_gameObject;
			if (srcGo == null)
			{
				Object copy = original.CloneAsset();
				Dictionary<Object, Object> none = new Dictionary<Object, Object>();
				for (Type t = copy.GetType(); t != null && t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(copy, CopyEngineValue(f.GetValue(original), none));
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyTree(srcGo, null, map, pairs);
			root.name = srcGo.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs)
				CopyFields(p.Key, p.Value, map);

			Transform rt = root.transform;
			Transform st = srcGo.transform;
			if (position.HasValue)
			{
				if (parent != null) rt.SetParent(parent, false);
				rt.position = position.Value;
				rt.rotation = rotation ?? Quaternion.identity;
			}
			else if (parent != null)
			{
				if (worldSpace)
				{
					rt.localPosition = st.position;
					rt.localRotation = st.rotation;
					rt.SetParent(parent, true);
				}
				else rt.SetParent(parent, false);
			}
			else
			{
				rt.localPosition = st.position;
				rt.localRotation = st.rotation;
			}

			List<Component> created = new List<Component>();
			foreach (KeyValuePair<Component, Component> p in pairs) created.Add(p.Value);
			if (s_batch != null)
			{
				foreach (Component c in created) if (!(c is Transform)) { c.m_inBatch = true; s_batch.Add(c); }
			}
			else
			{
				foreach (Component c in created)
					if (c.IsAlive && c.m_gameObject.activeInHierarchy) WakeOne(c);
			}
			return map[original];
		}

		private static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name);
			dst.m_filled = src.m_filled;
			dst.m_fillDepth = src.m_fillDepth;
			dst.m_activeSelf = src.m_activeSelf;
			dst.layer = src.layer;
			dst.tag = src.tag;
			dst.hideFlags = src.hideFlags;
			map[src] = dst;
			Transform st = src.transform, dt = dst.transform;
			map[st] = dt;
			if (parent != null)
			{
				dt.m_parent = parent;
				parent.m_children.Add(dt);
			}
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			pairs.Add(new KeyValuePair<Component, Component>(st, dt));
			foreach (Component sc in src.m_components)
			{
				if (sc is Transform || !sc.IsAlive) continue;
				Component dc = (Component)Activator.CreateInstance(sc.GetType(), true);
				dc.AttachTo(dst);
				dst.m_components.Add(dc);
				s_scripts.Add(dc);
				Behaviour sb = sc as Behaviour;
				if (sb != null) ((Behaviour)dc).m_enabled = sb.m_enabled;
				map[sc] = dc;
				pairs.Add(new KeyValuePair<Component, Component>(sc, dc));
			}
			foreach (Transform child in st.m_children.ToArray())
				if (child.IsAlive) CopyTree(child.gameObject, dt, map, pairs);
			return dst;
		}

		private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Transform) return;
			// engine-side state of engine components (below Behaviour/Component)
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				if (t.Assembly != typeof(Object).Assembly) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly) continue;
					f.SetValue(dst, CopyEngineValue(f.GetValue(src), map));
				}
			}
			foreach (FieldInfo f in ScriptFields(src.GetType()))
			{
				if (!IsSerialized(f)) continue;
				bool skip;
				object v = CopyValue(f.GetValue(src), map, 0, out skip);
				if (!skip) f.SetValue(dst, v);
			}
		}

		// Engine components' own state: objects remapped, collections copied (ICloneable items cloned).
		private static object CopyEngineValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (v is Array a) return a.Clone();
			if (v == null || v is string || v.GetType().IsValueType) return v;
			Type t = v.GetType();
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>) || t.GetGenericTypeDefinition() == typeof(HashSet<>)))
			{
				object copy = Activator.CreateInstance(t, v);
				if (copy is IList list)
					for (int i = 0; i < list.Count; i++)
						if (list[i] is ICloneable c) list[i] = c.Clone();
				return copy;
			}
			return v is ICloneable cl ? cl.Clone() : v;
		}

		// The value a copy holds: engine objects remapped into the copy, lists and arrays and
		// [Serializable] classes copied; values of other classes are not serialized (skip).
		private static object CopyValue(object value, Dictionary<Object, Object> map, int depth, out bool skip)
		{
			skip = false;
			if (value == null) return null;
			Object o = value as Object;
			if ((object)o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return value;
			if (depth > 7) { skip = true; return null; }
			Array arr = value as Array;
			if (arr != null)
			{
				if (arr.Rank != 1) { skip = true; return null; }
				Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++)
				{
					bool s;
					object e = CopyValue(arr.GetValue(i), map, depth + 1, out s);
					if (!s) copy.SetValue(e, i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)value;
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in src)
				{
					bool s;
					object e = CopyValue(item, map, depth + 1, out s);
					copy.Add(s ? null : e);
				}
				return copy;
			}
			if (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !(value is IDictionary))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(t);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				{
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsStatic || f.IsLiteral) continue;
						bool s;
						object e = CopyValue(f.GetValue(value), map, depth + 1, out s);
						f.SetValue(copy, s ? f.GetValue(value) : e);
					}
				}
				return copy;
			}
			skip = true;
			return null;
		}
	}

	// Finds and calls the engine's magic methods by name (any access level, base classes included).
	internal static class Magic
	{
		private static readonly Dictionary<(Type, string), MethodInfo> s_cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			MethodInfo m;
			if (s_cache.TryGetValue((type, name), out m)) return m;
			m = null;
			for (Type t = type; t != null && m == null; t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == 0 && !mi.ContainsGenericParameters) { m = mi; break; }
			}
			s_cache[(type, name)] = m;
			return m;
		}

		// A method by name taking no argument or one argument that fits value.
		internal static MethodInfo FindForValue(Type type, string name, object value, bool hasValue)
		{
			MethodInfo zero = null;
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != name || mi.ContainsGenericParameters) continue;
					ParameterInfo[] ps = mi.GetParameters();
					if (ps.Length == 1 && hasValue)
					{
						Type pt = ps[0].ParameterType;
						if (value == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(value))
							return mi;
					}
					else if (ps.Length == 0 && zero == null) zero = mi;
					else if (ps.Length == 1 && !hasValue && zero == null && (!ps[0].ParameterType.IsValueType)) zero = mi;
				}
				if (zero != null) return zero;
			}
			return zero;
		}

		internal static object Call(Object target, string name)
		{
			MethodInfo m = Find(target.GetType(), name);
			return m == null ? null : Invoke(target, m, null);
		}

		internal static object Invoke(Object target, MethodInfo m, object value)
		{
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				return m.Invoke(target, ps.Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}
	}
}
