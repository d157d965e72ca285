/*
 * Moves the inherited stage counter up or down by one as points are spent or refunded, within a
 * window that Setup opens at 1 to zombieActiveState minus one (1 to 3 by default). The
 * cytopathic_reanimation tech jumps straight to zombieActiveState and widens the window to the
 * length of costBounds. The screen refreshes only when the stage has changed.
 */
using UnityEngine;

public class CDiseaseNecroaSubScreen : CDiseaseNeuraxSubScreen
{
    public int zombieActiveState = 4;
    int currentMin;
    int currentMax;

    public override void Setup()
    {
        base.Setup();
        currentMin = 1;
        currentMax = zombieActiveState - 1;
    }

    public override void ForceRefresh()
    {
        Setup();
        Refresh();
    }

    public override void EvolveTech(Disease d, Technology tech, bool devolve, int cost)
    {
        int oldState = currentStage;
        if (tech.id == "cytopathic_reanimation")
        {
            currentMin = zombieActiveState;
            currentMax = costBounds.Length;
            currentStage = zombieActiveState;
            
        }
        else if (devolve)
        {
            if (currentStage >= currentMin + 1 && cost < costBounds[currentStage - 1])
            {
                currentStage--;
            }
        }
        else
        {
            if (currentStage < currentMax)
            {
                if (currentStage < costBounds.Length)
                {
                    if (cost >= costBounds[currentStage])
                    {
                        currentStage++;
                    }
                }
            }
        }
        if (oldState != currentStage)
        {
            Debug.Log("STAGE: " + currentStage);
            Refresh();
        }
    }
}
