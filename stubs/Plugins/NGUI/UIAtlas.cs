// Part of the UI widget library stand-in: UIAtlas (a texture with named sprite rectangles) and UISpriteData.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public partial class UISpriteData
{
	public string name = "Sprite";
	public int x;
	public int y;
	public int width;
	public int height;
}

public partial class UIAtlas : MonoBehaviour
{
	[SerializeField] Texture mTexture;

	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public Texture texture { get { return mTexture; } set { mTexture = value; } }

	/// <summary>The sprite of that name, or null.</summary>
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData sd in spriteList)
			if (sd != null && sd.name == name) return sd;
		return null;
	}
}
