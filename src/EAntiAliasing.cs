/// <summary>
/// Multisample anti-aliasing level. The value is the sample count given to
/// QualitySettings.antiAliasing; the names are shown through the "FE_Options_" + name strings.
/// </summary>
public enum EAntiAliasing
{
	AA_0 = 0,
	AA_2 = 2,
	AA_4 = 4,
	AA_8 = 8
}
