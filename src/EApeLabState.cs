/// <summary>
/// State of the Simian Flu ape lab in a country. Crosses to the native simulation as an int, so the
/// order of the values is part of the data layout.
/// </summary>
public enum EApeLabState
{
	APE_LAB_NONE,
	APE_LAB_ACTIVE,
	APE_LAB_DESTROYED
}
