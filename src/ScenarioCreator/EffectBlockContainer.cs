using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The effects of an outcome block: each an assignment to a variable, or one of the outcome's own
/// parts, a function node of texts (parameter.string nodes): its popup and news ("news": popup.title,
/// popup.message, news.message), its achievement ("achievement": achievement.id) or the game's end
/// message ("end": end.title, end.text).
/// </summary>
public class EffectBlockContainer : BlockContainer
{
	/// <summary>The outcome's own parts: the function node's name, its texts' labels.</summary>
	public static readonly Dictionary<string, string[]> Functions = new Dictionary<string, string[]>
	{
		{ "news", new[] { "popup.title", "popup.message", "news.message" } },
		{ "achievement", new[] { "achievement.id" } },
		{ "end", new[] { "end.title", "end.text" } },
	};

	public override EventNode SyntaxTree
	{
		get
		{
			EventNode root = base.SyntaxTree;
			root.Type = "do";
			root.Data = "effects";
			root.Label = "effects";
			return root;
		}
		set
		{
			Clear();
			foreach (EventNode child in value.Children)
			{
				AddChildFromSyntaxTree<EffectBlock>(child);
			}
		}
	}

	/// <summary>
	/// Keeps the assignments first, then the outcome's parts in the order of Functions, as the game's
	/// XML gives them back (it holds no order between them), before the base refresh runs.
	/// </summary>
	public override void Refresh()
	{
		List<string> order = new List<string>(Functions.Keys);
		children = children.OrderBy(child => order.IndexOf(child.SyntaxTree.Data)).ToList();
		base.Refresh();
	}

	/// <summary>The assignments as the game's effects (one not filled in yet is left out); the popup and news are set on the outcome.</summary>
	public static List<ParameterEffect> XMLFromTree(EventNode tree, EventOutcome outcome)
	{
		List<ParameterEffect> effects = new List<ParameterEffect>();
		foreach (EventNode child in tree.Children)
		{
			if (child.Type == "function" && child.Data == "news")
			{
				outcome.popupTitle = StringFromTree(child.Find("popup.title"));
				outcome.popupMessage = StringFromTree(child.Find("popup.message"));
				ParameterisedString news = StringFromTree(child.Find("news.message"));
				outcome.newsMessages = news != null ? new List<ParameterisedString> { news } : null;
			}
			else if (child.Type == "function" && child.Data == "achievement")
			{
				outcome.achievement = (EAchievement)Enum.Parse(typeof(EAchievement), child.Find("achievement.id").Find("text").Data);
			}
			else if (child.Type == "function" && child.Data == "end")
			{
				outcome.gameEndMessage = new GameEndMessageSettings { title = StringFromTree(child.Find("end.title")), text = StringFromTree(child.Find("end.text")) };
			}
			else if (child.Valid)
			{
				effects.Add(OutcomeExpressionEditorOverlay.XMLFromTree(child));
			}
		}
		return effects;
	}

	/// <summary>The effects, then the outcome's popup and news as one node when it has either, its achievement and its end message.</summary>
	public static EventNode TreeFromXML(List<ParameterEffect> effects, EventOutcome outcome)
	{
		EventNode root = new EventNode("do", "effects", null, "effects");
		foreach (ParameterEffect effect in effects)
		{
			root.Children.Add(OutcomeExpressionEditorOverlay.TreeFromXML(effect));
		}
		ParameterisedString news = (outcome.newsMessages != null && outcome.newsMessages.Count > 0) ? outcome.newsMessages[0] : null;
		if (outcome.popupTitle != null || outcome.popupMessage != null || news != null)
		{
			root.Children.Add(FunctionNode("news", outcome.popupTitle, outcome.popupMessage, news));
		}
		if (outcome.achievement.HasValue)
		{
			root.Children.Add(FunctionNode("achievement", new ParameterisedString(outcome.achievement.Value.ToString())));
		}
		if (outcome.gameEndMessage != null)
		{
			root.Children.Add(FunctionNode("end", outcome.gameEndMessage.title, outcome.gameEndMessage.text));
		}
		return root;
	}

	/// <summary>The effects of all three of an outcome's groups, as IfBlock reads them.</summary>
	public static EventNode TreeFromXML(EventOutcome outcome)
	{
		List<ParameterEffect> effects = new List<ParameterEffect>();
		if (outcome.diseaseEffect != null && outcome.diseaseEffect.parameterEffects != null)
			effects.AddRange(outcome.diseaseEffect.parameterEffects);
		if (outcome.countryEffect != null && outcome.countryEffect.parameterEffects != null)
			effects.AddRange(outcome.countryEffect.parameterEffects);
		if (outcome.localEffect != null && outcome.localEffect.parameterEffects != null)
			effects.AddRange(outcome.localEffect.parameterEffects);
		return TreeFromXML(effects, outcome);
	}

	/// <summary>The outcome written with its effects under localEffect, as IfBlock writes them.</summary>
	public static EventOutcome XMLFromTree(EventNode tree, EventOutcome.ELogicalOp logicalOp, EventOutcome outcome)
	{
		outcome.logicalOp = logicalOp;
		outcome.localEffect = new LocalEffect();
		outcome.localEffect.parameterEffects = XMLFromTree(tree.Find("effects"), outcome).ToArray();
		return outcome;
	}

	/// <summary>A function node of the outcome's own parts, its texts in the order of its labels; texts left out are empty.</summary>
	public static EventNode FunctionNode(string function, params ParameterisedString[] texts)
	{
		EventNode node = new EventNode("function", function);
		for (int i = 0; i < Functions[function].Length; i++)
		{
			EventNode text = new EventNode("literal", i < texts.Length && texts[i] != null ? texts[i].text : "", null, "text");
			node.Children.Add(new EventNode("parameter.string", null, new List<EventNode> { text }, Functions[function][i]));
		}
		return node;
	}

	private static ParameterisedString StringFromTree(EventNode node)
	{
		string text = node.Find("text").Data;
		return string.IsNullOrEmpty(text) ? null : new ParameterisedString(text);
	}
}
