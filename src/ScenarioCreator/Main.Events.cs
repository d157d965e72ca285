using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The event editor's part of the creator's scene: the blocks' templates (prefabs), the screen
/// "Event_Standard" with its outcome panel (the "always" and "if" blocks it holds) and its menu that
/// adds them, the condition and outcome editors' comparator menus, and the sidebar's button.
/// </summary>
public partial class Main
{
	private static readonly string[] BlockPrefabs = { "AlwaysBlock", "IfBlock", "ElseIfBlock", "ElseBlock", "EffectBlock" };

	/// <summary>Each editor's comparators: the item's name, the comparator it chooses.</summary>
	private static readonly Dictionary<string, string[,]> Comparators = new Dictionary<string, string[,]>
	{
		{ "Condition_Editor", new[,] { { "GREATER_THAN", ">" }, { "LESS_THAN", "<" }, { "EQUALS", "=" }, { "NOT_EQUAL", "≠" }, { "GREATER_THAN_OR_EQUAL", "≥" }, { "LESS_THAN_OR_EQUAL", "≤" } } },
		{ "Outcome_Editor", new[,] { { "SET", "=" }, { "PLUS", "+=" }, { "MINUS", "-=" }, { "TIMES", "*=" }, { "DIVIDED_BY", "/=" } } },
	};

	/// <summary>Made in the interface's scene load, so that the fields named after these objects link to them.</summary>
	private void BuildEventEditor()
	{
		if (!objects.ContainsKey("UI Root/Event_Standard"))
		{
			return;
		}
		foreach (string block in BlockPrefabs)
		{
			Add("Prefabs/" + block, block);
		}
		Component panel = Add("UI Root/Event_Standard/outcomePanel", "OutcomePanel");
		EngineHost.LeaveEmpty(panel, "rightClickMenu");
		EngineHost.LeaveEmpty(panel, "collapseToggle");
		SetPrefabs(Add("UI Root/Event_Standard/outcomePanel/container", "ConditionalBlockContainer"), "AlwaysBlock", "IfBlock");
		// The panel's menu adds outcome blocks; it opens from the screen's Add_Outcome tab (BuildEventMenus).
		Component menu = Add("UI Root/Event_Standard/outcomePanel/expressionMenu", "AddOutcomeMenu,ExpressionMenu");
		SetField(menu, "id", "Event_Standard_Add_Outcome");
		EngineHost.LeaveEmpty(menu, "openingButton");
		foreach (string editor in Comparators.Keys)
		{
			foreach (string field in new[] { "expressionDropdown", "outcomeDropdown", "comparatorDropdown" })
			{
				EngineHost.LeaveEmpty(objects["UI Root/" + editor].GetComponent<HandleEditorOverlay>(), field);
			}
		}
	}

	/// <summary>
	/// The tab opening the outcome panel's menu, its button adding an effect (to the selected block, or
	/// the last), and the editors' comparator menus (a tab opening
	/// each, an item a comparator), made in a scene load of their own as the menu bar is.
	/// </summary>
	private void BuildEventMenus()
	{
		Component addOutcome = Add("UI Root/Event_Standard/Add_Outcome", "UIToggle,TabItem");
		SetTabItem(addOutcome, "OpenTab", "Event_Standard_Add_Outcome", false, "button");
		SetField(objects["UI Root/Event_Standard/outcomePanel/expressionMenu"].GetComponent<TabMenu>(), "openingButton", addOutcome);
		UIButton addEffect = (UIButton)Add("UI Root/Event_Standard/addEffectButton", "UIButton");
		EventDelegate.Add(addEffect.onClick, objects["UI Root/Event_Standard/outcomePanel"].GetComponent<OutcomePanel>().ClickedAddEffect);
		foreach (KeyValuePair<string, string[,]> editor in Comparators)
		{
			string path = "UI Root/" + editor.Key;
			Component tab = Add(path + "/Comparator", "UIToggle,TabItem");
			Component menu = Add(path + "/comparatorDropdown", "TabMenu");
			SetTabItem(tab, "OpenTab", editor.Key + "_Comparators", false, "button");
			SetField(menu, "id", editor.Key + "_Comparators");
			SetField(menu, "openingButton", tab);
			List<TabItem> items = new List<TabItem>();
			for (int i = 0; i < editor.Value.GetLength(0); i++)
			{
				TabItem item = (TabItem)Add(path + "/comparatorDropdown/" + editor.Value[i, 0], "UIButton,TabItem");
				SetTabItem(item, "CallFunction", "SelectedComparator", false, "toggle");
				item.dataParams.Add(editor.Value[i, 1]);
				items.Add(item);
			}
			SetField(menu, "items", items);
			objects[path].GetComponent<HandleEditorOverlay>().comparatorDropdown = (TabMenu)menu;
		}
	}

	/// <summary>The blocks a container makes (its childBlockPrefabs), by their templates' names.</summary>
	private void SetPrefabs(Component container, params string[] blocks)
	{
		List<Block> prefabs = new List<Block>();
		foreach (string block in blocks)
		{
			prefabs.Add(objects["Prefabs/" + block].GetComponent<Block>());
		}
		typeof(BlockContainer).GetField("childBlockPrefabs", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(container, prefabs);
	}

	/// <summary>The blocks' own containers, filled in by the scene load, get the blocks they make; the sidebar's button.</summary>
	private void WireEvents()
	{
		if (!objects.ContainsKey("UI Root/Event_Standard"))
		{
			return;
		}
		foreach (string block in new[] { "AlwaysBlock", "IfBlock", "ElseIfBlock", "ElseBlock" })
		{
			SetPrefabs(objects["Prefabs/" + block].GetComponent<OutcomeBlock>().Effects, "EffectBlock");
		}
		SetPrefabs(objects["Prefabs/IfBlock"].GetComponent<IfBlock>().Elses, "ElseIfBlock", "ElseBlock");
		EngineHost.LoadScene(BuildEventMenus);
		CSideBar sidebar = objects["UI Root/Sidebar"].GetComponent<CSideBar>();
		UIButton button = (UIButton)Add(Register("UI Root/Sidebar/eventsSection", sidebar.eventsSection) + "/Events_Button", "UIButton");
		EventDelegate.Add(button.onClick, () => CUIManager.instance.SetActiveScreen("Event_Standard"));
	}
}
