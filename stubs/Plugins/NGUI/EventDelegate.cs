// Part of the UI widget library stand-in: EventDelegate, the callback lists of buttons, toggles, inputs and tweens.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public partial class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;

	/// <summary>A one-shot entry is removed from its list after it has run once.</summary>
	public bool oneShot;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCallback = null; } }
	public string methodName { get { return mMethodName; } set { mMethodName = value; mCallback = null; } }

	/// <summary>False when nothing is set, or when the callback's script has been destroyed.</summary>
	public bool isValid
	{
		get
		{
			if (mCallback != null)
			{
				Object owner = mCallback.Target as Object;
				// A callback whose target is not a Unity object stays valid, and one on a Unity
				// object becomes invalid once that object is destroyed, because Unity's overloaded
				// != then reports it as null.
				return (object)owner == null || owner != null;
			}
			return mTarget != null && !string.IsNullOrEmpty(mMethodName);
		}
	}

	public void Set(Callback call)
	{
		mCallback = call;
		mTarget = call == null ? null : call.Target as MonoBehaviour;
		mMethodName = call == null ? null : call.Method.Name;
	}

	public void Set(MonoBehaviour target, string methodName)
	{
		mCallback = null;
		mTarget = target;
		mMethodName = methodName;
	}

	/// <summary>Runs the entry; false when it is not valid.</summary>
	public bool Execute()
	{
		if (!isValid) return false;
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		// Only a public or non-public instance method with no parameters is found, and the lookup
		// runs again on each call; NGUI's EventDelegate can also call methods that take parameters
		// set on the entry.
		MethodInfo method = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (method == null) return false;
		method.Invoke(mTarget, null);
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj == null) return false;
		Callback call = obj as Callback;
		if (call != null) return mCallback != null ? mCallback.Equals(call) : (call.Target == (object)mTarget && call.Method.Name == mMethodName);
		EventDelegate other = obj as EventDelegate;
		if (other == null) return false;
		if (ReferenceEquals(other, this)) return true;
		if (mCallback != null || other.mCallback != null) return mCallback != null && mCallback.Equals(other.mCallback);
		return mTarget == other.mTarget && mMethodName == other.mMethodName;
	}

	public override int GetHashCode() { return mCallback != null ? mCallback.GetHashCode() : (mMethodName ?? "").GetHashCode(); }

	public override string ToString()
	{
		return mTarget != null ? mTarget.GetType().Name + "/" + mMethodName : (mMethodName ?? "[delegate]");
	}

	/// <summary>Runs each valid entry in order, on a copy of the list, so entries may change the list.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		EventDelegate[] copy = list.ToArray();
		foreach (EventDelegate del in copy)
		{
			if (del == null) continue;
			del.Execute();
			if (del.oneShot) list.Remove(del);
		}
	}

	public static bool IsValid(List<EventDelegate> list)
	{
		if (list == null) return false;
		foreach (EventDelegate del in list)
			if (del != null && del.isValid) return true;
		return false;
	}

	/// <summary>Replaces the list with one entry.</summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	/// <summary>Appends the callback unless the list holds it already.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate existing in list)
			if (existing != null && existing.Equals(callback)) return existing;
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate existing in list)
			if (existing != null && existing.Equals(ev)) return;
		ev.oneShot = oneShot;
		list.Add(ev);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null && list[i].Equals(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null && list[i].Equals(ev))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
