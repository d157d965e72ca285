/// <summary>
/// Vertical sync choice. The value is the engine's vSyncCount (QualitySettings.vSyncCount).
/// </summary>
public enum EVSync
{
	Off = 0,
	On = 1
}
