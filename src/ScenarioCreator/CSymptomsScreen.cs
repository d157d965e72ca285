using UnityEngine;

/// <summary>
/// Implementation of TechManagementScreen, to get it to work as a symptom screen. 
/// </summary>
public class CSymptomsScreen : TechManagementScreen
{
    /// <summary>
    /// Adds nothing to the TechManagementScreen initialisation.
    /// </summary>
    public override void Initialise()
	{
        base.Initialise();
    }
}
