extern alias GameAssembly;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Scenario Creator's game manager: the month names the overview's dates show (Months[1] is
/// January, as DateTime.Month counts) and the disease types' names, the game's own.
/// </summary>
public class CGameManager : MonoBehaviour
{
	public static CGameManager instance;

	public Dictionary<int, string> Months = new Dictionary<int, string>();

	private void Awake()
	{
		instance = this;
		List<string> months = GameAssembly::CGameManager.Months;
		for (int i = 0; i < months.Count; i++)
		{
			Months[i + 1] = CLocalisationManager.GetText(months[i]);
		}
	}

	public static string GetDiseaseName(Disease.EDiseaseType diseaseType)
	{
		return GameAssembly::CGameManager.GetDiseaseName(diseaseType);
	}
}
