global using EAbilityType = AbilityTypes.EAbilityType;

/// <summary>
/// Holds the one enum of active abilities that the code names as EAbilityType,
/// Disease.EAbilityType and World.EAbilityType: Disease and World derive from it.
/// </summary>
public abstract class AbilityTypes
{
	/// <summary>
	/// The active abilities, in the order the HUD shows their buttons; neurax, help and bubble
	/// are carried out by the world only.
	/// </summary>
	public enum EAbilityType
	{
		reanimate,
		zombie_horde,
		move,
		create_colony,
		rampage,
		unscheduled_flight,
		immune_shock,
		benign_mimic,
		infect_boost,
		lethal_boost,
		nuke,
		bloodrage,
		vampiretravel,
		castle,
		investigation_team,
		raise_priority,
		economic_support,
		neurax,
		help,
		bubble
	}
}
