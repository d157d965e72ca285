/// <summary>
/// State of the co-op cure lab in a country. NONE means no lab was ever placed there, INACTIVE that
/// one was removed, DESTROYED that it was wrecked.
/// </summary>
public enum ECoopLabState
{
	NONE,
	COOP_LAB_ACTIVE,
	COOP_LAB_INACTIVE,
	COOP_LAB_DESTROYED
}
