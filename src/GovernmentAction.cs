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
}
