/// <summary>
/// What the other players know about a nexus marker on the map.
/// </summary>
public enum NexusStatus
{
	Hidden,
	Found,
	Destroyed
}
