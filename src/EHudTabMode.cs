/// <summary>What the HUD's context bar and map show in a Simian Flu game: the humans or the apes.</summary>
public enum EHudTabMode
{
	NORMAL,
	APES
}
