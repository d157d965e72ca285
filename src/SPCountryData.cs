using System.Runtime.InteropServices;

/// <summary>
/// The single-player country record shared with the simulation (SPCountry.mData, passed with the
/// disease and local disease records to SPDiseaseExternal.DiseaseCountryUpdate). Fields are laid
/// out in declaration order, after those of CountryRecord, with 8-byte packing and Unicode strings,
/// so adding, removing or reordering a field changes the memory layout other code may rely on;
/// append rather than insert.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
public class SPCountryData : CountryRecord
{
	public float deadPercent;

	public float infectedPercent;

	public float zombiePercent;

	public float healthyPercent;

	public float totalSeverity;

	/// <summary>
	/// Starts at 1, full public order.
	/// </summary>
	public float publicOrder = 1f;

	public float importance;

	public float medicalBudget;

	public float basePopulationDensity;

	public float closedBorderOpacity;

	public float govLocalInfectiousness;

	public float govLocalCorpseTransmission;

	public float govLocalLethality;

	public float govLocalSeverity;

	public float govPublicOrder;

	public float govLocalApeInfectiousness;

	public float govLocalApeLethality;

	public float localHumanCombatStrength;

	public float localHumanCombatStrengthMax;

	public float battleVictoryCount;

	public float labDayCount;

	public float labCapacity;

	public float labDailyResearch;

	public float localDanger;
}
