/*
 * Plain holder of video options, with defaults AA_2, FPS_30, and On for dynamic effects, particle
 * effects and video playback.
 */
using UnityEngine;

public class CVideoSettings
{
	public int windowWidth;
	public int windowHeight;
	public EWindowedType windowMode;
	public AnisotropicFiltering anisotropicFiltering;
	public EVSync vSync;
	public EAntiAliasing msaaLevel = EAntiAliasing.AA_2;
	public ETargetFPS targetFps = ETargetFPS.FPS_30;
	public EState dynamicEffects = EState.On;
	public EState particleEffects = EState.On;
	public EState playVideo = EState.On;
}
