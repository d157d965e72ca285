/*
 * Drives two stage displays on a body sub-screen: one from the sum of global severity and
 * lethality maxima, one from ape intelligence. Setup resets both displays and activation
 * re-applies them. EvolveTech maps each value onto stages 1 to 7 through descending thresholds.
 */
using Assets.Scripts.Content;
using Assets.Scripts.Events;

public class CDiseaseSimianSubScreen : CDiseaseBodySubScreen
{
	public CDiseaseStage human;
	public CDiseaseStage monkey;

	public override void SetActive(bool b)
	{
		base.SetActive(b);

		if (b)
		{
			human.Set();
			monkey.Set();
		}
	}

	public override void Setup()
	{
		base.Setup();
		human.Reset();
		monkey.Reset();
	}

	public override void EvolveTech(Disease d, Technology tech, bool devolve, int cost)
	{
		int i = 1;
		// Example: a sum of 20 exceeds 18 but not 30, giving stage 4; sums of 5 or less stay at 1.
		if (d.globalSeverityMax + d.globalLethalityMax > 75)
		{
			i = 7;
		}
		else if (d.globalSeverityMax + d.globalLethalityMax > 50)
		{
			i = 6;
		}
		else if (d.globalSeverityMax + d.globalLethalityMax > 30)
		{
			i = 5;
		}
		else if (d.globalSeverityMax + d.globalLethalityMax > 18)
		{
			i = 4; 
		}
		else if (d.globalSeverityMax + d.globalLethalityMax > 10)
		{
			i = 3;
		}
		else if (d.globalSeverityMax + d.globalLethalityMax > 5)
		{
			i = 2;
		}

		// SetCurrentStage is called only when the stage actually changes.
		if (i != human.currentStage)
			human.SetCurrentStage(i);


		i = 1;
		// Example: intelligence 4 exceeds 3 but not 5, giving stage 4; 0 or below stays at 1.
		if (d.apeIntelligence > 7)
		{
			i = 7;
		}
		else if (d.apeIntelligence > 6)
		{
			i = 6;
		}
		else if (d.apeIntelligence > 5)
		{
			i = 5;
		}
		else if (d.apeIntelligence > 3)
		{
			i = 4;
		}
		else if (d.apeIntelligence > 1)
		{
			i = 3;
		}
		else if (d.apeIntelligence > 0)
		{
			i = 2;
		}

		if (i != monkey.currentStage)
			monkey.SetCurrentStage(i);
	}
}
