using System.Collections.Generic;

/// <summary>
/// The variable of a comparison or assignment, chosen from the event variables of its scope by
/// their id (typed in its input); a country typed in the other input makes a condition's variable
/// that country's. onVariableSelected runs on each choice.
/// </summary>
public class VariableHandleFixed : SyntaxHandle
{
	public UIInput variableInput;
	public UIInput countryInput;
	public List<EventDelegate> onVariableSelected = new List<EventDelegate>();

	public bool AllowNonNumeric { get; set; }
	public ExpressionMenu.Scope Scope { get; set; }

	private EventNode syntaxTree = EventNode.Null;

	public EventNode SyntaxTree
	{
		get
		{
			return syntaxTree.Clone();
		}
		set
		{
			syntaxTree = value.Clone();
			EventNode country = syntaxTree.Find("reference", false);
			countryInput.value = country != null ? country.Data : "";
		}
	}

	public override string Label
	{
		get
		{
			return syntaxTree.Summary();
		}
	}

	public void Initialise()
	{
		EventDelegate.Add(variableInput.onSubmit, SelectedVariable);
		EventDelegate.Add(countryInput.onSubmit, SelectedCountry);
	}

	private void SelectedVariable()
	{
		string category = Scope == ExpressionMenu.Scope.Outcome ? "Outcome" : "Condition";
		EventVariable variable = ScenarioCreatorAPI.Instance.EventVariables.Find(v => v.id == variableInput.value && v.category.Contains(category) && (AllowNonNumeric || v.NumberType));
		syntaxTree = variable != null ? new EventNode("variable", variable.CamelCaseID, null, variable.ReflectionTarget.ToString()) : EventNode.Null;
		SelectedCountry();
	}

	private void SelectedCountry()
	{
		syntaxTree.Children.RemoveAll(c => c.Label == "reference");
		if (!syntaxTree.IsNull && ScenarioCreatorAPI.Instance.Countries.Exists(c => c.id == countryInput.value))
		{
			syntaxTree.Children.Add(new EventNode("country", countryInput.value, null, "reference"));
		}
		EventDelegate.Execute(onVariableSelected);
	}
}
