/*
 * Keeps the or-statement button enabled only while the linked condition panel reports ElsesValid,
 * re-checking on Awake, on enable and on every frame.
 */
using UnityEngine;

public class AddConditionMenu : MonoBehaviour
{
	public UIButton addAndStatementButton;
	public UIButton addOrStatementButton;
	public ConditionPanel outcomePanel;

	public void Update()
	{
		Refresh();
	}

	public void Awake()
	{
		addOrStatementButton.isEnabled = outcomePanel.ElsesValid;
	}

	public void OnEnable()
	{
		addOrStatementButton.isEnabled = outcomePanel.ElsesValid;
	}

	public void Refresh()
	{
		addOrStatementButton.isEnabled = outcomePanel.ElsesValid;
	}
}
