/*
 * Gathers small helpers for a Unity game built on NGUI: a grid that lays out child panels, widgets
 * and nested grids in a row or column, a tagged binary serializer, serialization surrogates for
 * Steam IDs, colours and vectors, coroutine runners for refreshes and delayed tasks, lookup
 * helpers, and zip and tar packing with fixed-size chunking. The grid collects its children at
 * Start or on an edit-mode request, then lays them out in name order, while a nested grid reports
 * the size from its own last layout. A DataSerializer instance either writes or reads, and values
 * must be read back in the same order and types they were written. The chunk helpers in ZipUtils
 * expect the names and sizes that each other produce.
 */
using System;
using System.Collections.Generic;

[UnityEngine.ExecuteInEditMode]
[UnityEngine.AddComponentMenu("NGUI/Interaction/Grid")]
public class UIDynamicGrid : UIWidgetContainer
{
	private void Start()
	{
		this.GetChildWidgets();
	}

	/// <summary>
	/// Rebuilds the list from direct children only. A child counts once: as its UIPanel if it has
	/// one, else as its UIDynamicWidget, else as its UIDynamicGrid. Children with none of these are
	/// left out and never moved.
	/// </summary>
	private void GetChildWidgets()
	{
		// Clearing first means repeated calls do not add duplicates.
		this.widgets.Clear();
		for (int i = 0; i < base.transform.childCount; i++)
		{
			UnityEngine.Transform child = base.transform.GetChild(i);
			UIPanel panel = child.GetComponent<UIPanel>();
			if (panel)
			{
				this.widgets.Add(panel);
			}
			else
			{
				UIDynamicWidget widget = child.GetComponent<UIDynamicWidget>();
				if (widget)
				{
					this.widgets.Add(widget);
				}
				else
				{
					UIDynamicGrid grid = child.GetComponent<UIDynamicGrid>();
					if (grid)
					{
						this.widgets.Add(grid);
					}
				}
			}
		}
		// Sorting by GameObject name fixes the layout order regardless of hierarchy order, so
		// renaming a child changes its place once the list is rebuilt.
		this.widgets.Sort(new Comparison<UnityEngine.MonoBehaviour>(UIDynamicGrid.SortByName));
	}

	/// <summary>
	/// In play mode the layout runs every frame over the list captured at Start, so children added
	/// later are not placed until GetChildWidgets runs again. In edit mode nothing happens until
	/// repositionNow is set; the list is then rebuilt first, and the flag is cleared so the work is
	/// done once.
	/// </summary>
	private void LateUpdate()
	{
		if (!UnityEngine.Application.isPlaying)
		{
			if (this.repositionNow)
			{
				this.GetChildWidgets();
				this.Reposition();
				this.repositionNow = false;
				return;
			}
		}
		else
		{
			this.Reposition();
		}
	}

	public int height
	{
		get
		{
			return this._height;
		}
	}

	public int width
	{
		get
		{
			return this._width;
		}
	}

	/// <summary>
	/// Walks the children in list order, placing each at the running offset and advancing by its
	/// size plus padding; only one axis of localPosition changes. For example, horizontal with
	/// widths 100 and 50 and padding 10 puts the children at x 0 and 110. Width becomes 170 because
	/// the trailing padding is counted, and height is that of the tallest child.
	/// </summary>
	public void Reposition()
	{
		int nextX = 0;
		int nextY = 0;
		this._height = 0;
		this._width = 0;
		for (int i = 0; i < this.widgets.Count; i++)
		{
			UnityEngine.MonoBehaviour monoBehaviour = this.widgets[i];
			// With hideInactive set, inactive children take no space; with it cleared they are
			// placed like active ones.
			if (NGUITools.GetActive(monoBehaviour.gameObject) || !this.hideInactive)
			{
				UnityEngine.Transform transform = monoBehaviour.transform;
				int childWidth = 0;
				int childHeight = 0;
				if (monoBehaviour is UIPanel)
				{
					UIPanel uipanel = monoBehaviour as UIPanel;
					// A panel's size is read from the z and w of its clip range, truncated to
					// whole units.
					childWidth = (int)uipanel.clipRange.z;
					childHeight = (int)uipanel.clipRange.w;
				}
				else if (monoBehaviour is UIDynamicGrid)
				{
					UIDynamicGrid uidynamicGrid = monoBehaviour as UIDynamicGrid;
					// A nested grid reports the size from its own most recent Reposition, so it is
					// zero until that grid has laid itself out.
					childWidth = uidynamicGrid.width;
					childHeight = uidynamicGrid.height;
				}
				else if (monoBehaviour is UIDynamicWidget)
				{
					UIDynamicWidget uidynamicWidget = monoBehaviour as UIDynamicWidget;
					childWidth = uidynamicWidget.width;
					childHeight = uidynamicWidget.height;
				}
				if (this.arrangement == UIDynamicGrid.Arrangement.Horizontal)
				{
					transform.localPosition = new UnityEngine.Vector3((float)nextX, transform.localPosition.y, transform.localPosition.z);
					nextX += childWidth + this.padding;
					this._height = UnityEngine.Mathf.Max(this._height, childHeight);
					this._width = UnityEngine.Mathf.Max(this._width, nextX);
				}
				else
				{
					// Vertical layout grows downward, so y is the negated offset. Heights 30 and
					// 20 with padding 5 give y 0 and -35 and a height of 55.
					transform.localPosition = new UnityEngine.Vector3(transform.localPosition.x, (float)(-(float)nextY), transform.localPosition.z);
					nextY += childHeight + this.padding;
					this._height = UnityEngine.Mathf.Max(this._height, nextY);
					this._width = UnityEngine.Mathf.Max(this._width, childWidth);
				}
			}
		}
		// After each layout, an enclosing draggable panel, if any, has its scrollbars updated to
		// the new content.
		UIDraggablePanel uidraggablePanel = NGUITools.FindInParents<UIDraggablePanel>(base.gameObject);
		if (uidraggablePanel != null)
		{
			uidraggablePanel.UpdateScrollbars(true);
		}
	}

	/// <summary>
	/// string.Compare here uses current-culture rules, not an ordinal comparison.
	/// </summary>
	public static int SortByName(UnityEngine.MonoBehaviour a, UnityEngine.MonoBehaviour b)
	{
		return string.Compare(a.name, b.name);
	}

	/// <summary>
	/// Chooses the axis along which Reposition advances.
	/// </summary>
	public UIDynamicGrid.Arrangement arrangement;

	public bool hideInactive = true;

	/// <summary>
	/// Edit-mode trigger only; LateUpdate ignores it while playing.
	/// </summary>
	public bool repositionNow;

	public int padding;

	/// <summary>
	/// Typed as MonoBehaviour so the three kinds of child share one list.
	/// </summary>
	private List<UnityEngine.MonoBehaviour> widgets = new List<UnityEngine.MonoBehaviour>();

	/// <summary>
	/// Extent from the last Reposition, exposed through height and width so a parent grid can size
	/// this one.
	/// </summary>
	private int _height;

	private int _width;

	public enum Arrangement
	{
		Horizontal,
		Vertical
	}
}
/// <summary>
/// Plain size holder: the grid uses these two values as the child's footprint.
/// </summary>
public class UIDynamicWidget : UnityEngine.MonoBehaviour
{
	public int width;

	public int height;
}
public static class UIFlowData
{
	/// <summary>
	/// Runs once, on first use of the type. Each key maps to an ordered list of screen names, and
	/// the progress key maps to an empty list.
	/// </summary>
	static UIFlowData()
	{
		Dictionary<string, IList<string>> dictionary = new Dictionary<string, IList<string>>();
		dictionary.Add("plagueinc://screen/scenarios", new List<string>
		{
			"Main_Sub_Main",
			"Main_Sub_NewGame",
			"Menu_Sub_Official"
		});
		dictionary.Add("plagueinc://screen/progress", new List<string>());
		dictionary.Add("plagueinc://screen/diseaseSelection", new List<string>
		{
			"Main_Sub_Main",
			"Main_Sub_NewGame",
			"GameSetupScreen"
		});
		dictionary.Add("plagueinc://screen/specialDiseaseSelection", new List<string>
		{
			"Main_Sub_Main",
			"Main_Sub_NewGame",
			"GameSetupScreen"
		});
		dictionary.Add("plagueinc://screen/speedruns", new List<string>
		{
			"Main_Sub_Main",
			"Main_Sub_NewGame",
			"Menu_Sub_Speedrun"
		});
		UIFlowData.aurochUIHistoryMap = dictionary;
	}

	/// <summary>
	/// The field is readonly, but the dictionary and lists it holds can still be changed through
	/// it.
	/// </summary>
	public static readonly IDictionary<string, IList<string>> aurochUIHistoryMap;
}
/// <summary>
/// Writes the Steam ID as its single 64-bit field and reads it back under the same name.
/// </summary>
public sealed class CSteamIDSerializationSurrogate : System.Runtime.Serialization.ISerializationSurrogate
{
	public void GetObjectData(object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		Steamworks.CSteamID steamID = (Steamworks.CSteamID)obj;
		info.AddValue("m_SteamID", steamID.m_SteamID);
	}

	/// <summary>
	/// A formatter that uses a surrogate takes the returned object as the result, so the filled
	/// value is returned.
	/// </summary>
	public object SetObjectData(object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context, System.Runtime.Serialization.ISurrogateSelector selector)
	{
		Steamworks.CSteamID steamID = (Steamworks.CSteamID)obj;
		steamID.m_SteamID = (ulong)info.GetValue("m_SteamID", steamID.m_SteamID.GetType());
		return steamID;
	}
}
public sealed class ColorSerializationSurrogate : System.Runtime.Serialization.ISerializationSurrogate
{
	public void GetObjectData(object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		// Components are stored and read by name, so the write order need not match the read
		// order.
		UnityEngine.Color color = (UnityEngine.Color)obj;
		info.AddValue("b", color.b);
		info.AddValue("a", color.a);
		info.AddValue("r", color.r);
		info.AddValue("g", color.g);
	}

	public object SetObjectData(object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context, System.Runtime.Serialization.ISurrogateSelector selector)
	{
		// Color is a struct, so the cast unboxes a copy; the updated copy must be returned for the
		// read values to take effect.
		UnityEngine.Color color = (UnityEngine.Color)obj;
		color.b = (float)info.GetValue("b", color.b.GetType());
		color.a = (float)info.GetValue("a", color.a.GetType());
		color.r = (float)info.GetValue("r", color.r.GetType());
		color.g = (float)info.GetValue("g", color.g.GetType());
		return color;
	}
}
public static class ComponentSearch
{
	/// <summary>
	/// Finds the first transform named goName under go, including go itself. It then returns the
	/// first component of type T on that transform or its descendants, inactive ones included.
	/// Either failure is logged and yields null.
	/// </summary>
	public static T GetFirstComp<T>(UnityEngine.GameObject go, string goName) where T : UnityEngine.Component
	{
		UnityEngine.Transform transform = ComponentSearch.RecursiveFind(go.transform, goName);
		if (!transform)
		{
			UnityEngine.Debug.LogError("*** couldn't find: transform " + goName + " from " + go);
			return (T)((object)null);
		}
		UnityEngine.Component[] componentsInChildren = transform.GetComponentsInChildren(typeof(T), true);
		if (componentsInChildren.Length == 0)
		{
			UnityEngine.Debug.LogError("*** couldn't find: " + typeof(T).ToString() + " on " + goName + " from " + go);
			return (T)((object)null);
		}
		return componentsInChildren[0] as T;
	}

	/// <summary>
	/// Depth-first, pre-order search: a node is tested before its children, and children in index
	/// order, so the first match in that order wins; null when nothing matches.
	/// </summary>
	public static UnityEngine.Transform RecursiveFind(UnityEngine.Transform start, string name)
	{
		UnityEngine.Transform transform = null;
		if (start.name == name)
		{
			transform = start;
		}
		else if (start.childCount > 0)
		{
			for (int i = 0; i < start.childCount; i++)
			{
				transform = ComponentSearch.RecursiveFind(start.GetChild(i), name);
				if (transform != null)
				{
					break;
				}
			}
		}
		return transform;
	}
}
/// <summary>
/// Each value in the stream is preceded by a one-byte type code equal to its DataType value.
/// </summary>
public class DataSerializer
{
	/// <summary>
	/// Writer constructor: only Put and GetBytes work on this instance, because inputBuffer stays
	/// null.
	/// </summary>
	public DataSerializer()
	{
		this.outputBuffer = new List<byte>();
	}

	/// <summary>
	/// Reader constructor: Get calls consume the array from its start.
	/// </summary>
	public DataSerializer(byte[] input)
	{
		this.inputBuffer = input;
		this.offset = 0;
	}

	public void Put(byte b)
	{
		// Layout is the BYTE code 4 followed by the value, two bytes in all.
		this.outputBuffer.Add(4);
		this.outputBuffer.Add(b);
	}

	public void Get(out byte b)
	{
		// A wrong type code is only logged; the byte is still consumed and reading carries on from
		// the next position.
		if (this.inputBuffer[this.offset++] != 4)
		{
			UnityEngine.Debug.LogError(string.Concat(new object[]
			{
				"Expected BYTE at ",
				this.offset - 1,
				" got '",
				this.inputBuffer[this.offset - 1],
				"'"
			}));
		}
		b = this.inputBuffer[this.offset++];
	}

	/// <summary>
	/// Layout is ARRAY code 5, element code 4, the length as a tagged int of 5 bytes, then the raw
	/// bytes, so three bytes take 10 bytes in total.
	/// </summary>
	public void Put(byte[] bArray)
	{
		this.outputBuffer.Add(5);
		this.outputBuffer.Add(4);
		this.Put(bArray.Length);
		this.outputBuffer.AddRange(bArray);
	}

	public void Get(out byte[] bArray)
	{
		if (this.inputBuffer[this.offset++] != 5)
		{
			UnityEngine.Debug.LogError(string.Concat(new object[]
			{
				"Expected ARRAY at ",
				this.offset - 1,
				" got '",
				this.inputBuffer[this.offset - 1],
				"'"
			}));
		}
		if (this.inputBuffer[this.offset++] != 4)
		{
			UnityEngine.Debug.LogError(string.Concat(new object[]
			{
				"Expected INT at ",
				this.offset - 1,
				" got '",
				this.inputBuffer[this.offset - 1],
				"'"
			}));
		}
		// Each element is one raw byte, so the length may not exceed the bytes left after it.
		int length = this.GetArrayLength(1);
		bArray = new byte[length];
		for (int i = 0; i < length; i++)
		{
			bArray[i] = this.inputBuffer[this.offset++];
		}
	}

	/// <summary>
	/// Always writes little-endian, reversing the bytes on big-endian hosts, so the output is the
	/// same on every platform.
	/// </summary>
	public void Put(int i)
	{
		this.outputBuffer.Add(1);
		byte[] bytes = BitConverter.GetBytes(i);
		if (!BitConverter.IsLittleEndian)
		{
			Array.Reverse(bytes);
		}
		this.outputBuffer.AddRange(bytes);
	}

	public void Get(out int i)
	{
		if (this.inputBuffer[this.offset++] != 1)
		{
			UnityEngine.Debug.LogError(string.Concat(new object[]
			{
				"Expected INT at ",
				this.offset - 1,
				" got '",
				this.inputBuffer[this.offset - 1],
				"'"
			}));
		}
		int size = 4;
		byte[] bytes = new byte[size];
		// Buffer.BlockCopy throws if fewer than four bytes remain.
		Buffer.BlockCopy(this.inputBuffer, this.offset, bytes, 0, size);
		this.offset += size;
		if (!BitConverter.IsLittleEndian)
		{
			Array.Reverse(bytes);
		}
		i = BitConverter.ToInt32(bytes, 0);
	}

	public int GetInt()
	{
		int result;
		this.Get(out result);
		return result;
	}

	/// <summary>
	/// Reads the tagged length and rejects a negative value or one whose elements, at
	/// minElementSize bytes each, could not fit in the remaining bytes. This keeps a corrupt length
	/// from causing a huge allocation. With 20 bytes left and 5-byte int elements, any length above
	/// 4 throws FormatException.
	/// </summary>
	private int GetArrayLength(int minElementSize)
	{
		int length;
		this.Get(out length);
		if (length < 0 || length > (this.inputBuffer.Length - this.offset) / minElementSize)
		{
			throw new FormatException("Invalid array length " + length + " at " + this.offset);
		}
		return length;
	}

	public void Put(float f)
	{
		this.outputBuffer.Add(2);
		byte[] bytes = BitConverter.GetBytes(f);
		if (!BitConverter.IsLittleEndian)
		{
			Array.Reverse(bytes);
		}
		this.outputBuffer.AddRange(bytes);
	}

	public void Get(out float f)
	{
		if (this.inputBuffer[this.offset++] != 2)
		{
			UnityEngine.Debug.LogError(string.Concat(new object[]
			{
				"Expected FLOAT at ",
				this.offset - 1,
				" got '",
				this.inputBuffer[this.offset - 1],
				"'"
			}));
		}
		int size = 4;
		byte[] bytes = new byte[size];
		Buffer.BlockCopy(this.inputBuffer, this.offset, bytes, 0, size);
		this.offset += size;
		if (!BitConverter.IsLittleEndian)
		{
			Array.Reverse(bytes);
		}
		f = BitConverter.ToSingle(bytes, 0);
	}

	public float GetFloat()
	{
		float result;
		this.Get(out result);
		return result;
	}

	/// <summary>
	/// Each int keeps its own INT tag, so an element takes 5 bytes.
	/// </summary>
	public void Put(int[] iArray)
	{
		this.outputBuffer.Add(5);
		this.outputBuffer.Add(1);
		this.Put(iArray.Length);
		for (int i = 0; i < iArray.Length; i++)
		{
			this.Put(iArray[i]);
		}
	}

	public void Get(out int[] iArray)
	{
		if (this.inputBuffer[this.offset++] != 5)
		{
			UnityEngine.Debug.LogError(string.Concat(new object[]
			{
				"Expected ARRAY at ",
				this.offset - 1,
				" got '",
				this.inputBuffer[this.offset - 1],
				"'"
			}));
		}
		if (this.inputBuffer[this.offset++] != 1)
		{
			UnityEngine.Debug.LogError(string.Concat(new object[]
			{
				"Expected INT at ",
				this.offset - 1,
				" got '",
				this.inputBuffer[this.offset - 1],
				"'"
			}));
		}
		// 5 is the size of one tagged int or float element.
		int length = this.GetArrayLength(5);
		iArray = new int[length];
		for (int i = 0; i < length; i++)
		{
			iArray[i] = this.GetInt();
		}
	}

	public void Put(float[] fArray)
	{
		this.outputBuffer.Add(5);
		this.outputBuffer.Add(2);
		this.Put(fArray.Length);
		for (int i = 0; i < fArray.Length; i++)
		{
			this.Put(fArray[i]);
		}
	}

	public void Get(out float[] fArray)
	{
		if (this.inputBuffer[this.offset++] != 5)
		{
			UnityEngine.Debug.LogError(string.Concat(new object[]
			{
				"Expected ARRAY at ",
				this.offset - 1,
				" got '",
				this.inputBuffer[this.offset - 1],
				"'"
			}));
		}
		if (this.inputBuffer[this.offset++] != 2)
		{
			UnityEngine.Debug.LogError(string.Concat(new object[]
			{
				"Expected INT at ",
				this.offset - 1,
				" got '",
				this.inputBuffer[this.offset - 1],
				"'"
			}));
		}
		int length = this.GetArrayLength(5);
		fArray = new float[length];
		for (int i = 0; i < length; i++)
		{
			fArray[i] = this.GetFloat();
		}
	}

	/// <summary>
	/// A string is STRING code 3 followed by its UTF-8 bytes in byte-array form, so an empty string
	/// takes 1 + 2 + 5 = 8 bytes.
	/// </summary>
	public void Put(string str)
	{
		this.outputBuffer.Add(3);
		this.Put(System.Text.Encoding.UTF8.GetBytes(str));
	}

	public void Get(out string str)
	{
		if (this.inputBuffer[this.offset++] != 3)
		{
			UnityEngine.Debug.LogError(string.Concat(new object[]
			{
				"Expected STRING at ",
				this.offset - 1,
				" got '",
				this.inputBuffer[this.offset - 1],
				"'"
			}));
		}
		byte[] bytes;
		this.Get(out bytes);
		str = System.Text.Encoding.UTF8.GetString(bytes);
	}

	public void Put(string[] sArray)
	{
		this.outputBuffer.Add(5);
		this.outputBuffer.Add(3);
		this.Put(sArray.Length);
		for (int i = 0; i < sArray.Length; i++)
		{
			this.Put(sArray[i]);
		}
	}

	public void Get(out string[] sArray)
	{
		if (this.inputBuffer[this.offset++] != 5)
		{
			UnityEngine.Debug.LogError(string.Concat(new object[]
			{
				"Expected ARRAY at ",
				this.offset - 1,
				" got '",
				this.inputBuffer[this.offset - 1],
				"'"
			}));
		}
		if (this.inputBuffer[this.offset++] != 3)
		{
			UnityEngine.Debug.LogError(string.Concat(new object[]
			{
				"Expected INT at ",
				this.offset - 1,
				" got '",
				this.inputBuffer[this.offset - 1],
				"'"
			}));
		}
		// 8 is the size of the smallest encoded string, the empty one.
		int length = this.GetArrayLength(8);
		sArray = new string[length];
		for (int i = 0; i < length; i++)
		{
			this.Get(out sArray[i]);
		}
	}

	/// <summary>
	/// Returns a new array of everything written so far; later Put calls do not change it.
	/// </summary>
	public byte[] GetBytes()
	{
		return this.outputBuffer.ToArray();
	}

	private List<byte> outputBuffer;

	private byte[] inputBuffer;

	/// <summary>
	/// Read position in inputBuffer, advanced by every Get.
	/// </summary>
	private int offset;

	public enum DataType
	{
		None,
		INT,
		FLOAT,
		STRING,
		BYTE,
		ARRAY
	}
}
public static class NGUIExtensions
{
	/// <summary>
	/// Repositions the table now and again on the next frame, invoking the callback after each
	/// pass, so the callback runs twice.
	/// </summary>
	public static void ForceRefresh(this UITable table, System.Action callback = null)
	{
		NGUIExtensions.ExtensionCoroutine.Start(NGUIExtensions.RefreshCo(table, null, callback));
	}

	public static void ForceRefresh(this UIGrid grid, System.Action callback = null)
	{
		NGUIExtensions.ExtensionCoroutine.Start(NGUIExtensions.RefreshCo(null, grid, callback));
	}

	private static System.Collections.IEnumerator RefreshCo(UITable table = null, UIGrid grid = null, System.Action callback = null)
	{
		// The first pass runs inside the ForceRefresh call, because StartCoroutine runs a routine
		// until its first yield; the second pass runs one frame later.
		int ticks = 2;
		for (int i = 0; i < ticks; i++)
		{
			if (table != null)
			{
				table.Reposition();
			}
			if (grid != null)
			{
				grid.Reposition();
			}
			if (callback != null)
			{
				callback();
			}
			yield return null;
		}
		yield break;
	}

	public class ExtensionCoroutine : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// Lazily creates a hidden GameObject with one controller and runs every routine on it, so
		/// routines keep running when the calling object is disabled or destroyed. Both are
		/// recreated if destroyed, since Unity's null comparison treats destroyed objects as null.
		/// </summary>
		public static void Start(System.Collections.IEnumerator routine)
		{
			if (NGUIExtensions.ExtensionCoroutine.coroutineGameObject == null)
			{
				NGUIExtensions.ExtensionCoroutine.coroutineGameObject = new UnityEngine.GameObject("Extension Coroutine");
				NGUIExtensions.ExtensionCoroutine.coroutineGameObject.hideFlags = UnityEngine.HideFlags.HideInHierarchy;
			}
			if (NGUIExtensions.ExtensionCoroutine.coroutineController == null)
			{
				NGUIExtensions.ExtensionCoroutine.coroutineController = NGUIExtensions.ExtensionCoroutine.coroutineGameObject.AddComponent<NGUIExtensions.ExtensionCoroutine>();
			}
			NGUIExtensions.ExtensionCoroutine.coroutineController.StartCoroutine(routine);
		}

		private static UnityEngine.GameObject coroutineGameObject;

		private static NGUIExtensions.ExtensionCoroutine coroutineController;

		private bool isEnabled;
	}
}
/// <summary>
/// Has no members; applying it only tags the target.
/// </summary>
public class PlagueRPC : Attribute
{
}
public class Singleton<T> : UnityEngine.MonoBehaviour where T : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// On first access, or after the cached object was destroyed, finds an active T in the scene
	/// with FindObjectOfType and caches it. If none exists it logs an error and returns null, and
	/// the search is repeated on the next access.
	/// </summary>
	public static T Instance
	{
		get
		{
			if (Singleton<T>.instance == null)
			{
				Singleton<T>.instance = (T)((object)UnityEngine.Object.FindObjectOfType(typeof(T)));
				if (Singleton<T>.instance == null)
				{
					UnityEngine.Debug.LogError(string.Concat(new object[]
					{
						"An instance of ",
						typeof(T),
						" is needed in the scene, but there is none."
					}));
				}
			}
			return Singleton<T>.instance;
		}
	}

	/// <summary>
	/// Static per closed generic type, so each T has its own cache; protected so a subclass can
	/// assign it directly.
	/// </summary>
	protected static T instance;
}
public class TaskHandler : UnityEngine.MonoBehaviour
{
	public static TaskHandler Instance
	{
		get
		{
			return TaskHandler.instance;
		}
	}

	/// <summary>
	/// Each Awake overwrites Instance, so the handler awakened most recently is the one returned.
	/// AddTask and CancelTask need Awake to have run, because tasks is created here.
	/// </summary>
	private void Awake()
	{
		TaskHandler.instance = this;
		this.tasks = new Dictionary<string, System.Collections.IEnumerator>();
	}

	/// <summary>
	/// Disabling stops every pending task and forgets it, so tasks do not resume when the handler
	/// is enabled again.
	/// </summary>
	private void OnDisable()
	{
		base.StopAllCoroutines();
		if (this.tasks != null)
		{
			this.tasks.Clear();
		}
	}

	/// <summary>
	/// Tasks are keyed by name: adding a name already in use cancels the earlier task first, so at
	/// most one task per name runs. Storing the entry after StartCoroutine works because the
	/// routine yields on its wait before it can reach its own removal.
	/// </summary>
	public void AddTask(System.Action invokeAction, string actionName, float withDelay = 0f, bool repeating = false)
	{
		if (this.tasks.ContainsKey(actionName))
		{
			this.CancelTask(actionName);
		}
		System.Collections.IEnumerator enumerator = this.InvokeWithDelay(actionName, invokeAction, withDelay, repeating);
		base.StartCoroutine(enumerator);
		this.tasks[actionName] = enumerator;
	}

	public void CancelTask(string actionName)
	{
		if (this.tasks.ContainsKey(actionName))
		{
			System.Collections.IEnumerator value = this.tasks[actionName];
			base.StopCoroutine(value);
			this.tasks.Remove(actionName);
		}
	}

	/// <summary>
	/// Waits, invokes, and with repeating set loops until cancelled; a one-shot task removes its
	/// own entry after running. A 2-second repeating task fires at about 2, 4 and 6 seconds.
	/// </summary>
	private System.Collections.IEnumerator InvokeWithDelay(string actionName, System.Action invokeAction, float withDelay, bool repeating = false)
	{
		do
		{
			yield return new UnityEngine.WaitForSeconds(withDelay);
			invokeAction();
		}
		while (repeating);
		if (this.tasks.ContainsKey(actionName))
		{
			this.tasks.Remove(actionName);
		}
		yield break;
	}

	private static TaskHandler instance;

	private Dictionary<string, System.Collections.IEnumerator> tasks;
}
public sealed class Vector3SerializationSurrogate : System.Runtime.Serialization.ISerializationSurrogate
{
	public void GetObjectData(object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		UnityEngine.Vector3 vector = (UnityEngine.Vector3)obj;
		info.AddValue("x", vector.x);
		info.AddValue("y", vector.y);
		info.AddValue("z", vector.z);
	}

	public object SetObjectData(object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context, System.Runtime.Serialization.ISurrogateSelector selector)
	{
		// Vector3 is a struct, so the filled copy is returned instead of changing obj.
		UnityEngine.Vector3 vector = (UnityEngine.Vector3)obj;
		vector.x = (float)info.GetValue("x", vector.x.GetType());
		vector.y = (float)info.GetValue("y", vector.y.GetType());
		vector.z = (float)info.GetValue("z", vector.z.GetType());
		return vector;
	}
}
public static class ZipUtils
{
	/// <summary>
	/// Writes each dictionary entry as a zip entry named by its key and stamped with the current
	/// local time. compressionLevel is passed to SharpZipLib, which takes 0 to 9.
	/// </summary>
	public static byte[] ZipFiles(Dictionary<string, byte[]> data, int compressionLevel = 6)
	{
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		using (ICSharpCode.SharpZipLib.Zip.ZipOutputStream zipOutputStream = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(memoryStream))
		{
			// Sets SharpZipLib's process-wide default code page to UTF-8, so entry names are
			// encoded as UTF-8; this also affects every later zip operation.
			ICSharpCode.SharpZipLib.Zip.ZipConstants.DefaultCodePage = System.Text.Encoding.UTF8.CodePage;
			// Disposing the zip stream finishes the archive without closing the MemoryStream.
			// ToArray is called after the using block so those final records are included.
			zipOutputStream.IsStreamOwner = false;
			zipOutputStream.SetLevel(compressionLevel);
			foreach (KeyValuePair<string, byte[]> item in data)
			{
				ICSharpCode.SharpZipLib.Zip.ZipEntry entry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(item.Key)
				{
					DateTime = System.DateTime.Now
				};
				zipOutputStream.PutNextEntry(entry);
				zipOutputStream.Write(item.Value, 0, item.Value.Length);
				zipOutputStream.CloseEntry();
			}
		}
		return memoryStream.ToArray();
	}

	/// <summary>
	/// Reads every entry fully into memory, keyed by its name; a duplicate name makes
	/// Dictionary.Add throw.
	/// </summary>
	public static Dictionary<string, byte[]> UnzipFiles(byte[] zippedData)
	{
		Dictionary<string, byte[]> dictionary = new Dictionary<string, byte[]>();
		using (ICSharpCode.SharpZipLib.Zip.ZipInputStream zipInputStream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(new System.IO.MemoryStream(zippedData)))
		{
			ICSharpCode.SharpZipLib.Zip.ZipConstants.DefaultCodePage = System.Text.Encoding.UTF8.CodePage;
			for (ICSharpCode.SharpZipLib.Zip.ZipEntry nextEntry = zipInputStream.GetNextEntry(); nextEntry != null; nextEntry = zipInputStream.GetNextEntry())
			{
				dictionary.Add(nextEntry.Name, ZipUtils.DecompressZipEntry(zipInputStream));
			}
		}
		return dictionary;
	}

	public static byte[] TarFiles(Dictionary<string, byte[]> data)
	{
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		using (ICSharpCode.SharpZipLib.Tar.TarOutputStream tarOutputStream = new ICSharpCode.SharpZipLib.Tar.TarOutputStream(memoryStream))
		{
			tarOutputStream.IsStreamOwner = false;
			foreach (KeyValuePair<string, byte[]> item in data)
			{
				ICSharpCode.SharpZipLib.Tar.TarEntry entry = ICSharpCode.SharpZipLib.Tar.TarEntry.CreateTarEntry(item.Key);
				entry.Size = (long)item.Value.Length;
				entry.ModTime = System.DateTime.Now;
				tarOutputStream.PutNextEntry(entry);
				tarOutputStream.Write(item.Value, 0, item.Value.Length);
				tarOutputStream.CloseEntry();
			}
		}
		return memoryStream.ToArray();
	}

	public static Dictionary<string, byte[]> UntarFiles(byte[] tarredData)
	{
		Dictionary<string, byte[]> dictionary = new Dictionary<string, byte[]>();
		using (ICSharpCode.SharpZipLib.Tar.TarInputStream tarInputStream = new ICSharpCode.SharpZipLib.Tar.TarInputStream(new System.IO.MemoryStream(tarredData)))
		{
			for (ICSharpCode.SharpZipLib.Tar.TarEntry nextEntry = tarInputStream.GetNextEntry(); nextEntry != null; nextEntry = tarInputStream.GetNextEntry())
			{
				// The entry's declared size sets the buffer length.
				byte[] entryBytes = new byte[nextEntry.Size];
				tarInputStream.Read(entryBytes, 0, entryBytes.Length);
				dictionary.Add(nextEntry.Name, entryBytes);
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Splits data into pieces of at most maxChunkSize named Data1.zip, Data2.zip and so on, or a
	/// single Data.zip if it fits. With 12 bytes and a maximum of 5, chunkCount is 3: Data1 and
	/// Data2 get 5 bytes each and Data3 gets the last 2. When the length is an exact multiple, say
	/// 10, the last chunk, Data3, is empty.
	/// </summary>
	public static Dictionary<string, byte[]> BreakIntoChunks(byte[] data, int maxChunkSize)
	{
		Dictionary<string, byte[]> dictionary = new Dictionary<string, byte[]>();
		if (data.Length <= maxChunkSize)
		{
			dictionary.Add("Data.zip", data);
		}
		else
		{
			int copied = 0;
			byte[] chunk;
			int chunkCount = data.Length / maxChunkSize + 1;
			for (int i = 1; i < chunkCount; i++)
			{
				chunk = new byte[maxChunkSize];
				System.Array.Copy(data, copied, chunk, 0, System.Math.Min(maxChunkSize, data.Length - copied));
				dictionary.Add("Data" + i + ".zip", chunk);
				copied += maxChunkSize;
			}
			chunk = new byte[data.Length - copied];
			System.Array.Copy(data, copied, chunk, 0, chunk.Length);
			dictionary.Add("Data" + chunkCount + ".zip", chunk);
		}
		return dictionary;
	}

	/// <summary>
	/// Inverse of BreakIntoChunks: zipSize and maxChunkSize must be the values used there, since
	/// they decide which names are looked up. A missing name throws KeyNotFoundException.
	/// </summary>
	public static byte[] RecombineChunks(Dictionary<string, byte[]> data, int zipSize, int maxChunkSize)
	{
		if (zipSize <= maxChunkSize)
		{
			return data["Data.zip"];
		}
		int copied = 0;
		byte[] combined = new byte[zipSize];
		int chunkCount = zipSize / maxChunkSize + 1;
		for (int i = 1; i <= chunkCount; i++)
		{
			byte[] chunk = data["Data" + i + ".zip"];
			System.Array.Copy(chunk, 0, combined, copied, chunk.Length);
			copied += chunk.Length;
		}
		return combined;
	}

	/// <summary>
	/// Copies the current entry in 4096-byte reads until Read returns 0, which marks the end of
	/// that entry, not of the whole archive.
	/// </summary>
	private static byte[] DecompressZipEntry(ICSharpCode.SharpZipLib.Zip.ZipInputStream zipStream)
	{
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		byte[] buffer = new byte[4096];
		int count;
		do
		{
			count = zipStream.Read(buffer, 0, buffer.Length);
			memoryStream.Write(buffer, 0, count);
		}
		while (count > 0);
		return memoryStream.ToArray();
	}
}
