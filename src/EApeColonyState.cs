/// <summary>
/// State of the Simian Flu ape colony in a country. Crosses to the native simulation as an int, so
/// the order of the values is part of the data layout.
/// </summary>
public enum EApeColonyState
{
	APE_COLONY_NONE,
	APE_COLONY_ACTIVE,
	APE_COLONY_DESTROYED
}
