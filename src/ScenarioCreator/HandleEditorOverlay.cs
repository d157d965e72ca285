using System;
using UnityEngine;

/// <summary>
/// An overlay that edits the syntax tree of a handle or block of the event editor: Edit opens it on
/// a tree, Apply hands the edited tree back and closes it, Cancel closes it.
/// </summary>
public class HandleEditorOverlay : CGameScreen
{
	public TabMenu comparatorDropdown;
	public ExpressionMenu expressionDropdown;
	public UIButton applyButton;
	public UIButton cancelButton;

	private Action<EventNode> onApply;

	public virtual EventNode SyntaxTree { get; set; }

	/// <summary>Opens the editor on a copy of the tree; apply gets the edited tree.</summary>
	public void Edit(EventNode tree, Action<EventNode> apply)
	{
		onApply = apply;
		CUIManager.instance.ShowOverlay(this);
		SyntaxTree = tree.Clone();
		Refresh();
	}

	public virtual void Refresh()
	{
	}

	/// <summary>A numeric variable: its value is an expression.</summary>
	public virtual void SetExpressionMode()
	{
	}

	public virtual void SetExpressionMode(EventNode syntaxTree)
	{
		SetExpressionMode();
	}

	/// <summary>A non-numeric variable: its value is one of its own (text, a switch, a choice).</summary>
	public virtual void SetNonNumericMode(EventVariable var = null)
	{
	}

	protected override void AddEventDelegates()
	{
		EventDelegate.Add(applyButton.onClick, Apply);
		EventDelegate.Add(cancelButton.onClick, Close);
	}

	protected override void RemoveEventDelegates()
	{
		EventDelegate.Remove(applyButton.onClick, Apply);
		EventDelegate.Remove(cancelButton.onClick, Close);
	}

	private void Apply()
	{
		onApply(SyntaxTree);
		Close();
	}

	private void Close()
	{
		CUIManager.instance.HideOverlay(this);
	}
}
