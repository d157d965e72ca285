/// <summary>
/// An on/off option as the options screen shows it. Off is 0, so selector index 1 means On.
/// </summary>
public enum EState
{
	Off = 0,
	On = 1
}
