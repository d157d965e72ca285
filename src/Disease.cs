/// <summary>
/// A disease in the world: the base of SPDisease, MPDisease and CoopDisease.
/// </summary>
public abstract partial class Disease
{
	public enum EDiseaseType { BACTERIA, VIRUS, FUNGUS, PARASITE, PRION, NANO_VIRUS, BIO_WEAPON, NEURAX, NECROA, SIMIAN_FLU, VAMPIRE, FAKE_NEWS, CURE, DISEASEX, TUTORIAL, CURETUTORIAL, WMA }

	public enum ECheatType { NONE, IMMUNE, TURBO, SHUFFLE, LUCKY_DIP, DOUBLE_STRAIN, ADVANCE_PLANNING, FULL_SUPPORT, MAXIMUM_POWER, THE_AVENGERS, CURE_SHUFFLE, CURE_LUCKY_DIP }

	public enum ECureScenario { Cure_Standard, Cure_DiseaseX, Cure_Frozen_Virus }
}
