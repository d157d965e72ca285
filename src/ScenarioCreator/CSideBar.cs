using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Refreshes the sections of the sidebar UI as needed
/// Controls visibility and flow.
/// Singleton
/// </summary>
public class CSideBar : CGameScreen
{
    public GameObject diseaseSection;
    public GameObject worldSection;
    public GameObject governmentSection;
    public GameObject eventsSection;
    public GameObject scenarioButton;

    public UITable govactionsTable;
    public UITable SidebarTable;

    public List<DiseaseObject> diseaseObjects;

    public static CSideBar instance;
    private void Awake()
    {
        instance = this;
    }

    public override void Initialise()
    {
        instance = this;
    }

    /// <summary>
    /// Sets the world section active
    /// </summary>
    public void SetWorldActive(bool b)
    {
        SetActive(worldSection, b);
    }

    /// <summary>
    /// Sets the disease section active
    /// </summary>
    public void SetDiseaseActive(bool b)
    {
        SetActive(diseaseSection, b);
    }

    /// <summary>
    /// Sets the government section active
    /// </summary>
    public void SetGovernmentActive(bool active)
    {
        SetActive(governmentSection, active);

        // Sections are recomputed only when shown, because they depend on the scenario's disease
        // types at that moment.
        if(active)
        {
            SetGovernmentSections();
        }
    }

    /// <summary>
    /// Recomputes which disease-specific objects show for the current scenario's disease types.
    /// objects with allTypes always show. Inactive objects keep whatever end sprite they had
    /// before.
    /// </summary>
    public void SetGovernmentSections()
    {
        HashSet<Disease.EDiseaseType> diseases = ScenarioCreatorAPI.Instance.ScenarioData.GetDiseaseTypes();

        int count = 0;
        foreach (DiseaseObject diseaseObject in diseaseObjects)
        {
            bool isActive = diseaseObject.allTypes || (diseaseObject.HasTypes(diseases));
            diseaseObject.IsActive = isActive;

            if (isActive)
            {
                count++;
            }
        }

        // We need another for loop to tell all (is) activated diseases which one is the last one
        int counter = 0;
        foreach (DiseaseObject diseaseObject in diseaseObjects)
        {
            if (diseaseObject.IsActive)
            {
                // Only the last active object gets the end sprite. With 3 active objects, counter
                // runs 0, 1, 2 and only the one at 2 (count - 1) is marked.
                diseaseObject.SetIsEndButton(counter == (count - 1));
                counter++;
            }
        }

        govactionsTable.Reposition();
        SidebarTable.Reposition();
    }
    
    /// <summary>
    /// The table is repositioned after every visibility change so the sidebar closes or opens the
    /// gap.
    /// </summary>
    public void SetActive(GameObject section, bool active)
    {
        section.SetActive(active);
        SidebarTable.Reposition();
    }

}
