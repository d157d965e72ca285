using UnityEngine;

/// <summary>
/// A handle in the event editor that stands for part of an event's syntax tree: its label shows
/// which part (a block's dotted label, or the summary of what it holds).
/// </summary>
public class SyntaxHandle : MonoBehaviour
{
	[SerializeField]
	protected UILabel labelText;

	public virtual string Label
	{
		get
		{
			return name;
		}
	}

	protected virtual void Update()
	{
		labelText.text = Label;
	}
}
