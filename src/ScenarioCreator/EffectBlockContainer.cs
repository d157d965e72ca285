using System.Collections.Generic;

/// <summary>
/// The effects of an outcome block: each an assignment to a variable, or the outcome's popup and
/// news ("news" function node with popup.title, popup.message and news.message).
/// </summary>
public class EffectBlockContainer : BlockContainer
{
	private static readonly string[] NewsParts = { "popup.title", "popup.message", "news.message" };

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

	/// <summary>The assignments as the game's effects (one not filled in yet is left out); the popup and news are set on the outcome.</summary>
	public static List<ParameterEffect> XMLFromTree(EventNode tree, EventOutcome outcome)
	{
		List<ParameterEffect> effects = new List<ParameterEffect>();
		foreach (EventNode child in tree.Children)
		{
			if (child.Type == "function" && child.Data == "news")
			{
				outcome.popupTitle = StringFromTree(child.Find(NewsParts[0]));
				outcome.popupMessage = StringFromTree(child.Find(NewsParts[1]));
				ParameterisedString news = StringFromTree(child.Find(NewsParts[2]));
				outcome.newsMessages = news != null ? new List<ParameterisedString> { news } : null;
			}
			else if (child.Valid)
			{
				effects.Add(OutcomeExpressionEditorOverlay.XMLFromTree(child));
			}
		}
		return effects;
	}

	/// <summary>The effects, then the outcome's popup and news as one node when it has either.</summary>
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
			root.Children.Add(NewsNode(outcome.popupTitle, outcome.popupMessage, news));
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

	/// <summary>A popup and news node; texts left out are empty.</summary>
	public static EventNode NewsNode(ParameterisedString title, ParameterisedString message, ParameterisedString news)
	{
		ParameterisedString[] texts = { title, message, news };
		EventNode node = new EventNode("function", "news");
		for (int i = 0; i < NewsParts.Length; i++)
		{
			EventNode text = new EventNode("literal", texts[i] != null ? texts[i].text : "", null, "text");
			node.Children.Add(new EventNode("parameter.string", null, new List<EventNode> { text }, NewsParts[i]));
		}
		return node;
	}

	private static ParameterisedString StringFromTree(EventNode node)
	{
		string text = node.Find("text").Data;
		return string.IsNullOrEmpty(text) ? null : new ParameterisedString(text);
	}
}
