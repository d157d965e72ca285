// Part of the engine stand-in: Resources.Load, reading files under EngineHost.ResourcesPath.
using System;
using System.IO;

namespace UnityEngine
{
	public static partial class Resources
	{
		private static readonly string[] TextExtensions = { "", ".txt", ".xml", ".json", ".bytes", ".csv" };
		private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg", ".tga" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string basePath = Path.Combine(EngineHost.ResourcesPath, path.Replace('\\', '/'));
			string name = Path.GetFileName(path);
			Type type = systemTypeInstance ?? typeof(Object);

			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string file = FindFile(basePath, TextExtensions);
				if (file != null) return new TextAsset(File.ReadAllBytes(file), name);
			}
			if (type.IsAssignableFrom(typeof(Texture2D)))
			{
				string file = FindFile(basePath, ImageExtensions);
				if (file != null)
				{
					Texture2D t = new Texture2D(2, 2);
					t.LoadImage(File.ReadAllBytes(file));
					t.name = name;
					return t;
				}
			}
			if (type == typeof(Object) || type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
			if (FindAny(basePath) == null) return null;
			// A matching file of any extension yields a new, inactive, empty GameObject named
			// after it, whereas Unity returns the prefab with its components and children.
			if (type == typeof(GameObject))
			{
				GameObject go = new GameObject(name);
				go.SetActive(false);
				return go;
			}
			// Component types give null here; Unity returns the component from the loaded prefab.
			if (typeof(Component).IsAssignableFrom(type)) return null;
			Object blank;
			try { blank = (Object)Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { return null; }
			blank.name = name;
			return blank;
		}

		private static string FindFile(string basePath, string[] extensions)
		{
			foreach (string ext in extensions)
			{
				string f = basePath + ext;
				if (File.Exists(f)) return f;
			}
			return null;
		}

		private static string FindAny(string basePath)
		{
			string dir = Path.GetDirectoryName(basePath);
			string name = Path.GetFileName(basePath);
			if (dir == null || !Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir))
				if (Path.GetFileName(f) == name || Path.GetFileNameWithoutExtension(f) == name) return f;
			return null;
		}

		public static void UnloadUnusedAssets() { }
	}
}
