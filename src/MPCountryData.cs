using System.Runtime.InteropServices;

/// <summary>
/// The versus country record shared with the native plugin (MPCountry.mData; MPCountryExternal,
/// MPDiseaseExternal.SetCountries). Reals are doubles as in the other versus records. Fields are
/// laid out in declaration order with 8-byte packing, so adding, removing or reordering a field
/// changes the memory layout the plugin relies on; append rather than insert. Flags are int fields
/// behind bool properties and there are no strings, so the record can be pinned.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
public class MPCountryData
{
	/// <summary>
	/// Each bool property here is backed by an int field, reading any nonzero value as true and
	/// writing 1 or 0, which keeps the flag at a fixed four-byte size in the sequential layout.
	/// </summary>
	public bool wealthy
	{
		get
		{
			return this._wealthy != 0;
		}
		set
		{
			this._wealthy = (value ? 1 : 0);
		}
	}

	public bool poverty
	{
		get
		{
			return this._poverty != 0;
		}
		set
		{
			this._poverty = (value ? 1 : 0);
		}
	}

	public bool urban
	{
		get
		{
			return this._urban != 0;
		}
		set
		{
			this._urban = (value ? 1 : 0);
		}
	}

	public bool rural
	{
		get
		{
			return this._rural != 0;
		}
		set
		{
			this._rural = (value ? 1 : 0);
		}
	}

	public bool hot
	{
		get
		{
			return this._hot != 0;
		}
		set
		{
			this._hot = (value ? 1 : 0);
		}
	}

	public bool cold
	{
		get
		{
			return this._cold != 0;
		}
		set
		{
			this._cold = (value ? 1 : 0);
		}
	}

	public bool humid
	{
		get
		{
			return this._humid != 0;
		}
		set
		{
			this._humid = (value ? 1 : 0);
		}
	}

	public bool arid
	{
		get
		{
			return this._arid != 0;
		}
		set
		{
			this._arid = (value ? 1 : 0);
		}
	}

	public bool airport
	{
		get
		{
			return this._airport != 0;
		}
		set
		{
			this._airport = (value ? 1 : 0);
		}
	}

	public bool hasPorts
	{
		get
		{
			return this._hasPorts != 0;
		}
		set
		{
			this._hasPorts = (value ? 1 : 0);
		}
	}

	public bool isNuclear
	{
		get
		{
			return this._isNuclear != 0;
		}
		set
		{
			this._isNuclear = (value ? 1 : 0);
		}
	}

	public bool borderStatus
	{
		get
		{
			return this._borderStatus != 0;
		}
		set
		{
			this._borderStatus = (value ? 1 : 0);
		}
	}

	public bool airportStatus
	{
		get
		{
			return this._airportStatus != 0;
		}
		set
		{
			this._airportStatus = (value ? 1 : 0);
		}
	}

	public bool portStatus
	{
		get
		{
			return this._portStatus != 0;
		}
		set
		{
			this._portStatus = (value ? 1 : 0);
		}
	}

	public bool govActionsAllowed
	{
		get
		{
			return this._govActionsAllowed != 0;
		}
		set
		{
			this._govActionsAllowed = (value ? 1 : 0);
		}
	}

	public bool isDestroyed
	{
		get
		{
			return this._isDestroyed != 0;
		}
		set
		{
			this._isDestroyed = (value ? 1 : 0);
		}
	}

	public bool fortWasDestroyed
	{
		get
		{
			return this._fortWasDestroyed != 0;
		}
		set
		{
			this._fortWasDestroyed = (value ? 1 : 0);
		}
	}

	public bool fortPlaneSpawned
	{
		get
		{
			return this._fortPlaneSpawned != 0;
		}
		set
		{
			this._fortPlaneSpawned = (value ? 1 : 0);
		}
	}

	public bool apeHordeMoving
	{
		get
		{
			return this._apeHordeMoving != 0;
		}
		set
		{
			this._apeHordeMoving = (value ? 1 : 0);
		}
	}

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

	public int countryNumber;

	public long originalPopulation;

	public long currentPopulation;

	public long healthyPopulation;

	public long deadPopulation;

	public long totalInfected;

	public long totalZombie;

	public long healthyPopulationSusceptible;

	public long healthyPopulationImmune;

	public long healthyRecoveredPopulation;

	public long apeOriginalPopulation;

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

	public int startCountryEvoBonus;

	public int apeNumDestroyedLabs;

	public int apeNumDestroyedColonies;

	public Country.EFortState fortState;

	public EApeLabState apeLabStatus;

	public EApeColonyState apeColonyStatus;

	public int _wealthy;

	public int _poverty;

	public int _urban;

	public int _rural;

	public int _hot;

	public int _cold;

	public int _humid;

	public int _arid;

	public int _airport;

	public int _hasPorts;

	public int _isNuclear;

	/// <summary>
	/// Starts at 1 (open / allowed).
	/// </summary>
	public int _borderStatus = 1;

	/// <summary>
	/// Starts at 1 (open / allowed).
	/// </summary>
	public int _airportStatus = 1;

	/// <summary>
	/// Starts at 1 (open / allowed).
	/// </summary>
	public int _portStatus = 1;

	/// <summary>
	/// Starts at 1 (open / allowed).
	/// </summary>
	public int _govActionsAllowed = 1;

	public int _isDestroyed;

	public int _fortWasDestroyed;

	public int _fortPlaneSpawned;

	public int _apeHordeMoving;

	public int _doubleInfected;
}
