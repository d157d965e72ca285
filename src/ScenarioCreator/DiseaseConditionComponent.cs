using UnityEngine;

/// <summary>
/// Shared base for the condition and outcome marker components below.
/// </summary>
public class ComponentBase : MonoBehaviour
{
    public static CEventScreen eventScreen;

    void Awake()
    {
        // The path must exist, or GetComponent is called on null and throws. Each instance's Awake
        // repeats this lookup into the one static field.
        eventScreen = GameObject.Find("UI Root (2D)/Camera/Event_Panel").GetComponent<CEventScreen>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}

/// <summary>
/// These subclasses add no members. Only their type tells them apart, and each inherits the shared
/// event screen lookup.
/// </summary>
public class DiseaseConditionComponent : ComponentBase { }
public class Events_Fired : ComponentBase { }
public class Events_Not_Fired : ComponentBase { }
public class Recent_EventCounter : ComponentBase { }
public class TechResearched : ComponentBase { }
public class CureCompletePercent : ComponentBase { }
public class GlobalAwareness : ComponentBase { }
public class GlobalDeadPercent : ComponentBase { }
public class GlobalInfectedPercent : ComponentBase { }
public class GlobalSeverity : ComponentBase { }
public class InfectedCountryCount : ComponentBase { }
public class InfectedDeadPercent : ComponentBase { }
public class PublicOrderAverage : ComponentBase { }
public class Countries : ComponentBase { }
public class CureResearchAllocation : ComponentBase { }
public class IsNexus : ComponentBase { }
public class LocalInfectedPercent : ComponentBase { }
public class LocalPriority : ComponentBase { }
public class PublicOrder : ComponentBase { }
public class TypeVariation : ComponentBase { }
public class CureBaseMultiplier : ComponentBase { }
public class GlobalAirRate : ComponentBase { }
public class GlobalInfectiousnessMax : ComponentBase { }
public class GlobalLandRate : ComponentBase { }
public class GlobalLethalityMax : ComponentBase { }
public class GlobalSeaRate : ComponentBase { }
public class GlobalSeverityMax : ComponentBase { }
public class ResearchInefficiencyMultiplier : ComponentBase { }
public class DeadPopulationOverride : ComponentBase { }
public class GovLocalInfectiousness : ComponentBase { }
public class GovLocalLethality : ComponentBase { }
public class GovLocalSeverity : ComponentBase { }
public class GovPublicOrder : ComponentBase { }
public class InfectedPopulationOverride : ComponentBase { }
