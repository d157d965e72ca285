/// <summary>
/// Window mode. Only Fullscreen asks the engine for full screen; every other mode is windowed.
/// </summary>
public enum EWindowedType
{
	Fullscreen = 0,
	Windowed = 1
}
