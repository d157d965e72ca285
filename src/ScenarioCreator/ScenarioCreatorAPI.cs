using UnityEngine;

/// <summary>
/// The Scenario Creator's data: the scenario being made (its settings, disease, world, government
/// actions and events) and its files. The screens read and write it through Instance.
/// </summary>
public partial class ScenarioCreatorAPI
{
	/// <summary>The version of the creator, written into each scenario it makes.</summary>
	public static int m_VersionNumber = 1;

	/// <summary>The version of the game the creator makes scenarios for.</summary>
	public static string m_mainGameVersionNumber = Application.version;

	private static ScenarioCreatorAPI instance;

	public static ScenarioCreatorAPI Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ScenarioCreatorAPI();
			}
			return instance;
		}
	}

	/// <summary>True once a new scenario is created or one is loaded, until it is closed.</summary>
	public bool scenarioCreated;

	/// <summary>The scenario's settings; null until a scenario is created or loaded.</summary>
	public ScenarioInformation ScenarioData;
}
