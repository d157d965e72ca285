/// <summary>How an event effect combines its value with the map entry it names (ParameterEffect.mapReference).</summary>
public enum EMapOp
{
	NONE
}
