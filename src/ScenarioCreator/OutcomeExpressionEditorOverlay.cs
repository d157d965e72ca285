/*
 * Edits one effect statement of the form variable, assignment operator, value. Numeric variables
 * use expression mode, where a variable handle, the comparator label and an expression subpanel
 * are combined into an "operator" node; other variables use non-numeric mode, where a separate
 * subpanel owns the whole tree and the comparator is fixed to "=". In both, child 0 is a
 * "variable" node carrying the field name in Data and the reflection target in Label, and child 1
 * is the value. XMLFromTree and TreeFromXML convert that shape to and from a ParameterEffect,
 * storing strings in val and numeric values as a single parameter condition. Choosing a variable
 * calls OnSelectVariable, which resets the value and switches mode as needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OutcomeExpressionEditorOverlay : HandleEditorOverlay
{
	[Header("Outcome")]
	[SerializeField] protected VariableHandleFixed variable;
	[SerializeField] protected ExpressionEditorSubpanel expression;
	[SerializeField] protected NonNumericExpressionEditorSubpanel nonNumericExpression;
    [SerializeField] protected TooltipObject[] tooltips;
	
	[Header("Preview")]
	[SerializeField] protected UILabel preview;
	
	[Header("Expression")]
	[SerializeField] protected GameObject expressionEqn;
	[SerializeField] protected UILabel comparatorLabel;
	
	[Header("Numeric / Non-Numeric")]
	[SerializeField] protected GameObject expressionContainer;
	[SerializeField] protected GameObject nonNumericContainer;

	
	[SerializeField] protected TabMenu outcomeDropdown;

    protected Type propType;
    protected EventVariable eventVariable;

    /// <summary>
    /// Only the five assignment operators are listed, so XMLFromTree throws on a tree whose Data is
    /// any other operator, such as "&lt;".
    /// </summary>
    public static Dictionary<string, ParameterEffect.EOperator> operator_to_enum =
        new Dictionary<string, ParameterEffect.EOperator> {
		{"=", ParameterEffect.EOperator.SET},
        {"+=", ParameterEffect.EOperator.PLUS},
        {"-=", ParameterEffect.EOperator.MINUS},
        {"*=", ParameterEffect.EOperator.TIMES},
        {"/=", ParameterEffect.EOperator.DIVIDED_BY}
	};
	
	public static Dictionary<ParameterEffect.EOperator, string> enum_to_operator =
        new Dictionary<ParameterEffect.EOperator, string> {
		{ParameterEffect.EOperator.SET, "="},
		{ParameterEffect.EOperator.PLUS, "+="},
		{ParameterEffect.EOperator.MINUS, "-="},
		{ParameterEffect.EOperator.TIMES, "*="},
		{ParameterEffect.EOperator.DIVIDED_BY, "/="}
	};

    /// <summary>
    /// Decides which subpanel the SyntaxTree getter reads.
    /// </summary>
    public ExpressionEditorOverlay.State EditState { get; set; }
	
	private string _comparator;
	/// <summary>
	/// The setter also writes the label, keeping the display in step with the stored value.
	/// </summary>
	string Comparator {
		get { return _comparator; }
		set {
			_comparator = value;
			comparatorLabel.text = _comparator;
		}
	}
	
	/// <summary>
	/// The Label of child 0 must be the name of an EReflectionTarget member or Enum.Parse throws;
	/// if no variable matches, only fieldName and target are filled in and op and parameters keep
	/// their defaults.
	/// </summary>
	public static ParameterEffect XMLFromTree(EventNode tree)
    {
        // This needs to be a children[0] being a variable, with comparator being parent and rhs being children[1]
        ParameterEffect effect = new ParameterEffect();
        List<ParameterCondition> conditions = new List<ParameterCondition>();
        effect.fieldName = tree.Children[0].Data;
        effect.target = (EReflectionTarget)Enum.Parse(typeof(EReflectionTarget), tree.Children[0].Label);
        EventVariable var = ScenarioCreatorAPI.Instance.GetEventVariable(effect.fieldName, effect.target.ToString());
        if (var != null)
        {
            // The target written to the effect is the variable's own reflection target, not the
            // one parsed from the Label.
            effect.target = var.ReflectionTarget;
            effect.op = operator_to_enum[tree.Data];

            // Non-numeric variables store child 1's Data as val and get an empty parameters array;
            // numeric ones get exactly one condition built from child 1.
            if (var.NumberType == false)
            {
                // Set a string
                effect.val = tree.Children[1].Data;
            }
            else
            {
                conditions.Add(ExpressionEditorSubpanel.XMLFromTree(tree.Children[1]));
            }
            effect.parameters = conditions.ToArray();
        }
        return effect;
    }

    public static EventNode TreeFromXML(ParameterEffect effect)
    {
        // An effect with neither a field name nor parameters becomes the null node.
        if (string.IsNullOrEmpty(effect.fieldName))
        {
            if (effect.parameters == null || effect.parameters.Length < 1)
            {
                return EventNode.Null;
            }
        }

        EventNode root = new EventNode("operator", enum_to_operator[effect.op]);
        // Are we setting a string?
        if (effect.parameters == null || effect.parameters.Length < 1)
        {
            root.Children.Add(new EventNode("variable", effect.fieldName, label: effect.target.ToString()));
            root.Children.Add(new EventNode("literal", effect.val));
        }
        else
        {
            root.Children.Add(new EventNode("variable", effect.fieldName, label: effect.target.ToString()));
            root.Children.Add(ExpressionEditorSubpanel.TreeFromXML(effect.parameters[0]));
        }
        return root;
    }

	/// <summary>
	/// Has two null operands so code that indexes Children[0] and Children[1] works on an empty
	/// statement.
	/// </summary>
	public static EventNode BlankTree { get { 
			return new EventNode("operator", "=", new List<EventNode>() {
				EventNode.Null,
				EventNode.Null,
			});
		} }
		
	/// <summary>
	/// Pre-fills the left side with the chosen variable and leaves the value empty for the
	/// non-numeric subpanel.
	/// </summary>
	public EventNode GetNonNumericNode(EventVariable var) {
		return new EventNode("operator", "=", new List<EventNode>() {
			new EventNode("variable", var.CamelCaseID, label : var.ReflectionTarget.ToString()),
			EventNode.Null
		});
    }

    public override EventNode SyntaxTree
    {
        get
        {
			// Expression mode builds a new tree from the handle, the current Comparator and the
			// expression each time; non-numeric mode returns the subpanel's tree as is.
			if(EditState == ExpressionEditorOverlay.State.Expression)
            {
                EventNode lhs = variable.SyntaxTree;
                List<EventNode> children = new List<EventNode>() {
                    lhs, expression.SyntaxTree
                };
                return new EventNode("operator", Comparator, children);
            }
            else
            {
                return nonNumericExpression.SyntaxTree;
            }
        }
        set
        {
            if(value.IsNull)
            {
                // An empty tree is replaced by BlankTree through this same setter, so it follows
                // the normal path.
                SyntaxTree = BlankTree;
                return;
            }
            EventNode lhs = value.Children[0];
            EventVariable var = ScenarioCreatorAPI.Instance.GetEventVariable(lhs.Data, lhs.Label);
			// A known non-numeric variable forces the comparator to "=" whatever operator the tree
			// holds.
			if(var != null && !var.NumberType) {
				SetNonNumericMode();
				Comparator = "=";
				nonNumericExpression.SyntaxTree = value;
				return;
			} else {
				// Unknown variables as well as numeric ones end up in expression mode.
				SetExpressionMode();
				// Run without event delegates to stop it updating on select variable.
				// Then refresh the expression once everything has been set.
                if (gameObject.activeInHierarchy)
                {
                    RunWithoutEvents(delegate {
                        Comparator = value.Data;
                        variable.SyntaxTree = value.Children[0];
                        expression.SyntaxTree = value.Children[1];
                        Refresh();
                    });
                }
                else
                {
                    // While the overlay is inactive the same three assignments run with events
                    // left in place and no Refresh.
                    Comparator = value.Data;
                    variable.SyntaxTree = value.Children[0];
                    expression.SyntaxTree = value.Children[1];
                }
			}
        }
    }

	/// <summary>
	/// With a variable the non-numeric subpanel is reset to a tree for it; without one its current
	/// tree is kept.
	/// </summary>
	public override void SetNonNumericMode(EventVariable var=null)
    {
		EditState = ExpressionEditorOverlay.State.NonNumeric;
        Comparator = "=";

		expressionContainer.SetActive(false);
		nonNumericContainer.SetActive(true);
		
		if(var != null)
        {
            nonNumericExpression.SyntaxTree = GetNonNumericNode(var);
        }
    }

    public override void SetExpressionMode()
    {
		EditState = ExpressionEditorOverlay.State.Expression;
		
		expressionContainer.SetActive(true);
		nonNumericContainer.SetActive(false);
    }

    public override void SetExpressionMode(EventNode syntaxTree)
    {
        // Sets the variable handle and clears the value to the null node; a null tree is only
        // logged.
        SetExpressionMode();
        variable.SyntaxTree = syntaxTree;
        if (syntaxTree != null)
        {
            expression.SyntaxTree = EventNode.Null;
        }
        else
        {
            Debug.LogError("Why is this null?");
        }
    }
	
	public override void Initialise() {
		
		base.Initialise();
		expression.Scope = ExpressionMenu.Scope.Expression;
		expression.ExpressionMenu = expressionDropdown;
		expression.Initialise();
		expression.Overlay = this;
		
		nonNumericExpression.Overlay = this;
		nonNumericExpression.Scope = ExpressionMenu.Scope.Expression;
		nonNumericExpression.ExpressionMenu = outcomeDropdown;
		nonNumericExpression.comparator = "=";
		nonNumericExpression.Initialise();
        
        variable.AllowNonNumeric = true;
        variable.Scope = ExpressionMenu.Scope.Outcome;
		// EventDelegate.Set replaces any delegates already on onVariableSelected, so
		// OnSelectVariable is the only one called.
		EventDelegate.Set(variable.onVariableSelected, OnSelectVariable);
		variable.Initialise();
		
		comparatorDropdown.SetFunctionObject(this);
	}
	
	public override void Refresh()
    {
		base.Refresh();
		// Shows the summary of the current tree rendered as root, so it has no outer parentheses.
		preview.text = string.Format("{1}", CLocalisationManager.GetText("UI_XML_Output"), SyntaxTree.Summary(root:true));
	}
	
	public void OnSelectVariable()
    {
		Refresh();
		
		// Tooltips are shown only when the chosen node resolves to a known variable, and all of
		// them then take its tooltip tag.
		EventNode chosen = variable.SyntaxTree;
        EventVariable var = null;

        if (chosen != null && chosen.Type == "variable")
        {
            var = ScenarioCreatorAPI.Instance.GetEventVariable(chosen.Data, chosen.Label);
        }

        foreach (TooltipObject tooltip in tooltips)
        {
            tooltip.gameObject.SetActive(var != null);
        }

        if (var != null)
        {
            foreach (TooltipObject tooltip in tooltips)
            {
                tooltip.localisationTag = var.tooltip;
            }
            propType = var.Type;
            comparatorDropdown.items.Clear();
			
            // The value is reset to suit the variable: a node typed with its CamelCaseID and Data
            // "null" when outcomeNoExpression is "1" or the list type is an enum, the first toggle
            // label for bools and non-enum list types, and a plain null node otherwise.
            if(var.outcomeNoExpression == "1")
            {
                expression.SyntaxTree = new EventNode(var.CamelCaseID, "null", label:var.ReflectionTarget.ToString());
            }
            else
            {
                if (propType == typeof(bool) || var.appearance == "bool")
                {
                    expression.SyntaxTree = new EventNode(var.CamelCaseID, var.ToggleLabels[0], label:var.ReflectionTarget.ToString());
                }
                else if (!string.IsNullOrEmpty(var.outcomeListData))
                {
                    // Type.GetType on a dotted name fails for nested types, so the fallback
                    // resolves the first segment as a type and each further one as a public nested
                    // type: "Outer.Inner" becomes GetType("Outer") then GetNestedType("Inner"); if
                    // the type still cannot be found the expression is left unchanged.
                    Type outcomeListNode = Type.GetType(var.outcomeListData);
                    if (outcomeListNode == null)
                    {
                        // Search for nested type manually.
                        string[] splitType = var.outcomeListData.Split('.');
                        foreach (string subType in splitType)
                        {
                            if (outcomeListNode == null)
                            {
                                outcomeListNode = Type.GetType(subType);
                            }
                            else
                            {
                                outcomeListNode = outcomeListNode.GetNestedType(subType, System.Reflection.BindingFlags.Public);
                            }
                        }
                    }
                    if (outcomeListNode != null)
                    {
                        if (outcomeListNode.IsEnum == true)
                        {
                            expression.SyntaxTree = new EventNode(var.CamelCaseID, "null", label:var.ReflectionTarget.ToString());
                        }
                        else
                        {
                            expression.SyntaxTree = new EventNode(var.CamelCaseID, var.ToggleLabels[0], label:var.ReflectionTarget.ToString());
                        }
                    }
                }
                else
                {
                    expression.SyntaxTree = new EventNode("null");
                }
			}
			// Mode changes only when the state differs, so picking another non-numeric variable
			// while already in non-numeric mode keeps the subpanel's current tree.
			if(var.NumberType) {
				if(EditState != ExpressionEditorOverlay.State.Expression)
					SetExpressionMode();
			} else {
				if(EditState != ExpressionEditorOverlay.State.NonNumeric)
					SetNonNumericMode(var);
			}
		} else {
			if(EditState != ExpressionEditorOverlay.State.Expression)
				SetExpressionMode();
		}
	}
	
	/// <summary>
	/// Stores the chosen operator and refreshes the preview.
	/// </summary>
	public void SelectedComparator(string comp) {
		Comparator = comp;
		Refresh();
	}
	
	/// <summary>
	/// Maps ParameterEffect operator names to their symbols, defaulting to "=" for anything unknown
	/// rather than throwing like the dictionaries.
	/// </summary>
	string GetDisplayMapping(string str) {
		switch(str) {
			default: return "=";
			case "SET": return "=";
			case "PLUS": return "+=";
			case "MINUS": return "-=";
			case "TIMES": return "*=";
			case "DIVIDED_BY": return "/=";
		};
	}
	
	/// <summary>
	/// Reverse of GetDisplayMapping, defaulting to "SET" for unknown symbols.
	/// </summary>
	string GetEnumMapping(string str) {
		switch(str) {
			default: return "SET";
			case "=": return "SET";
			case "+=": return "PLUS";
			case "-=": return "MINUS"; 
			case "*=": return "TIMES"; 
			case "/=": return "DIVIDED_BY"; 
		};
	}
}
