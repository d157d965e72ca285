/*
 * Connects four outcome buttons to the matching add handlers on an outcome panel, and enables the
 * else-if and else buttons only when the panel reports ElsesValid.
 */
using UnityEngine;

public class AddOutcomeMenu : MonoBehaviour
{
	
	public UIButton addAlwaysOutcomeButton;
	public UIButton addIfOutcomeButton;
	public UIButton addElseIfOutcomeButton;
	public UIButton addElseOutcomeButton;
	public OutcomePanel outcomePanel;

	public void Awake()
	{
		addElseIfOutcomeButton.isEnabled = outcomePanel.ElsesValid;
		addElseOutcomeButton.isEnabled = outcomePanel.ElsesValid;
	}

	public void OnEnable()
	{
		addElseIfOutcomeButton.isEnabled = outcomePanel.ElsesValid;
		addElseOutcomeButton.isEnabled = outcomePanel.ElsesValid;
	}
	
	/// <summary>
	/// Click handlers are registered once here, so re-enabling the menu refreshes the button state
	/// through OnEnable without adding the delegates again.
	/// </summary>
	void Start()
	{
		EventDelegate.Add(addAlwaysOutcomeButton.onClick, outcomePanel.ClickedAddAlways);
		EventDelegate.Add(addIfOutcomeButton.onClick, outcomePanel.ClickedAddIf);
		EventDelegate.Add(addElseIfOutcomeButton.onClick, outcomePanel.ClickedAddElseIf);
		EventDelegate.Add(addElseOutcomeButton.onClick, outcomePanel.ClickedAddElse);
	}
}
