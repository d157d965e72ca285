public class CEditEventScreen : CGameScreen
{
}
