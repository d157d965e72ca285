/*
 * Extends the infected and deaths readout with non-compliance and mortality-rate numbers, plus
 * change-rate labels for infected and dead. The change-rate labels have their text and colour set
 * separately.
 */
using UnityEngine;

public class HudTextObjectCure : HudTextObject 
{
	[Header("NonCompliance")]
	public UISprite nonComplianceSprite;
	public UILabel nonComplianceNum;
	
	[Header("MortalityRate")]
	public UISprite mortalityRateSprite;
	public UILabel mortalityRateNum;
    

	[Header("ChangeRate")]
	public UILabel infectedNumChange;
	public UILabel deadNumChange;

    
	public void SetNonComplianceNumber(string s)
	{
		nonComplianceNum.text = s;
	}
	
	public void SetMortalityRateNumber(string s)
	{
		mortalityRateNum.text = s;
	}


	public void SetInfectedChangeRate(string s)
	{
		infectedNumChange.text = s;
	}
	
	public void SetDeadChangeRate(string s)
	{
		deadNumChange.text = s;
	}

	public void SetInfectedChangeRateColor(Color color)
	{
		infectedNumChange.color = color;
	}

	public void SetDeadChangeRateColor(Color color)
	{
		deadNumChange.color = color;
	}

	/// <summary>
	/// Showing or hiding activates or deactivates the whole label object, so the text and colour
	/// set on it are kept for the next time it is shown.
	/// </summary>
	public void DisplayChangeOfRate_Infected(bool enable)
	{
		infectedNumChange.gameObject.SetActive(enable);
	}

	public void DisplayChangeOfRate_Dead(bool enable)
	{
		deadNumChange.gameObject.SetActive(enable);
	}
}
