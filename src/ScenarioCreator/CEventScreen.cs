using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The event editor "Event_Standard": the scenario's events one at a time, each its condition and
/// its outcome blocks (always, if / else if / else, each with its effects). The event shown is
/// written back into the scenario's GameEvents as it changes, through the blocks' syntax tree.
/// </summary>
public class CEventScreen : CGameScreen
{
	public static CEventScreen instance;

	public UIButton newEventButton;
	public UIButton deleteEventButton;
	[Tooltip("A name typed here renames the event shown")]
	public UIInput eventNameInput;
	[Tooltip("An event's name typed here shows that event")]
	public UIInput eventSelectInput;
	public UILabel eventsLabel;
	public ConditionHandle eventCondition;
	public OutcomePanel outcomePanel;
	[Tooltip("Advanced mode shows each statement's description (and, or, else if)")]
	public UIToggle advancedModeToggle;
	[Tooltip("The popup and news of the selected effect")]
	public UIInput popupTitleInput;
	public UIInput popupMessageInput;
	public UIInput newsMessageInput;
	[Tooltip("The achievement (its name) of the selected effect")]
	public UIInput achievementInput;
	[Tooltip("The end message of the selected effect")]
	public UIInput endTitleInput;
	public UIInput endTextInput;

	public Block SelectedBlock { get; private set; }

	private GameEvent current;
	private string stored;

	private void Awake()
	{
		instance = this;
	}

	public override void Initialise()
	{
		instance = this;
		outcomePanel.Initialise();
		eventCondition.Panel = outcomePanel;
		eventCondition.Initialise();
		ToggledAdvancedMode();
	}

	protected override void InitialiseUIFromData()
	{
		List<GameEvent> events = ScenarioCreatorAPI.Instance.GameEvents;
		Show(events.Contains(current) ? current : (events.Count > 0 ? events[0] : null));
	}

	public override void Exit()
	{
		Store();
		base.Exit();
	}

	/// <summary>The whole event as a tree: its condition and its outcomes.</summary>
	public static EventNode TreeFromXML(GameEvent gameEvent)
	{
		EventOutcome conditions = new EventOutcome { diseaseCondition = gameEvent.diseaseCondition, countryCondition = gameEvent.countryCondition, localCondition = gameEvent.localCondition };
		EventNode tree = new EventNode("event", gameEvent.name, new List<EventNode> { ConditionEditorOverlay.TreeFromXML(conditions), OutcomePanel.TreeFromXML(gameEvent.outcomes) });
		tree.Name = gameEvent.name;
		tree.plagueTypes = new HashSet<Disease.EDiseaseType>(gameEvent.typeCondition.types);
		tree.AdvancedEvent = !tree.Simple;
		return tree;
	}

	/// <summary>The tree's condition and outcomes written into the event.</summary>
	public static void XMLFromTree(EventNode tree, GameEvent gameEvent)
	{
		EventOutcome conditions = ConditionEditorOverlay.XMLFromTree(tree.Find("condition"));
		gameEvent.diseaseCondition = conditions.diseaseCondition;
		gameEvent.countryCondition = conditions.countryCondition;
		gameEvent.localCondition = conditions.localCondition;
		gameEvent.outcomes = OutcomePanel.XMLFromTree(tree.Find("outcomes"));
	}

	public EventNode SyntaxTree
	{
		get
		{
			return new EventNode("event", current.name, new List<EventNode> { eventCondition.SyntaxTree, outcomePanel.SyntaxTree });
		}
	}

	/// <summary>Each part of an outcome (EffectBlockContainer.Functions) and the inputs of its texts.</summary>
	private Dictionary<string, UIInput[]> FunctionInputs
	{
		get
		{
			return new Dictionary<string, UIInput[]>
			{
				{ "news", new[] { popupTitleInput, popupMessageInput, newsMessageInput } },
				{ "achievement", new[] { achievementInput } },
				{ "end", new[] { endTitleInput, endTextInput } },
			};
		}
	}

	/// <summary>The block selected; an effect's texts show in the inputs of its part.</summary>
	public void BlockSelected(Block block)
	{
		SelectedBlock = block;
		EffectBlock effect = block as EffectBlock;
		if (effect != null)
		{
			EventNode tree = effect.SyntaxTree;
			foreach (KeyValuePair<string, UIInput[]> function in FunctionInputs)
			{
				for (int i = 0; i < function.Value.Length; i++)
				{
					EventNode text = tree.Data == function.Key ? tree.Find(EffectBlockContainer.Functions[function.Key][i]) : null;
					function.Value[i].value = text != null ? text.Find("text").Data : "";
				}
			}
		}
	}

	/// <summary>The selected effect becomes the part whose text was typed (popup and news, achievement, end message), with the texts typed for it.</summary>
	private void SetFunction()
	{
		EffectBlock effect = SelectedBlock as EffectBlock;
		foreach (KeyValuePair<string, UIInput[]> function in FunctionInputs)
		{
			if (effect != null && System.Array.IndexOf(function.Value, UIInput.current) >= 0)
			{
				EAchievement achievement;
				if (function.Key == "achievement" && !System.Enum.TryParse(achievementInput.value, out achievement))
					return;
				effect.SyntaxTree = EffectBlockContainer.FunctionNode(function.Key, System.Array.ConvertAll(function.Value, input => new ParameterisedString(input.value)));
			}
		}
	}

	/// <summary>Opens the outcome editor on an effect block's assignment.</summary>
	public void EditEffect(EffectBlock effect)
	{
		((HandleEditorOverlay)CUIManager.instance.GetOverlay("Outcome_Editor")).Edit(effect.SyntaxTree, tree => effect.SyntaxTree = tree);
	}

	/// <summary>Recomputes the panels' places: the outcome panel below the condition.</summary>
	public void UpdateHeights()
	{
		outcomePanel.Top = (int)eventCondition.transform.localPosition.y - 40;
	}

	/// <summary>Advanced mode (events shown as they are, "or"s and nested ifs included) is turned off.</summary>
	public void DisableAdvancedModeToggle()
	{
		advancedModeToggle.value = false;
		ToggledAdvancedMode();
	}

	/// <summary>The event shown is read again from the scenario (its disease types were changed).</summary>
	public void ResetAdvanced()
	{
		DisableAdvancedModeToggle();
		Show(current);
	}

	/// <summary>No event is shown and nothing selected (the event editor was turned off).</summary>
	public void Reset()
	{
		current = null;
		Show(null);
	}

	/// <summary>A new scenario has no events: the screen starts empty.</summary>
	public void CreatedNewScenario()
	{
		Reset();
	}

	private void Show(GameEvent gameEvent)
	{
		current = gameEvent;
		SelectedBlock = null;
		EventNode tree = gameEvent != null ? TreeFromXML(gameEvent) : null;
		eventCondition.SyntaxTree = tree != null ? tree.Find("condition") : ConditionEditorOverlay.BlankTree;
		outcomePanel.SyntaxTree = tree != null ? tree.Find("outcomes") : new EventNode("do", null, null, "outcomes");
		eventNameInput.value = gameEvent != null ? gameEvent.name : "";
		stored = tree != null ? SyntaxTree.Structure() : null;
		List<string> names = ScenarioCreatorAPI.Instance.GameEvents.ConvertAll(e => e == current ? "[" + e.name + "]" : e.name);
		eventsLabel.text = string.Join(", ", names);
	}

	/// <summary>The event shown, written back when its tree changed.</summary>
	private void Store()
	{
		if (current == null)
			return;
		EventNode tree = SyntaxTree;
		string structure = tree.Structure();
		if (structure != stored)
		{
			XMLFromTree(tree, current);
			stored = structure;
		}
	}

	private void LateUpdate()
	{
		Store();
	}

	private void NewEvent()
	{
		Store();
		GameEvent gameEvent = new GameEvent { name = "Event " + (ScenarioCreatorAPI.Instance.GameEvents.Count + 1) };
		gameEvent.typeCondition.types.UnionWith(ScenarioCreatorAPI.Instance.ScenarioData.GetDiseaseTypes());
		ScenarioCreatorAPI.Instance.GameEvents.Add(gameEvent);
		Show(gameEvent);
	}

	private void DeleteEvent()
	{
		if (current != null)
		{
			ScenarioCreatorAPI.Instance.GameEvents.Remove(current);
			current = null;
			InitialiseUIFromData();
		}
	}

	private void Rename()
	{
		if (current != null && eventNameInput.value.Length > 0)
		{
			current.name = eventNameInput.value;
			Show(current);
		}
	}

	private void Select()
	{
		Store();
		GameEvent gameEvent = ScenarioCreatorAPI.Instance.GameEvents.Find(e => e.name == eventSelectInput.value);
		if (gameEvent != null)
			Show(gameEvent);
	}

	protected override void AddEventDelegates()
	{
		EventDelegate.Add(newEventButton.onClick, NewEvent);
		EventDelegate.Add(deleteEventButton.onClick, DeleteEvent);
		EventDelegate.Add(eventNameInput.onSubmit, Rename);
		EventDelegate.Add(eventSelectInput.onSubmit, Select);
		foreach (UIInput[] inputs in FunctionInputs.Values)
			foreach (UIInput input in inputs)
				EventDelegate.Add(input.onSubmit, SetFunction);
		EventDelegate.Add(advancedModeToggle.onChange, ToggledAdvancedMode);
	}

	protected override void RemoveEventDelegates()
	{
		EventDelegate.Remove(newEventButton.onClick, NewEvent);
		EventDelegate.Remove(deleteEventButton.onClick, DeleteEvent);
		EventDelegate.Remove(eventNameInput.onSubmit, Rename);
		EventDelegate.Remove(eventSelectInput.onSubmit, Select);
		foreach (UIInput[] inputs in FunctionInputs.Values)
			foreach (UIInput input in inputs)
				EventDelegate.Remove(input.onSubmit, SetFunction);
		EventDelegate.Remove(advancedModeToggle.onChange, ToggledAdvancedMode);
	}

	private void ToggledAdvancedMode()
	{
		outcomePanel.Blocks.Simple = !advancedModeToggle.value;
	}
}
