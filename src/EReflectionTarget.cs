/// <summary>
/// The object an event's field effect or field value reads or writes: the disease, the country,
/// or the disease's local state in the country.
/// </summary>
public enum EReflectionTarget
{
	DISEASE,
	COUNTRY,
	LOCALDISEASE
}
