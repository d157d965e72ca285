/// <summary>
/// State of a vampire castle in a country (LocalDisease.castleState). Part of the native local
/// disease record, so the order of the values is part of the data layout.
/// </summary>
public enum ECastleState
{
	CASTLE_NONE,
	CASTLE_ALIVE,
	CASTLE_DESTROYED
}
