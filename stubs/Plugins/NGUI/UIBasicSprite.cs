// Part of the UI widget library stand-in: UIBasicSprite, UISprite (a sprite of an atlas) and UITexture (a whole texture).
using UnityEngine;

public partial class UIBasicSprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
		Advanced
	}

	public enum AdvancedType
	{
		Invisible,
		Sliced,
		Tiled
	}

	[SerializeField] float mFillAmount = 1f;

	public Type type = Type.Simple;
	public AdvancedType centerType = AdvancedType.Sliced;
	public AdvancedType leftType = AdvancedType.Sliced;
	public AdvancedType rightType = AdvancedType.Sliced;
	public AdvancedType bottomType = AdvancedType.Sliced;
	public AdvancedType topType = AdvancedType.Sliced;

	/// <summary>The filled part, 0 to 1.</summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public partial class UISprite : UIBasicSprite
{
	[SerializeField, HideInInspector] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	/// <summary>The atlas's data of the current sprite, or null.</summary>
	public UISpriteData GetAtlasSprite()
	{
		return mAtlas == null || string.IsNullOrEmpty(mSpriteName) ? null : mAtlas.GetSprite(mSpriteName);
	}

	/// <summary>Takes the size of the sprite in the atlas, when the atlas knows it.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sd = GetAtlasSprite();
		if (sd != null && (type == Type.Simple || type == Type.Filled))
			SetDimensions(sd.width, sd.height);
	}
}

public partial class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMaterial;

	public bool forceDynamicMaterial;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

	public Material material { get { return mMaterial; } set { mMaterial = value; } }
}
