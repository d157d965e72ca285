using UnityEngine;

/// <summary>One local scenario in the list of a BaseScenarioScreen: a click chooses it.</summary>
public class ScenarioListButton : MonoBehaviour
{
	public string filename;
	public BaseScenarioScreen owner;

	private void OnClick()
	{
		owner.SelectScenario(filename);
	}
}
