using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The value side of a comparison or assignment, typed in its input: a number, or an event variable
/// by its id. Its tree converts to and from the game's &lt;Cond&gt; (ParameterCondition): an
/// operator node is a Cond with that Op, a variable a FieldVal (its "reference" child the country it
/// names), a literal a LiteralVal, "random" a Random between its min and max.
/// </summary>
public class ExpressionEditorSubpanel : MonoBehaviour
{
	public UIInput input;

	public ExpressionMenu.Scope Scope { get; set; }
	public ExpressionMenu ExpressionMenu { get; set; }
	public HandleEditorOverlay Overlay { get; set; }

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
			input.value = syntaxTree.IsNull ? "" : syntaxTree.Summary();
		}
	}

	public void Initialise()
	{
		EventDelegate.Add(input.onSubmit, Submitted);
	}

	private void Submitted()
	{
		string text = input.value.Trim();
		double number;
		EventVariable variable = ScenarioCreatorAPI.Instance.EventVariables.Find(v => v.id == text && v.NumberType);
		if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			syntaxTree = new EventNode("literal", text);
		else if (variable != null)
			syntaxTree = new EventNode("variable", variable.CamelCaseID, null, variable.ReflectionTarget.ToString());
		else
			syntaxTree = EventNode.Null;
		Overlay.Refresh();
	}

	public static ParameterCondition XMLFromTree(EventNode tree)
	{
		ParameterCondition condition = new ParameterCondition();
		List<EventNode> arguments = new List<EventNode> { tree };
		if (tree.Type == "operator")
		{
			condition.op = EventNode.operators[tree.Data];
			arguments = tree.Children;
		}
		condition.arguments = arguments.ConvertAll(ArgumentFromTree).ToArray();
		return condition;
	}

	private static object ArgumentFromTree(EventNode node)
	{
		if (node.Type == "operator")
			return XMLFromTree(node);
		if (node.Type == "variable")
		{
			EventNode country = node.Find("reference", false);
			return new FieldVal { fieldName = node.Data, target = (EReflectionTarget)Enum.Parse(typeof(EReflectionTarget), node.Label), reference = country != null ? country.Data : null };
		}
		if (node.Type == "function" && node.Data == "random")
			return new RandomVal { min = float.Parse(node.Find("min").Data, CultureInfo.InvariantCulture), max = float.Parse(node.Find("max").Data, CultureInfo.InvariantCulture) };
		return new LiteralVal { val = node.Data };
	}

	/// <summary>A Cond of one argument and no Op is that argument's node.</summary>
	public static EventNode TreeFromXML(ParameterCondition condition)
	{
		object[] arguments = condition.arguments ?? new object[0];
		if (condition.op == ParameterCondition.ECombinationOp.NONE && arguments.Length == 1)
			return TreeFromArgument(arguments[0]);
		EventNode root = new EventNode("operator", EventNode.operators_inverse[condition.op]);
		foreach (object argument in arguments)
			root.Children.Add(TreeFromArgument(argument));
		return root;
	}

	private static EventNode TreeFromArgument(object argument)
	{
		FieldVal field = argument as FieldVal;
		RandomVal random = argument as RandomVal;
		if (argument is ParameterCondition)
			return TreeFromXML((ParameterCondition)argument);
		if (field != null)
		{
			EventNode node = new EventNode("variable", field.fieldName, null, field.target.ToString());
			if (!string.IsNullOrEmpty(field.reference))
				node.Children.Add(new EventNode("country", field.reference, null, "reference"));
			return node;
		}
		if (random != null)
			return new EventNode("function", "random", new List<EventNode> { new EventNode("literal", random.min.ToString(CultureInfo.InvariantCulture), null, "min"), new EventNode("literal", random.max.ToString(CultureInfo.InvariantCulture), null, "max") });
		LiteralVal literal = argument as LiteralVal;
		return literal != null ? new EventNode("literal", literal.val) : EventNode.Null;
	}
}
