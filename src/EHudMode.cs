/// <summary>
/// What a click on the map does in the HUD: Normal selects countries; the other modes aim an
/// ability, a gem or a unit that the player picked.
/// </summary>
public enum EHudMode
{
	Normal,
	Reanimate,
	SelectHorde,
	SendHorde,
	SelectApeHorde,
	ApeCreateColony,
	ApeRampage,
	SelectUnscheduledFlight,
	ImmuneShock,
	BenignMimic,
	InfectBoost,
	LethalBoost,
	NukeStrike,
	BloodRage,
	SelectVampire,
	SendVampire,
	CreateCastle,
	SendInvestigationTeam,
	SendShelter,
	RaisePriority,
	EconomicSupport,
	Neurax,
	PlaceGem
}
