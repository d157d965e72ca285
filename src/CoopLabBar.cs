/*
 * Drives the co-op lab bar for two diseases: the local player's (p1) and the other one (p2). Setup
 * must run before Refresh, because it picks both diseases and the world that Refresh reads.
 * Refresh then sets every part of the bar from the current world and disease state: the expand
 * state, the lab slots, the icon, the attention markers, the cured and dead markers, the
 * destroyed-lab counters and the tooltips. The attention logic remembers each disease's previous
 * priority between calls, so its result depends on earlier Refresh calls.
 */
using UnityEngine;

public class CoopLabBar : MonoBehaviour
{
	/// <summary>
	/// How many steps before world.minCountForLab the incoming-lab highlight starts; see Refresh.
	/// </summary>
	public int labWarningDays = 5;

	/// <summary>
	/// Largest gap below the leading disease's globalPriority within which a rising trailing
	/// disease gets a flashing attention marker.
	/// </summary>
	public float globalPriorityDiffForTransition = 0.15f;

	public GameObject labIcon;

	public UISprite labIconSprite;

	public GameObject labNone;

	public Animator expandAnimator;

	public Animator highlightAnimator;

	/// <summary>
	/// Indexed 0 to 2 by UpdateLabDisplay, so each array needs at least three entries.
	/// </summary>
	public Animator[] p1LabAnimators;

	public Animator[] p2LabAnimators;

	public Animator p1AttentionAnimator;

	public Animator p2AttentionAnimator;

	public Animator p1CuredAnimator;

	public Animator p2CuredAnimator;

	public Animator p1DeadAnimator;

	public Animator p2DeadAnimator;

	public GameObject p1DestroyedLabGameObject;

	public GameObject p2DestroyedLabGameObject;

	public UILabel p1DestroyedLabCounter;

	public UILabel p2DestroyedLabCounter;

	public UILabel p1ActiveLabCounter;

	public UILabel p2ActiveLabCounter;

	[Header("Tooltips")]
	public TooltipObject nextLabTooltip;

	public TooltipObject p1CuredLabsTooltip;

	public TooltipObject p2CuredLabsTooltip;

	public TooltipObject p1DestroyedLabsTooltip;
	public TooltipObject p2DestroyedLabsTooltip;

	private CoopDisease p1Disease;

	private CoopDisease p2Disease;

	private CoopWorld world;

	/// <summary>
	/// Last globalPriority value seen for each disease, compared on every refresh to detect a
	/// change.
	/// </summary>
	private float p1LastGlobalPriority;

	private float p2LastGlobalPriority;

	/// <summary>
	/// The value held before the most recent change; a current priority above it counts as rising
	/// until the priority changes again.
	/// </summary>
	private float p1LastDiffGlobalPriority;
	private float p2LastDiffGlobalPriority;

	public void Setup()
	{
		// p2 is whichever of the first two world diseases is not the local one, so the world must
		// hold at least two diseases.
		p1Disease = (CoopDisease)CNetworkManager.network.LocalPlayerInfo.disease;
		p2Disease = ((p1Disease == World.instance.diseases[0]) ? ((CoopDisease)World.instance.diseases[1]) : ((CoopDisease)World.instance.diseases[0]));
		world = (CoopWorld)World.instance;
		// Resetting the history makes the first nonzero priority count as rising.
		p1LastGlobalPriority = 0f;
		p2LastGlobalPriority = 0f;
		p1LastDiffGlobalPriority = 0f;
		p2LastDiffGlobalPriority = 0f;
		base.gameObject.SetActive(true);
		Refresh();
	}

	public void Refresh()
	{
		// The bar expands as soon as either disease has been noticed.
		expandAnimator.SetBool("Expanded", p1Disease.diseaseNoticed || p2Disease.diseaseNoticed);
		// Highlights the next lab only when its disease is set and the shared counter is close to
		// the threshold. For example, with minCountForLab 20 and labWarningDays 5, a counter of 16
		// or more qualifies.
		if (world.labPriorityDisease != null && world.coopLabCounter > world.minCountForLab - labWarningDays)
		{
			highlightAnimator.SetBool("HighlightP1", world.labPriorityDisease == p1Disease);
			highlightAnimator.SetBool("HighlightP2", world.labPriorityDisease == p2Disease);
			UpdateLabDisplay(p1Disease, p1Disease.coopLabCounter, world.labPriorityDisease == p1Disease);
			UpdateLabDisplay(p2Disease, p2Disease.coopLabCounter, world.labPriorityDisease == p2Disease);
		}
		else
		{
			highlightAnimator.SetBool("HighlightP1", false);
			highlightAnimator.SetBool("HighlightP2", false);
			// Outside the warning window, neither side shows an incoming slot.
			UpdateLabDisplay(p1Disease, p1Disease.coopLabCounter);
			UpdateLabDisplay(p2Disease, p2Disease.coopLabCounter);
		}
		if (world.labPriorityDisease != null)
		{
			labNone.SetActive(false);
			labIcon.SetActive(true);
			labIconSprite.spriteName = ((world.labPriorityDisease == p1Disease) ? "MP_CO_Lab_P1" : "MP_CO_Lab_P2");
		}
		else
		{
			labIcon.SetActive(false);
			labNone.SetActive(true);
		}
		UpdateAttentionIndicators();
		p1CuredAnimator.SetBool("Cured", p1Disease.isDefeated && p1Disease.defeatType == Disease.EDefeatType.CURED);
		p2CuredAnimator.SetBool("Cured", p2Disease.isDefeated && p2Disease.defeatType == Disease.EDefeatType.CURED);
		p1DeadAnimator.SetBool("Dead", p1Disease.isDefeated && p1Disease.defeatType == Disease.EDefeatType.DEAD);
		p2DeadAnimator.SetBool("Dead", p2Disease.isDefeated && p2Disease.defeatType == Disease.EDefeatType.DEAD);
		// Calls SetActive only when the wanted state differs from the current one.
		if (p1DestroyedLabGameObject.activeSelf != p1Disease.coopLabsDestroyed > 0)
		{
			p1DestroyedLabGameObject.SetActive(p1Disease.coopLabsDestroyed > 0);
		}
		if (p2DestroyedLabGameObject.activeSelf != p2Disease.coopLabsDestroyed > 0)
		{
			p2DestroyedLabGameObject.SetActive(p2Disease.coopLabsDestroyed > 0);
		}
		// The count text is written only while the marker is visible in the hierarchy.
		if (p1DestroyedLabGameObject.activeInHierarchy)
		{
			p1DestroyedLabCounter.SetText(p1Disease.coopLabsDestroyed + "X");
		}
		if (p2DestroyedLabGameObject.activeInHierarchy)
		{
			p2DestroyedLabCounter.SetText(p2Disease.coopLabsDestroyed + "X");
		}
		UpdateTooltips();
	}

	/// <summary>
	/// Shows up to three lab slots, and a count label once there are more than three labs. Slots
	/// below labCount plus one incoming slot are shown, and the slot at index labCount is flagged
	/// Incoming. For example, 2 labs with one incoming show slots 0 to 2, with slot 2 incoming. 3
	/// labs with one incoming show all three, none of them incoming. 4 labs show only slot 0 and
	/// the label "4X".
	/// </summary>
	private void UpdateLabDisplay(CoopDisease disease, int labCount, bool incomingLab = false)
	{
		bool countAsText = labCount > 3;
		for (int i = 0; i < 3; i++)
		{
			// Convert.ToInt32 adds one extra slot when a lab is incoming.
			bool slotShown = (countAsText ? (i == 0) : (i < labCount + System.Convert.ToInt32(incomingLab)));
			bool slotIncoming = incomingLab && labCount < 3 && i == labCount;
			if (disease == p1Disease)
			{
				p1LabAnimators[i].gameObject.SetActive(slotShown);
				if (slotShown)
				{
					p1LabAnimators[i].SetBool("Incoming", slotIncoming);
				}
			}
			else
			{
				p2LabAnimators[i].gameObject.SetActive(slotShown);
				if (slotShown)
				{
					p2LabAnimators[i].SetBool("Incoming", slotIncoming);
				}
			}
		}
		((disease == p1Disease) ? p1ActiveLabCounter : p2ActiveLabCounter).SetText(countAsText ? (labCount + "X") : "");
	}

	/// <summary>
	/// Picks which disease's attention marker is steady and which one flashes. When both diseases
	/// are noticed, the one with the higher priority is steady, unless it is defeated; then the
	/// other one is steady. The lower one flashes only if it is rising and within the transition
	/// gap. If only one disease is noticed and not defeated, only its marker is on. In any other
	/// case the animators are left as they were.
	/// </summary>
	private void UpdateAttentionIndicators()
	{
		// Only a real change shifts the history, so the rising flag persists across refreshes in
		// which the priority stays the same.
		if (p1Disease.globalPriority != p1LastGlobalPriority)
		{
			p1LastDiffGlobalPriority = p1LastGlobalPriority;
			p1LastGlobalPriority = p1Disease.globalPriority;
		}
		if (p2Disease.globalPriority != p2LastGlobalPriority)
		{
			p2LastDiffGlobalPriority = p2LastGlobalPriority;
			p2LastGlobalPriority = p2Disease.globalPriority;
		}
		bool p1Rising = p1Disease.globalPriority > p1LastDiffGlobalPriority;
		bool p2Rising = p2Disease.globalPriority > p2LastDiffGlobalPriority;
		if (p1Disease.diseaseNoticed && p2Disease.diseaseNoticed)
		{
			if (p1Disease.globalPriority > p2Disease.globalPriority)
			{
				if (!p1Disease.isDefeated)
				{
					p1AttentionAnimator.SetBool("On", value: true);
					p1AttentionAnimator.SetBool("Flashing", value: false);
					// Example: with p1 at 0.5 and a gap of 0.15, the threshold is 0.35. A rising
					// p2 at 0.4 flashes, and a p2 at 0.3 is off. Max keeps the threshold at or
					// above zero.
					if (p2Rising && p2Disease.globalPriority > Mathf.Max(0f, p1Disease.globalPriority - globalPriorityDiffForTransition))
					{
						p2AttentionAnimator.SetBool("On", value: true);
						p2AttentionAnimator.SetBool("Flashing", value: true);
					}
					else
					{
						p2AttentionAnimator.SetBool("On", value: false);
					}
				}
				else
				{
					p1AttentionAnimator.SetBool("On", value: false);
					p2AttentionAnimator.SetBool("On", value: true);
					p2AttentionAnimator.SetBool("Flashing", value: false);
				}
			}
			else if (p1Disease.globalPriority < p2Disease.globalPriority)
			{
				if (!p2Disease.isDefeated)
				{
					p2AttentionAnimator.SetBool("On", value: true);
					p2AttentionAnimator.SetBool("Flashing", value: false);
					if (p1Rising && p1Disease.globalPriority > Mathf.Max(0f, p2Disease.globalPriority - globalPriorityDiffForTransition))
					{
						p1AttentionAnimator.SetBool("On", value: true);
						p1AttentionAnimator.SetBool("Flashing", value: true);
					}
					else
					{
						p1AttentionAnimator.SetBool("On", value: false);
					}
				}
				else
				{
					p2AttentionAnimator.SetBool("On", value: false);
					p1AttentionAnimator.SetBool("On", value: true);
					p1AttentionAnimator.SetBool("Flashing", value: false);
				}
			}
			else if (world.labPriorityDisease != null)
			{
				if (world.labPriorityDisease == p1Disease)
				{
					p1AttentionAnimator.SetBool("On", value: true);
					p1AttentionAnimator.SetBool("Flashing", value: false);
					if (p2Rising)
					{
						p2AttentionAnimator.SetBool("On", value: true);
						p2AttentionAnimator.SetBool("Flashing", value: true);
					}
					else
					{
						p2AttentionAnimator.SetBool("On", value: false);
					}
				}
				else
				{
					p2AttentionAnimator.SetBool("On", value: true);
					p2AttentionAnimator.SetBool("Flashing", value: false);
					if (p1Rising)
					{
						p1AttentionAnimator.SetBool("On", value: true);
						p1AttentionAnimator.SetBool("Flashing", value: true);
					}
					else
					{
						p1AttentionAnimator.SetBool("On", value: false);
					}
				}
			}
			else
			{
				p1AttentionAnimator.SetBool("On", value: false);
				p2AttentionAnimator.SetBool("On", value: false);
			}
		}
		else if (p1Disease.diseaseNoticed && !p1Disease.isDefeated)
		{
			p2AttentionAnimator.SetBool("On", value: false);
			p1AttentionAnimator.SetBool("On", value: true);
			p1AttentionAnimator.SetBool("Flashing", value: false);
		}
		else if (p2Disease.diseaseNoticed && !p2Disease.isDefeated)
		{
			p1AttentionAnimator.SetBool("On", value: false);
			p2AttentionAnimator.SetBool("On", value: true);
			p2AttentionAnimator.SetBool("Flashing", value: false);
		}
	}

	/// <summary>
	/// Sets the localisation tags and variables of each tooltip, but only for tooltips whose
	/// objects are active in the hierarchy.
	/// </summary>
	private void UpdateTooltips()
	{
		if (nextLabTooltip.gameObject.activeInHierarchy)
		{
			if (world.labPriorityDisease == null)
			{
				// With no lab priority disease, the tooltip uses the "both" text and sets no name
				// variable.
				nextLabTooltip.LocalisationTag = "IG_MouseOver_Help_Coop_Bar_Cure_Both_Next";
			}
			else if (world.labPriorityDisease == p1Disease)
			{
				nextLabTooltip.Variables["s"] = p1Disease.name;
				nextLabTooltip.LocalisationTag = "IG_MouseOver_Help_Coop_Bar_Cure_One_Next";
			}
			else
			{
				nextLabTooltip.Variables["s"] = p2Disease.name;
				nextLabTooltip.LocalisationTag = "IG_MouseOver_Help_Coop_Bar_Cure_One_Next";
			}
		}
		if (p1CuredLabsTooltip.gameObject.activeInHierarchy)
		{
			// A defeated disease shows its cured or dead text. All other defeat types fall into
			// the dead branch.
			if (p1Disease.isDefeated)
			{
				p1CuredLabsTooltip.Variables["s"] = p1Disease.name;
				if (p1Disease.defeatType == Disease.EDefeatType.CURED)
				{
					p1CuredLabsTooltip.LocalisationTag = "IG_MouseOver_Help_Coop_Bar_Cured";
				}
				else
				{
					p1CuredLabsTooltip.LocalisationTag = "IG_MouseOver_Help_Coop_Bar_Dead";
				}
			}
			else
			{
				p1CuredLabsTooltip.Variables["labs"] = p1Disease.coopLabCounter.ToString();
				p1CuredLabsTooltip.Variables["disease"] = p1Disease.name;
				p1CuredLabsTooltip.Variables["s"] = p1Disease.name;
				// Chooses the none, singular or plural text from the lab count, which is also
				// passed in as the "labs" variable.
				if (p1Disease.coopLabCounter == 0)
				{
					p1CuredLabsTooltip.LocalisationTag = "IG_MouseOver_Help_Coop_Bar_Cure_None";
				}
				else if (p1Disease.coopLabCounter == 1)
				{
					p1CuredLabsTooltip.LocalisationTag = "IG_MouseOver_Help_Coop_Bar_Cure_Singular_Now";
				}
				else
				{
					p1CuredLabsTooltip.LocalisationTag = "IG_MouseOver_Help_Coop_Bar_Cure_One_Now";
				}
			}
		}
		if (p2CuredLabsTooltip.gameObject.activeInHierarchy)
		{
			if (p2Disease.isDefeated)
			{
				p2CuredLabsTooltip.Variables["s"] = p2Disease.name;
				if (p2Disease.defeatType == Disease.EDefeatType.CURED)
				{
					p2CuredLabsTooltip.LocalisationTag = "IG_MouseOver_Help_Coop_Bar_Cured";
				}
				else
				{
					p2CuredLabsTooltip.LocalisationTag = "IG_MouseOver_Help_Coop_Bar_Dead";
				}
			}
			else
			{
				p2CuredLabsTooltip.Variables["labs"] = p2Disease.coopLabCounter.ToString();
				p2CuredLabsTooltip.Variables["disease"] = p2Disease.name;
				p2CuredLabsTooltip.Variables["s"] = p2Disease.name;
				if (p2Disease.coopLabCounter == 0)
				{
					p2CuredLabsTooltip.LocalisationTag = "IG_MouseOver_Help_Coop_Bar_Cure_None";
				}
				else if (p2Disease.coopLabCounter == 1)
				{
					p2CuredLabsTooltip.LocalisationTag = "IG_MouseOver_Help_Coop_Bar_Cure_Singular_Now";
				}
				else
				{
					p2CuredLabsTooltip.LocalisationTag = "IG_MouseOver_Help_Coop_Bar_Cure_One_Now";
				}
			}
		}
		// The destroyed-lab tooltips are updated whenever the matching cured-labs tooltip is
		// active.
		if (p1CuredLabsTooltip.gameObject.activeInHierarchy)
		{
			p1DestroyedLabsTooltip.Variables["s"] = p1Disease.coopLabsDestroyed.ToString();
			p1DestroyedLabsTooltip.LocalisationTag = "IG_MouseOver_Help_Coop_Bar_Cure_Destroyed";
		}
		if (p2CuredLabsTooltip.gameObject.activeInHierarchy)
		{
			p2DestroyedLabsTooltip.Variables["s"] = p2Disease.coopLabsDestroyed.ToString();
			p2DestroyedLabsTooltip.LocalisationTag = "IG_MouseOver_Help_Coop_Bar_Cure_Destroyed";
		}
	}
}
