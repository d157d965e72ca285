/// <summary>
/// Vampire variant of the government actions screen, with no additions.
/// </summary>
public class CGovActionsVampire : CGovActionsBase
{
}
