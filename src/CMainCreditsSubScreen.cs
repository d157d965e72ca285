/*
 * Scrolls two stacked credit blocks upward without end inside a clipping panel. Initialise records
 * their start positions, and SetActive restores them and asks the tables to lay out again. Start
 * takes the offset between the blocks and the height at which a block has left the view. Update
 * then moves both blocks each frame and puts any block past that height back behind the other.
 */
using UnityEngine;

public class CMainCreditsSubScreen : CMainSubScreen
{
	public GameObject mpCreditParent;

	public GameObject mpCreditParent2;

	public UITable mpContainerTable;

	public UIPanel clippingPanel;

	private Vector3 origPos1;

	private Vector3 origPos2;

	private Vector3 mResetPosition;

	private float loopPoint;

	public override void Initialise()
	{
		base.Initialise();
		this.origPos1 = this.mpCreditParent.transform.localPosition;
		this.origPos2 = this.mpCreditParent2.transform.localPosition;
	}

	public override void SetActive(bool b)
	{
		base.SetActive(b);
		if (b)
		{
			this.mpCreditParent.transform.localPosition = this.origPos1;
			this.mpCreditParent2.transform.localPosition = this.origPos2;
			this.mpCreditParent.GetComponent<UITable>().repositionNow = true;
			this.mpCreditParent2.GetComponent<UITable>().repositionNow = true;
			this.mpContainerTable.repositionNow = true;
		}
	}

	private void Start()
	{
		this.mResetPosition = this.mpCreditParent2.transform.localPosition - this.mpCreditParent.transform.localPosition;
		// For example, if block 2 starts at y = -1000 and the clip height is 600, a block wraps
		// once its y exceeds 1600.
		this.loopPoint = -this.mpCreditParent2.transform.localPosition.y + this.clippingPanel.clipRange.w;
		Debug.Log("LOOP AT: " + this.loopPoint);
	}

	private void Update()
	{
		float num = 1f;
		if (Input.GetKey(KeyCode.LeftShift))
		{
			// Holding left Shift scrolls four times faster, at 200 instead of 50 units per second.
			num = 4f;
		}
		Vector3 localPosition = this.mpCreditParent.transform.localPosition;
		Vector3 localPosition2 = this.mpCreditParent2.transform.localPosition;
		localPosition.y += Time.deltaTime * 50f * num;
		localPosition2.y += Time.deltaTime * 50f * num;
		this.mpCreditParent.transform.localPosition = localPosition;
		this.mpCreditParent2.transform.localPosition = localPosition2;
		if (localPosition.y > this.loopPoint)
		{
			// The offset keeps its sign from Start: with block 1 at y 0 and block 2 at -1000, the
			// wrapped block lands 1000 below the other block.
			this.mpCreditParent.transform.localPosition = this.mResetPosition + this.mpCreditParent2.transform.localPosition;
		}
		if (localPosition2.y > this.loopPoint)
		{
			this.mpCreditParent2.transform.localPosition = this.mResetPosition + this.mpCreditParent.transform.localPosition;
		}
	}
}
