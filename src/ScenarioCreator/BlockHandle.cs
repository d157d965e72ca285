/*
 * A syntax handle whose label is its block's full dotted label.
 */
using UnityEngine;

public class BlockHandle : SyntaxHandle
{
	[Header("BlockHandle UI Elements")]
	[SerializeField]
	protected Block block;
	public override string Label
	{
		get
		{
			return block.Label;
		}
	}
}
