using System.Runtime.InteropServices;

/// <summary>
/// The fields the country records share (SPCountryData, MPCountryData and through it
/// CoopCountryData derive from it; RecordCountry forwards the country's properties to them). A derived record's
/// fields follow these in memory, so these come to a multiple of eight bytes; the C structs list
/// them first (native/gen_records.py).
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
public class CountryRecord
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

	public int countryNumber;

	public int startCountryEvoBonus;

	public int apeNumDestroyedLabs;

	public int apeNumDestroyedColonies;

	/// <summary>
	/// Enum field; its size in the sequential layout follows the underlying type of Country.EFortState.
	/// </summary>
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
}