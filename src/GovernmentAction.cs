using System;
using System.Collections.Generic;

/// <summary>
/// A government action a scenario can give to countries: its id, display name and the news story
/// that runs when a country takes it.
/// </summary>
public class GovernmentAction
{
	/// <summary>
	/// The disease family a set of government actions is written for.
	/// </summary>
	public enum EActionDiseaseType
	{
		STANDARD,
		NECROA,
		NEURAX,
		SIMIAN,
		VAMPIRE
	}

	public string id;

	public string actionName;

	/// <summary>
	/// Text of the news story shown when the action is taken.
	/// </summary>
	public string newsContent;

	/// <summary>
	/// True when taking the action makes a news story.
	/// </summary>
	public bool newsFlag;

	/// <summary>
	/// A copy with every value of this action, id included; callers that need a new id set it on
	/// the copy.
	/// </summary>
	public GovernmentAction Duplicate()
	{
		return (GovernmentAction)MemberwiseClone();
	}

	/// <summary>The file of the default actions (paths under Resources, read through EncodedResources).</summary>
	public const string DefaultActionsPath = "Data/World/governmentActions";

	/// <summary>New copies of the default actions of a disease family, in the file's order.</summary>
	public static List<GovernmentAction> LoadDefaults(EActionDiseaseType family)
	{
		UnityEngine.TextAsset asset = EncodedResources.Load(DefaultActionsPath);
		return Parse(asset != null ? asset.text : "", family);
	}

	/// <summary>
	/// The actions of a disease family in a text of the default actions' form: its blocks are an
	/// unindented "id:" line, then indented "key:value" lines; '#' starts a comment.
	/// </summary>
	public static List<GovernmentAction> Parse(string text, EActionDiseaseType family)
	{
		List<GovernmentAction> actions = new List<GovernmentAction>();
		GovernmentAction action = null;
		foreach (string line in text.Replace("\r\n", "\n").Split('\n'))
		{
			string trimmed = line.Trim();
			int colon = trimmed.IndexOf(':');
			if (trimmed.Length == 0 || trimmed[0] == '#' || colon <= 0)
			{
				continue;
			}
			string key = trimmed.Substring(0, colon).Trim();
			string value = trimmed.Substring(colon + 1).Trim();
			if (!char.IsWhiteSpace(line[0]))
			{
				action = new GovernmentAction { id = key };
			}
			else if (action != null && key == "families")
			{
				if (Array.IndexOf(value.Split(','), family.ToString()) >= 0)
				{
					actions.Add(action);
				}
			}
			else if (action != null && key == "actionName")
			{
				action.actionName = value;
			}
			else if (action != null && key == "newsContent")
			{
				action.newsContent = value;
			}
			else if (action != null && key == "newsFlag")
			{
				action.newsFlag = value == "true";
			}
		}
		return actions;
	}
}
