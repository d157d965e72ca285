using BravoVel.UGC;
using UnityEngine;

/// <summary>
/// One local scenario in the list of a BaseScenarioScreen: a click chooses it. Its label shows the
/// scenario's name, and where it is published its visibility on the workshop.
/// </summary>
public class ScenarioListButton : MonoBehaviour
{
	public string filename;
	public BaseScenarioScreen owner;

	private void OnClick()
	{
		owner.SelectScenario(filename);
	}

	/// <summary>
	/// After a query of the published items: a published scenario whose item the workshop no
	/// longer has is marked deleted, and its visibility follows the workshop's.
	/// </summary>
	public void CheckMyScenario()
	{
		ScenarioCreatorAPI api = ScenarioCreatorAPI.Instance;
		PublishData data = api.LocalLoadPublish(filename);
		ulong publishId;
		if (data != null && ulong.TryParse(data.publishId, out publishId) && publishId != 0)
		{
			VisibilityStatus visibility = api.steamUGCHandler.GetCachedUGCFileVisibility(publishId);
			bool deleted = visibility == VisibilityStatus.None;
			if (deleted != data.isDeleted || (!deleted && visibility != data.visibility))
			{
				data.isDeleted = deleted;
				data.visibility = deleted ? data.visibility : visibility;
				api.LocalSavePublish(filename, data);
			}
		}
		ForceUpdate();
	}

	/// <summary>Shows the scenario's publish state as its data now has it.</summary>
	public void ForceUpdate()
	{
		PublishData data = ScenarioCreatorAPI.Instance.LocalLoadPublish(filename);
		bool published = data != null && !string.IsNullOrEmpty(data.publishId);
		GetComponent<UILabel>().text = published ? filename + " (" + CLocalisationManager.GetText(data.isDeleted ? "UI_Visibility_Deleted" : "UI_Visibility_" + data.visibility) + ")" : filename;
	}
}
