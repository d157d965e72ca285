using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The assignment of a non-numeric variable (text, a switch, a choice): the variable and the value
/// typed in its input, joined by the comparator ("=").
/// </summary>
public class NonNumericExpressionEditorSubpanel : MonoBehaviour
{
	public UIInput input;
	public string comparator;

	public ExpressionMenu.Scope Scope { get; set; }
	public TabMenu ExpressionMenu { get; set; }
	public HandleEditorOverlay Overlay { get; set; }

	private EventNode variable = EventNode.Null;

	public EventNode SyntaxTree
	{
		get
		{
			return new EventNode("operator", comparator, new List<EventNode> { variable.Clone(), input.value.Length > 0 ? new EventNode("literal", input.value) : EventNode.Null });
		}
		set
		{
			variable = value.Children[0].Clone();
			input.value = value.Children[1].IsNull ? "" : value.Children[1].Data;
		}
	}

	public void Initialise()
	{
		EventDelegate.Add(input.onSubmit, Overlay.Refresh);
	}
}
