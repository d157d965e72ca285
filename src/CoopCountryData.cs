using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// The co-op country record shared with the native co-op library "PlagueExternalCoop":
/// CoopCountry forwards its state here (mData), and CoopDiseaseExternal.SetCountries registers
/// every record pinned, so the library reads and writes the fields in place (CoopCountryExternal,
/// CoopLocalDiseaseExternal). Fields are laid out in declaration order with 8-byte packing, so
/// adding, removing or reordering a field changes the memory layout the library relies on; append
/// rather than insert. Reals are doubles (CoopCountry reads them back as float) and flags are int
/// fields behind bool properties. The country id is held inline as a fixed block of UTF-16
/// characters at the end rather than as a string reference, because a record holding an object
/// reference cannot be pinned.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
public class CoopCountryData
{
	/// <summary>Characters the id block holds, including the terminating zero.</summary>
	public const int IdLength = 64;

	/// <summary>
	/// A zero-terminated UTF-16 string of at most IdLength - 1 characters, stored in place.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public unsafe struct IdChars
	{
		public fixed char chars[IdLength];
	}

	/// <summary>
	/// Each bool property here is backed by an int field, reading any nonzero value as true and
	/// writing 1 or 0, which keeps the flag at a fixed four-byte size in the sequential layout.
	/// </summary>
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

	/// <summary>
	/// The country's id, kept in the inline _id block. An id longer than IdLength - 1 characters
	/// is cut to fit (and logged); null is stored as the empty id and read back as "".
	/// </summary>
	public unsafe string id
	{
		get
		{
			fixed (char* p = this._id.chars)
			{
				int length = 0;
				while (length < IdLength && p[length] != '\0')
				{
					length++;
				}
				return new string(p, 0, length);
			}
		}
		set
		{
			string text = value ?? string.Empty;
			if (text.Length > IdLength - 1)
			{
				Debug.LogError("Country id too long for the co-op record: " + text);
				text = text.Substring(0, IdLength - 1);
			}
			fixed (char* p = this._id.chars)
			{
				for (int i = 0; i < IdLength; i++)
				{
					p[i] = (i < text.Length) ? text[i] : '\0';
				}
			}
		}
	}

	public int countryNumber;
	public double closedBorderOpacity;
	public int _airport;
	public int startCountryEvoBonus;
	public long currentPopulation;
	public long originalPopulation;
	public long healthyPopulation;
	public long deadPopulation;
	public double publicOrder;
	public double importance;
	public double medicalBudget;
	public double basePopulationDensity;
	public int _isDestroyed;
	public int _wealthy;
	public int _poverty;
	public int _urban;
	public int _rural;
	public int _hot;
	public int _cold;
	public int _humid;
	public int _arid;
	public double localHumanCombatStrength;
	public double localHumanCombatStrengthMax;
	public double battleVictoryCount;
	public int _fortWasDestroyed;
	public int _fortPlaneSpawned;
	public Country.EFortState fortState;
	public double govLocalInfectiousness;
	public double govLocalCorpseTransmission;
	public double govLocalLethality;
	public double govLocalSeverity;
	public double govPublicOrder;
	public int _borderStatus;
	public int _airportStatus;
	public int _portStatus;
	public int _govActionsAllowed;
	public double deadPercent;
	public double infectedPercent;
	public double zombiePercent;
	public double healthyPercent;
	public int _hasPorts;
	public long totalZombie;
	public long totalInfected;
	public long healthyPopulationSusceptible;
	public long healthyPopulationImmune;
	public long apeOriginalPopulation;
	public EApeLabState apeLabStatus;
	public EApeColonyState apeColonyStatus;
	public int apeNumDestroyedLabs;
	public int apeNumDestroyedColonies;
	public int _apeHordeMoving;
	public double labDayCount;
	public double labCapacity;
	public double labDailyResearch;
	public double govLocalApeInfectiousness;
	public double govLocalApeLethality;
	public double localDanger;
	public int infectBoostCount;
	public int lethalBoostCount;
	public int _doubleInfected;
	public ECoopLabState coopLabStatus;
	public int coopLabDiseaseId;
	public int _isNuclear;

	/// <summary>Storage of id (see there).</summary>
	public IdChars _id;
}
