using UnityEngine;

/// <summary>
/// Implementation for tec management screen where no setting is done in the file, because it's not neeed in the game code.
/// </summary>
public class CTransmissionScreen : TechManagementScreen
{
    /// <summary>
    /// Adds nothing to the TechManagementScreen initialisation.
    /// </summary>
    public override void Initialise()
    {
        base.Initialise();
    }
}
