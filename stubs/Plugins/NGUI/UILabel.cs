// Part of the UI widget library stand-in: UILabel, a widget that holds a text.
public partial class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight
	}

	[UnityEngine.SerializeField] string mText = "";

	public Overflow overflowMethod = Overflow.ShrinkContent;

	/// <summary>Lines the text may take; 0 is no limit.</summary>
	public int maxLineCount;

	/// <summary>Runs after the text has changed.</summary>
	public System.Action onChange;

	public string text
	{
		get { return mText; }
		set
		{
			string v = value ?? "";
			if (v == mText) return;
			mText = v;
			if (onChange != null) onChange();
		}
	}

	public void SetText(string value) { text = value; }
}
