using UnityEngine;

/// <summary>
/// Implementation for Abilities screen, except that it has only one tab.
/// </summary>
public class CAbilitiesScreen : TechManagementScreen
{
    public override void Initialise()
    {
        // AbilitiesVariables is hidden before the base initialisation runs.
        AbilitiesVariables.SetActive(false);
        base.Initialise();
    }
}
