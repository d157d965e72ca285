/*
 * Holds one node of the tree used to describe scenario events: Type holds a kind string such as
 * "operator", "function", "conditional", "variable", "literal" or "null", Data and Label qualify
 * it, and Children keeps the ordered operands. Editor blocks produce and consume these trees
 * through their SyntaxTree properties, and static XMLFromTree/TreeFromXML converters map them to
 * and from event outcome objects, using Find to reach subtrees by their Label. Summary renders a
 * readable expression and uses the precedence table to decide where parentheses go, while
 * Structure, and ToString through it, gives an indented dump for logs. Simple and Valid each walk
 * the whole subtree recursively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml.Serialization;
using System.Text;

public class EventNode {
	
	public string Type { get; set; } // Parameter, General Function
	public string Data { get; set; } // Parameter value (the key) or function name
	public List<EventNode> Children { get; set; } // Branches for each... Children
	public string Label { get; set; } // To categorise the children eg. function(country: [..], factor: 0.5, logOfMagnitude: [..]);
	public string Name { get; set; }
	
	public bool AdvancedEvent { get; set; }
	/// <summary>
	/// Only the parameterless constructor creates this set; nodes built with the type constructor,
	/// including Null and Clone results, leave it null.
	/// </summary>
	public HashSet<Disease.EDiseaseType> plagueTypes;

	/// <summary>
	/// Leaves Children and Type unset, so Children must be assigned before Simple, Valid, Find,
	/// Clone or Summary enumerate it.
	/// </summary>
	public EventNode() {
		plagueTypes = new HashSet<Disease.EDiseaseType>();
	}

	/// <summary>
	/// False as soon as any node in the subtree is an "or" operator with two or more children or an
	/// "if" conditional; for example and(a, or(b, c)) is not simple, while or(a) is.
	/// </summary>
	public bool Simple {
        get {
            if (Type == "operator" && Data == "or" && Children.Count > 1) {
                return false;
            }
            if (Type == "conditional" && Data == "if") {
                return false;
            }

            foreach (EventNode child in Children) {
                if (!child.Simple) {
                    return false;
                }
            }
            return true;
        }
    }
	/// <summary>
	/// A single "null" node anywhere in the subtree makes the whole tree invalid, so an unfilled
	/// operand blocks the parent.
	/// </summary>
	public bool Valid
    {
		get {
            if (IsNull) {
                return false;
            }

            foreach (EventNode child in Children) {
                if (!child.Valid) {
                    return false;
                }
            }
            return true;
        }
	}
	public bool IsNull {
		get { return Type == "null"; }
	}
	
	/// <summary>
	/// Builds a new node on each access, so callers can add children to or relabel the result
	/// without touching other trees.
	/// </summary>
	public static EventNode Null { get { return new EventNode("null"); } }

	/// <summary>
	/// The list passed as ordered is stored as given, not copied, so the caller and the node share
	/// it afterwards.
	/// </summary>
	public EventNode(string type, string data = null,
                List<EventNode> ordered = null, string label = null) {
		Type = type;
		Data = data;
		Children = ordered ?? new List<EventNode>();
		Label = label;
    }
	
	/// <summary>
	/// The list copy only gives the new node the right number of slots; each slot is then
	/// overwritten with a recursive clone, producing a deep copy of Type, Data, Label and the child
	/// structure but not Name, AdvancedEvent or plagueTypes.
	/// </summary>
	public EventNode Clone() {
		EventNode newNode = new EventNode(Type, Data, new List<EventNode>(Children), Label);
		for (int i = 0; i < Children.Count; i++) {
			newNode.Children[i] = Children[i].Clone();
		}
		return newNode;
	}

	/// <summary>
	/// Depth-first, pre-order search that returns the first node whose Label matches ignoring case;
	/// children are searched with critical false, so only the outermost call logs an error when
	/// nothing matches.
	/// </summary>
	public EventNode Find(string label, bool critical = true) {
        if (Label != null && Label.ToLower() == label.ToLower()) {
            return this;
        }
        foreach (EventNode child in Children) {
            EventNode node = child.Find(label, false);
            if (node != null) {
                return node;
            }
        }
        if (critical) {
			Debug.LogError(string.Format("Failed to find {0} in the SyntaxTree.\n{1}", label, this));
        }
		return null;
	}

	/// <summary>
	/// Higher numbers bind more tightly; the empty string sits at 0 below every real operator.
	/// </summary>
	public static Dictionary<string, uint> precedence =
            new Dictionary<string, uint> {
        {"^", 6u},
        {"*", 5u},
        {"/", 5u},
        {"+", 4u},
        {"-", 4u},
        {"=", 3u},
        {"≠", 3u},
        {"<", 3u},
        {">", 3u},
        {"<=", 3u},
        {">=", 3u},
        {"≤", 3u},
        {"≥", 3u},
        {"+=", 3u},
        {"-=", 3u},
        {"*=", 3u},
        {"/=", 3u},
        {"or", 2u},
        {"and", 1u},
        {"", 0u},
    };

	/// <summary>
	/// Maps tree operator strings to combination ops; "^" maps to NONE, and keys not listed here,
	/// such as "&lt;=", "+=", "or" or "and", make an indexer lookup throw.
	/// </summary>
	public static Dictionary<string, ParameterCondition.ECombinationOp> operators =
        new Dictionary<string, ParameterCondition.ECombinationOp> {
        {"null", ParameterCondition.ECombinationOp.NONE},
        {"^", ParameterCondition.ECombinationOp.NONE},
        {"*", ParameterCondition.ECombinationOp.MULTIPLY},
        {"/", ParameterCondition.ECombinationOp.DIVIDE},
        {"+", ParameterCondition.ECombinationOp.PLUS},
        {"-", ParameterCondition.ECombinationOp.MINUS},
        {"=", ParameterCondition.ECombinationOp.EQUALS},
        {"<", ParameterCondition.ECombinationOp.LESS_THAN},
        {">", ParameterCondition.ECombinationOp.GREATER_THAN},
        {"≤", ParameterCondition.ECombinationOp.LESS_THAN_OR_EQUAL},
        {"≥", ParameterCondition.ECombinationOp.GREATER_THAN_OR_EQUAL},
        {"≠", ParameterCondition.ECombinationOp.NOT_EQUAL},
    };

	/// <summary>
	/// NONE maps back to "null", so "^" does not survive a round trip through these two tables.
	/// </summary>
	public static Dictionary<ParameterCondition.ECombinationOp, string> operators_inverse =
        new Dictionary<ParameterCondition.ECombinationOp, string> {
        {ParameterCondition.ECombinationOp.NONE, "null" },
        {ParameterCondition.ECombinationOp.MULTIPLY, "*"},
        {ParameterCondition.ECombinationOp.DIVIDE, "/"},
        {ParameterCondition.ECombinationOp.PLUS, "+"},
        {ParameterCondition.ECombinationOp.MINUS, "-"},
        {ParameterCondition.ECombinationOp.EQUALS, "="},
        {ParameterCondition.ECombinationOp.LESS_THAN, "<"},
        {ParameterCondition.ECombinationOp.GREATER_THAN, ">"},
        {ParameterCondition.ECombinationOp.LESS_THAN_OR_EQUAL, "≤"},
        {ParameterCondition.ECombinationOp.GREATER_THAN_OR_EQUAL, "≥"},
        {ParameterCondition.ECombinationOp.NOT_EQUAL, "≠"},
    };

	/// <summary>
	/// True only when operator_a binds strictly tighter than operator_b; for example ("*", "+")
	/// gives 5 &gt; 4, true, while ("+", "+") and any pair with an unlisted operator give false.
	/// </summary>
	public static bool Precedence(string operator_a, string operator_b) {
        operator_a = operator_a.ToLower();
		operator_b = operator_b.ToLower();
        if (!precedence.ContainsKey(operator_a)) {
            return false;
        }
        if (!precedence.ContainsKey(operator_b)) {
            return false;
        }
        return precedence[operator_a] > precedence[operator_b];
    }

    /// <summary>
    /// When root is false an operator node wraps itself in parentheses; other node types ignore
    /// root.
    /// </summary>
    public string Summary(bool root = true)
    {
        if (IsNull)
            return "Empty";
        StringBuilder builder = new StringBuilder();
        if (Type == "operator")
        {
            if (!root) builder.Append("(");
            bool first = true;
            foreach (EventNode child in Children)
            {
                bool descend = true;
                // A nested operator is rendered as non-root, and so parenthesised, only when this
                // operator binds tighter: "*" over a "+" child of a and b with c gives "(a + b) *
                // c", while a "*" child under "+" gives "a * b + c"; non-operator children keep
                // descend true but never add brackets.
                if (child.Type == "operator") 
                    descend = Precedence(Data, child.Data);
                if (!first)
                    builder.Append(string.Format(" {0} ", Data));
                builder.Append(child.Summary(!descend));
                first = false;
            }
            if (!root) builder.Append(")");
        }
        else if (Type == "function" && Data == "news")
        {
            // The popup title is shown when it is not empty; otherwise the news message is used.
            string popupMessage = Find("popup.title").Summary();
            string newsMessage = Find("news.message").Summary();
            builder.Append((popupMessage != "") ? popupMessage : newsMessage);
        }
        else if (Type == "function" && Data.StartsWith("triggers"))
        {
            // Takes the second dot-separated part of Data as the key printed before the triggered
            // and untriggered summaries.
            string key = Data.Split('.')[1];
            builder.Append(string.Format("{0}: ", key));
            EventNode triggeredChild = Find("triggered");
            EventNode untriggeredChild = Find("untriggered");
            builder.Append(triggeredChild.Summary());
            builder.Append(" ");
            builder.Append(untriggeredChild.Summary());
        }
        else if (Type == "function")
        {
            builder.Append(Data);
            builder.Append("(");
            bool first = true;
            foreach (EventNode child in Children)
            {
                if (!first)
                    builder.Append(", ");
                builder.Append(child.Summary());
                first = false;
            }
            builder.Append(")");
        }
        else if (Type == "parameter.string")
        {
            // Shows the Data of the descendant labelled "text" rather than this node's own Data.
            builder.Append(Find("text").Data);
        }
        else if (Type == "variable")
        {
            // Variables are looked up by Data and Label and shown by their localised name; unknown
            // ones fall back to the raw Data.
            EventVariable variable = ScenarioCreatorAPI.Instance.GetEventVariable(Data, Label);
            if (variable != null)
            {
                builder.Append(CLocalisationManager.GetText(variable.variableString));
            }
            else
            {
                builder.Append(Data);
            }
        }
        else if (Type == "country")
        {
            // Countries are matched by id against Data and shown by name; an unmatched id adds
            // nothing.
            Country country = ScenarioCreatorAPI.Instance.Countries.Find(c => c.id == Data);
            if (country != null)
            {
                builder.Append(country.name);
            }
        }
        else
        {
            builder.Append(Data);
        }
        return builder.ToString();
    }

    /// <summary>
    /// Each level is indented by four spaces and written as "label: type (data)", with every child
    /// starting on a new line.
    /// </summary>
    public string Structure(int depth = 0)
    {
        string tabText = new string(' ', depth * 4);
        StringBuilder builder = new StringBuilder();
        string label = Label == null ? string.Empty : string.Format("{0}: ", Label);
        builder.Append(string.Format("{0}{1}{2}", tabText, label, Type));
        if (Data != null)
        {
            builder.Append(string.Format(" ({0})", Data));
        }
        foreach (EventNode child in Children)
        {
            builder.AppendLine();
            builder.Append(child.Structure(depth + 1));
        }
        return builder.ToString();
    }

    public override string ToString()
    {
        return Structure();
    }

    public static EventNode FromGameEvent(GameEvent event_)
    {
		return CEventScreen.TreeFromXML(event_);
    }
}
