/// <summary>
/// A screen with no behaviour beyond the base CGameScreen lifecycle.
/// </summary>
public class CEditEventScreen : CGameScreen
{
}
