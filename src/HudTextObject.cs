/*
 * HUD readout with a sprite, a number and a translated caption for the infected and for deaths.
 * Captions go through UILabelAutotranslate.SetInitialText, while the other setters assign the
 * widgets directly.
 */
using UnityEngine;

public class HudTextObject : MonoBehaviour 
{
	[Header("Infected")]
	public UISprite infectedSprite;
	public UILabel infectedNum;
	public UILabelAutotranslate infectedText;
	
	[Header("Deaths")]
	public UISprite deadSprite;
	public UILabel deadNum;
	public UILabelAutotranslate deadText;
	
	public void SetInfectedSprite(string s)
	{
		infectedSprite.spriteName = s;
	}
	
	public void SetDeadSprite(string s)
	{
		deadSprite.spriteName = s;
	}

	public void SetInfectedText(string s)
	{
		infectedText.SetInitialText(s, true);
	}

	public void SetDeadText(string s)
	{
		deadText.SetInitialText(s, true);
	}
	
	public void SetInfectedNumber(string s)
	{
		infectedNum.text = s;
	}
	
	public void SetDeadNumber(string s)
	{
		deadNum.text = s;
	}
}
