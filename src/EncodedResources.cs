/*
 * Looks up text assets by path in an inspector-assigned resource list. The static Load reaches
 * that list through the instance stored in Awake, so Awake must run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EncodedResources : MonoBehaviour
{
	private void Awake()
	{
		EncodedResources.instance = this;
	}

	/// <summary>
	/// Only a null or TextAsset type is served; any other type logs an error and returns null.
	/// </summary>
	public static TextAsset Load(string name, Type type = null)
	{
		if (type == typeof(TextAsset) || type == null)
		{
			return EncodedResources.instance.LoadTextAsset(name);
		}
		Debug.LogError("Trying to load something that isn't text from encoded resources: " + type + " name: " + name);
		return null;
	}

	/// <summary>
	/// Returns the first entry whose path equals name or name plus .txt, or null if none match.
	/// </summary>
	private TextAsset LoadTextAsset(string name)
	{
		for (int i = 0; i < this.resources.Length; i++)
		{
			if (this.resources[i].path == name || this.resources[i].path == name + ".txt")
			{
				return this.resources[i].asset;
			}
		}
		return null;
	}

	/// <summary>
	/// For folder "a" with paths a/b/x.txt and a/y.txt, the result is {b}: files directly inside
	/// are skipped and repeats merge in the set.
	/// </summary>
	public string[] GetDirectories(string folder)
	{
		if (!folder.EndsWith("/"))
		{
			folder += "/";
		}
		HashSet<string> hashSet = new HashSet<string>();
		for (int i = 0; i < this.resources.Length; i++)
		{
			if (this.resources[i].path.StartsWith(folder))
			{
				string text = this.resources[i].path.Substring(folder.Length);
				int num = text.IndexOf("/");
				if (num < 0)
				{
					continue;
				}
				text = text.Substring(0, num);
				hashSet.Add(text);
			}
		}
		return new List<string>(hashSet).ToArray();
	}

	public EncodedResources.Resource[] resources;

	public static EncodedResources instance;

	[Serializable]
	public class Resource
	{
		public string name;

		public TextAsset asset;

		public string path;
	}
}
