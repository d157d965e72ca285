using UnityEngine;

/// <summary>
/// The authority icon of the cure mode's difficulty screen: it shows the look of the difficulty
/// the player selected (one icon per difficulty, easiest first).
/// </summary>
public class AuthorityIconController : MonoBehaviour
{
	public GameObject[] difficultyIcons = new GameObject[0];

	private int selectedDifficulty = -1;

	/// <summary>Shows the icon of the difficulty and hides the others.</summary>
	public void UpdateSelectedDifficulty(int difficulty)
	{
		selectedDifficulty = difficulty;
		for (int i = 0; i < difficultyIcons.Length; i++)
		{
			if (difficultyIcons[i] != null)
			{
				difficultyIcons[i].SetActive(i == selectedDifficulty);
			}
		}
	}
}
