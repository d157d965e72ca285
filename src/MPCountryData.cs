using System.Runtime.InteropServices;

/// <summary>
/// The versus country record shared with the native plugin (MPCountry.mData; MPCountryExternal,
/// MPDiseaseExternal.SetCountries). Reals are doubles as in the other versus records. Fields are
/// laid out in declaration order, after those of CountryRecord, with 8-byte packing, so adding,
/// removing or reordering a field changes the memory layout the plugin relies on; append rather
/// than insert. Flags are int fields behind bool properties and there are no strings, so the
/// record can be pinned. The co-op record (CoopCountryData) is this one with fields of its own
/// after these.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
public class MPCountryData : CountryRecord
{
	public bool doubleInfected
	{
		get
		{
			return this._doubleInfected != 0;
		}
		set
		{
			this._doubleInfected = (value ? 1 : 0);
		}
	}

	public int _doubleInfected;

	public double deadPercent;

	public double infectedPercent;

	public double zombiePercent;

	public double healthyPercent;

	public double totalSeverity;

	/// <summary>
	/// Starts at 1, full public order.
	/// </summary>
	public double publicOrder = 1.0;

	public double importance;

	public double medicalBudget;

	public double basePopulationDensity;

	public double closedBorderOpacity;

	public double govLocalInfectiousness;

	public double govLocalCorpseTransmission;

	public double govLocalLethality;

	public double govLocalSeverity;

	public double govPublicOrder;

	public double govLocalApeInfectiousness;

	public double govLocalApeLethality;

	public double localHumanCombatStrength;

	public double localHumanCombatStrengthMax;

	public double battleVictoryCount;

	public double labDayCount;

	public double labCapacity;

	public double labDailyResearch;

	public double localDanger;
}
