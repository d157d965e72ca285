using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The government actions editor's data: each disease family's list of actions, starting as the
/// game's defaults (Data/World/governmentActions), kept in the scenario's files in that file's form,
/// one file a family.
/// </summary>
public partial class ScenarioCreatorAPI
{
	/// <summary>The ExportData field of each family's actions, in the order of GovernmentAction.EActionDiseaseType.</summary>
	private static readonly string[] GovActionsFields = { "governmentActionsDataText", "govNecroaDataText", "govNeuraxDataText", "govSimianDataText", "govVampireDataText" };

	private Dictionary<GovernmentAction.EActionDiseaseType, List<GovernmentAction>> govActions = new Dictionary<GovernmentAction.EActionDiseaseType, List<GovernmentAction>>();

	/// <summary>The scenario's actions of the family, which the editor changes in place.</summary>
	public List<GovernmentAction> GetGovActionsList(GovernmentAction.EActionDiseaseType type)
	{
		List<GovernmentAction> actions;
		return govActions.TryGetValue(type, out actions) ? actions : LoadDefaultGovActions(type);
	}

	/// <summary>The family's actions become the game's defaults again.</summary>
	public List<GovernmentAction> LoadDefaultGovActions(GovernmentAction.EActionDiseaseType type)
	{
		return govActions[type] = GovernmentAction.LoadDefaults(type);
	}

	/// <summary>The traits of a disease type, as the game gives them.</summary>
	public List<Technology> GetDiseaseTechs(Disease.EDiseaseType type)
	{
		SPDisease disease = new SPDisease();
		disease.diseaseType = type;
		disease.Initialise();
		return disease.technologies;
	}

	/// <summary>Each family's actions into its ExportData field, or none while the scenario keeps the defaults.</summary>
	private void SaveGovActions()
	{
		foreach (GovernmentAction.EActionDiseaseType type in Enum.GetValues(typeof(GovernmentAction.EActionDiseaseType)))
		{
			StringBuilder text = new StringBuilder();
			foreach (GovernmentAction action in GetGovActionsList(type))
			{
				text.Append(action.id).Append(":\n\tactionName:").Append(action.actionName).Append("\n\tnewsContent:").Append(action.newsContent)
					.Append("\n\tnewsFlag:").Append(action.newsFlag ? "true" : "false").Append("\n\tfamilies:").Append(type).Append('\n');
			}
			typeof(ExportData).GetField(GovActionsFields[(int)type]).SetValue(ExportData, useDefaultGovernmentActions ? null : text.ToString());
		}
	}

	/// <summary>Each family's actions from a scenario's files; a family the scenario has none of starts with the defaults.</summary>
	private void LoadGovActions(ExportData data)
	{
		govActions.Clear();
		foreach (GovernmentAction.EActionDiseaseType type in Enum.GetValues(typeof(GovernmentAction.EActionDiseaseType)))
		{
			string text = (string)typeof(ExportData).GetField(GovActionsFields[(int)type]).GetValue(data);
			if (text != null)
			{
				govActions[type] = GovernmentAction.Parse(text, type);
			}
		}
	}
}
