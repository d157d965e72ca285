using UnityEngine;

/// <summary>
/// The HUD's alert-level gauge: State is the local disease's alert level, out of Max. One light
/// per level is shown, the first State of them lit.
/// </summary>
public class DefconObject : MonoBehaviour
{
	/// <summary>The highest alert level the gauge shows.</summary>
	public int Max = 5;

	/// <summary>One sprite per level, lowest first; the first State are shown lit.</summary>
	public UISprite[] levelSprites = new UISprite[0];

	public string litSprite = "Defcon_On";

	public string unlitSprite = "Defcon_Off";

	/// <summary>Optional label showing the level as a number.</summary>
	public UILabel levelLabel;

	private int shownState = -1;

	/// <summary>
	/// The local player's disease's alert level, kept within 0 and Max; 0 while no game runs.
	/// </summary>
	public int State
	{
		get
		{
			IPlayerInfo player = CGameManager.localPlayerInfo;
			if (player == null || player.disease == null)
			{
				return 0;
			}
			return Mathf.Clamp(player.disease.alertLevel, 0, Max);
		}
	}

	private void OnEnable()
	{
		shownState = -1;
		Refresh();
	}

	private void Update()
	{
		Refresh();
	}

	/// <summary>
	/// Redraws the lights and the label when the level has changed since the last draw.
	/// </summary>
	public void Refresh()
	{
		int state = State;
		if (state == shownState)
		{
			return;
		}
		shownState = state;
		for (int i = 0; i < levelSprites.Length; i++)
		{
			if (levelSprites[i] != null)
			{
				levelSprites[i].spriteName = i < state ? litSprite : unlitSprite;
			}
		}
		if (levelLabel != null)
		{
			levelLabel.text = state.ToString();
		}
	}
}
