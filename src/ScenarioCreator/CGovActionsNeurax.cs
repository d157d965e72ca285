/// <summary>
/// Neurax variant of the government actions screen, with no extra fields or behaviour.
/// </summary>
public class CGovActionsNeurax : CGovActionsBase
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
