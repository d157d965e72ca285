/// <summary>
/// Frame rate cap. The value is the frame rate given to Application.targetFrameRate.
/// FPS_30 is another name for T_30.
/// </summary>
public enum ETargetFPS
{
	T_30 = 30,
	FPS_30 = T_30,
	T_60 = 60
}
