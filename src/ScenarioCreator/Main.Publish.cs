using System.Reflection;
using UnityEngine;

/// <summary>
/// The publishing part of the creator's scene: the publish overlay's unpublish and visibility tabs
/// (buttons calling the overlay's methods), and the import overlay's template of a scenario's cell.
/// </summary>
public partial class Main
{
	/// <summary>The publish overlay's tabs: its field, the overlay's method the tab calls.</summary>
	private static readonly string[,] PublishTabs =
	{
		{ "m_tab_unpublish", "TabUnpublish" },
		{ "m_tab_visibility", "TabVisibility" },
	};

	/// <summary>The import overlay's cell, a button, under the templates' inactive root.</summary>
	private void BuildImportPrefab()
	{
		Add("Prefabs/scenarioTableCellPrefab", "UIButton,ImportScenarioCell");
	}

	private void BuildPublishTabs()
	{
		PublishScenarioScreen publish = objects["UI Root/Publish_Overlay"].GetComponent<PublishScenarioScreen>();
		for (int i = 0; i < PublishTabs.GetLength(0); i++)
		{
			FieldInfo field = typeof(PublishScenarioScreen).GetField(PublishTabs[i, 0]);
			Destroy(((Component)field.GetValue(publish)).gameObject);
			Component tab = Add("UI Root/Publish_Overlay/" + PublishTabs[i, 0], "UIButton,TabItem");
			SetTabItem(tab, "CallFunction", PublishTabs[i, 1], false, "toggle");
			field.SetValue(publish, tab);
		}
	}

	/// <summary>
	/// Once the tabs are awake (they then call the tab manager): they call the publish overlay. The
	/// publish buttons are the chosen scenario's, shown with its details once one is chosen.
	/// </summary>
	private void WirePublishTabs()
	{
		PublishScenarioScreen publish = objects["UI Root/Publish_Overlay"].GetComponent<PublishScenarioScreen>();
		publish.m_tab_unpublish.SetFunctionObject(publish);
		publish.m_tab_visibility.SetFunctionObject(publish);
		publish.m_publishButton.transform.parent = publish.m_scenarioDetails.transform;
		publish.m_republishButton.transform.parent = publish.m_scenarioDetails.transform;
	}
}
