/*
 * Edits a condition held as an "and" node of statements and converts that tree to and from an
 * outcome's condition objects. AddAnd joins the variable handle's and the value subpanel's trees
 * under the chosen comparator, and Refresh redraws the comparator label and preview after each
 * change. Trees go in and out only as clones. The static XMLFromTree and TreeFromXML need no
 * overlay: they sort statements into disease, country and local groups and keep tech and event
 * triggers in the disease condition.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// "Condition_Editor": edits a condition, statements joined by "and", each a comparison of a
/// variable (of a country, if one is named) with a value. In the game's XML each statement is a
/// &lt;Cond&gt; of the outcome's (or event's) DiseaseCondition, CountryCondition or LocalCondition,
/// by what its variables belong to. The techs and events that must (not) have happened are a
/// "triggers.tech" or "triggers.event" node, its "triggered" and "untriggered" ids (the
/// DiseaseCondition's TechResearched / TechNotResearched, EventsFired / EventsNotFired).
/// </summary>
public class ConditionEditorOverlay : ExpressionEditorOverlay
{
	[SerializeField] protected VariableHandleFixed variable;
	[SerializeField] protected ExpressionEditorSubpanel expression;
	[SerializeField] protected UILabel preview;
	[SerializeField] protected UILabel comparatorLabel;
	[SerializeField] protected UIButton addAndButton;
	[SerializeField] protected UIButton clearButton;

	/// <summary>
	/// Starts blank so Refresh and AddAnd have a root before any tree is set.
	/// </summary>
	private EventNode condition = BlankTree;
	private string comparator = ">";

	/// <summary>
	/// Each read builds a new node, so the trees handed out never share a root.
	/// </summary>
	public static EventNode BlankTree
	{
		get
		{
			return new EventNode("operator", "and", null, "condition");
		}
	}

	public override EventNode SyntaxTree
	{
		get
		{
			return condition.Clone();
		}
		set
		{
			// A null tree becomes a blank "and" root, so AddAnd and ClearStatements still have
			// Children to work on.
			condition = value.IsNull ? BlankTree : value.Clone();
		}
	}

	public override void Initialise()
	{
		variable.Scope = ExpressionMenu.Scope.Condition;
		variable.Initialise();
		expression.Overlay = this;
		expression.Scope = ExpressionMenu.Scope.Expression;
		expression.ExpressionMenu = expressionDropdown;
		expression.Initialise();
		comparatorDropdown.SetFunctionObject(this);
	}

	public override void Refresh()
	{
		comparatorLabel.text = comparator;
		preview.text = condition.Summary();
	}

	public void SelectedComparator(string comp)
	{
		comparator = comp;
		Refresh();
	}

	/// <summary>The variable, comparator and value chosen become a statement of the condition.</summary>
	private void AddAnd()
	{
		// The comparator is the operator, the variable its first child and the value its second;
		// for example ">" with a variable and the literal 5 gives one statement.
		EventNode statement = new EventNode("operator", comparator, new List<EventNode> { variable.SyntaxTree, expression.SyntaxTree });
		// A statement that fails Valid is dropped, but the preview is refreshed either way.
		if (statement.Valid)
		{
			condition.Children.Add(statement);
		}
		Refresh();
	}

	private void ClearStatements()
	{
		condition.Children.Clear();
		Refresh();
	}

	protected override void AddEventDelegates()
	{
		base.AddEventDelegates();
		EventDelegate.Add(addAndButton.onClick, AddAnd);
		EventDelegate.Add(clearButton.onClick, ClearStatements);
	}

	protected override void RemoveEventDelegates()
	{
		base.RemoveEventDelegates();
		EventDelegate.Remove(addAndButton.onClick, AddAnd);
		EventDelegate.Remove(clearButton.onClick, ClearStatements);
	}

	/// <summary>An outcome holding the condition's statements, each under the condition its variables belong to.</summary>
	public static EventOutcome XMLFromTree(EventNode tree)
	{
		List<ParameterCondition> disease = new List<ParameterCondition>(), country = new List<ParameterCondition>(), local = new List<ParameterCondition>();
		// A root other than an "and" is taken as a single statement.
		List<EventNode> statements = (tree.Type == "operator" && tree.Data == "and") ? tree.Children : new List<EventNode> { tree };
		EventOutcome outcome = new EventOutcome();
		// One DiseaseCondition carries both the triggers and the disease statements, so both land
		// in outcome.diseaseCondition.
		DiseaseCondition triggers = new DiseaseCondition();
		foreach (EventNode statement in statements)
		{
			if (statement.IsNull)
				continue;
			if (statement.Data == "triggers.tech" || statement.Data == "triggers.event")
			{
				string[] triggered = Ids(statement.Find("triggered")), untriggered = Ids(statement.Find("untriggered"));
				if (statement.Data == "triggers.tech")
				{
					triggers.techResearched = triggered;
					triggers.techNotResearched = untriggered;
				}
				else
				{
					triggers.eventsFired = triggered;
					triggers.eventsNotFired = untriggered;
				}
				outcome.diseaseCondition = triggers;
				continue;
			}
			ParameterCondition parameter = ExpressionEditorSubpanel.XMLFromTree(statement);
			// Local variables are checked first, so a statement naming both a LOCALDISEASE and a
			// COUNTRY variable goes to local; one naming neither goes to disease.
			if (HasTarget(statement, EReflectionTarget.LOCALDISEASE))
				local.Add(parameter);
			else if (HasTarget(statement, EReflectionTarget.COUNTRY))
				country.Add(parameter);
			else
				disease.Add(parameter);
		}
		if (disease.Count > 0)
		{
			outcome.diseaseCondition = triggers;
			triggers.parameterConditions = disease.ToArray();
		}
		if (country.Count > 0)
			outcome.countryCondition = new CountryCondition { parameterConditions = country.ToArray() };
		if (local.Count > 0)
			outcome.localCondition = new LocalCondition { parameterConditions = local.ToArray() };
		return outcome;
	}

	private static string[] Ids(EventNode ids)
	{
		// An empty id list gives null, which TreeFromXML reads as no trigger of that kind.
		return ids.Children.Count > 0 ? ids.Children.ConvertAll(id => id.Data).ToArray() : null;
	}

	private static EventNode Triggers(string key, string[] triggered, string[] untriggered)
	{
		EventNode node = new EventNode("function", "triggers." + key);
		// A null id array becomes an empty "and" node, so each triggers node has both its
		// triggered and untriggered children.
		node.Children.Add(new EventNode("operator", "and", new List<string>(triggered ?? new string[0]).ConvertAll(id => new EventNode("literal", id)), "triggered"));
		node.Children.Add(new EventNode("operator", "and", new List<string>(untriggered ?? new string[0]).ConvertAll(id => new EventNode("literal", id)), "untriggered"));
		return node;
	}

	private static bool HasTarget(EventNode node, EReflectionTarget target)
	{
		// Searches the whole subtree, so a variable nested inside a value still decides the group.
		return (node.Type == "variable" && node.Label == target.ToString()) || node.Children.Exists(c => HasTarget(c, target));
	}

	public static EventNode TreeFromXML(EventOutcome outcome)
	{
		EventNode tree = BlankTree;
		// Statements come back in disease, country, local order whatever their order when written.
		List<ParameterCondition[]> groups = new List<ParameterCondition[]>
		{
			outcome.diseaseCondition != null ? outcome.diseaseCondition.parameterConditions : null,
			outcome.countryCondition != null ? outcome.countryCondition.parameterConditions : null,
			outcome.localCondition != null ? outcome.localCondition.parameterConditions : null,
		};
		foreach (ParameterCondition[] group in groups)
		{
			foreach (ParameterCondition parameter in group ?? new ParameterCondition[0])
				tree.Children.Add(ExpressionEditorSubpanel.TreeFromXML(parameter));
		}
		DiseaseCondition disease = outcome.diseaseCondition;
		if (disease != null && (disease.techResearched != null || disease.techNotResearched != null))
			tree.Children.Add(Triggers("tech", disease.techResearched, disease.techNotResearched));
		if (disease != null && (disease.eventsFired != null || disease.eventsNotFired != null))
			tree.Children.Add(Triggers("event", disease.eventsFired, disease.eventsNotFired));
		return tree;
	}
}
