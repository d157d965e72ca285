/// <summary>
/// A country whose running state is a record the native simulation works on (mData): SPCountry and
/// MPCountry. Every overridden property here reads from and writes to the matching field of the
/// record's shared part (CountryRecord); each mode keeps the properties over its own fields.
/// </summary>
public class RecordCountry<TRecord> : Country where TRecord : CountryRecord, new()
{
	/// <summary>
	/// Each country gets one record, made empty through the new() constraint when the country is
	/// created. Every property below reads and writes this same instance, so assigning a different
	/// record to mData changes all of them at once, with nothing copied.
	/// </summary>
	public TRecord mData = new TRecord();

	/// <summary>
	/// Each accessor here and below is a plain pass-through: a setter stores exactly the given
	/// value in its own field, with no clamping, no check and no effect on any other field.
	/// </summary>
	public override int countryNumber
	{
		get
		{
			return mData.countryNumber;
		}
		set
		{
			mData.countryNumber = value;
		}
	}

	public override long originalPopulation
	{
		get
		{
			return mData.originalPopulation;
		}
		set
		{
			mData.originalPopulation = value;
		}
	}

	/// <summary>
	/// currentPopulation is kept apart from the group counts, so setting healthyPopulation,
	/// totalInfected, totalZombie or deadPopulation leaves it as it was.
	/// </summary>
	public override long currentPopulation
	{
		get
		{
			return mData.currentPopulation;
		}
		set
		{
			mData.currentPopulation = value;
		}
	}

	/// <summary>
	/// Population.AddCountry adds healthyPopulation, totalInfected and totalZombie together as the
	/// alive count; for example, 500 + 300 + 200 counts 1000 people toward NoLockdown.
	/// </summary>
	public override long healthyPopulation
	{
		get
		{
			return mData.healthyPopulation;
		}
		set
		{
			mData.healthyPopulation = value;
		}
	}

	public override long deadPopulation
	{
		get
		{
			return mData.deadPopulation;
		}
		set
		{
			mData.deadPopulation = value;
		}
	}

	public override long totalInfected
	{
		get
		{
			return mData.totalInfected;
		}
		set
		{
			mData.totalInfected = value;
		}
	}

	/// <summary>
	/// Outside cure games Population puts this value in the Zombie group. In cure games that group
	/// holds healthyRecoveredPopulation instead, and this value counts only toward the alive total.
	/// </summary>
	public override long totalZombie
	{
		get
		{
			return mData.totalZombie;
		}
		set
		{
			mData.totalZombie = value;
		}
	}

	public override long healthyPopulationSusceptible
	{
		get
		{
			return mData.healthyPopulationSusceptible;
		}
		set
		{
			mData.healthyPopulationSusceptible = value;
		}
	}

	public override long healthyPopulationImmune
	{
		get
		{
			return mData.healthyPopulationImmune;
		}
		set
		{
			mData.healthyPopulationImmune = value;
		}
	}

	/// <summary>
	/// In cure games Population shows healthyPopulation minus this value as Healthy, floored at 0,
	/// and this value itself in the Zombie group: healthy 1000 with 300 recovered gives 700 and
	/// 300.
	/// </summary>
	public override long healthyRecoveredPopulation
	{
		get
		{
			return mData.healthyRecoveredPopulation;
		}
		set
		{
			mData.healthyRecoveredPopulation = value;
		}
	}

	public override long apeOriginalPopulation
	{
		get
		{
			return mData.apeOriginalPopulation;
		}
		set
		{
			mData.apeOriginalPopulation = value;
		}
	}

	public override int startCountryEvoBonus
	{
		get
		{
			return mData.startCountryEvoBonus;
		}
		set
		{
			mData.startCountryEvoBonus = value;
		}
	}

	public override int apeNumDestroyedLabs
	{
		get
		{
			return mData.apeNumDestroyedLabs;
		}
		set
		{
			mData.apeNumDestroyedLabs = value;
		}
	}

	public override int apeNumDestroyedColonies
	{
		get
		{
			return mData.apeNumDestroyedColonies;
		}
		set
		{
			mData.apeNumDestroyedColonies = value;
		}
	}

	/// <summary>
	/// State enums such as fortState, apeLabStatus and apeColonyStatus are stored as they are, with
	/// no check that the new state may follow the old one.
	/// </summary>
	public override Country.EFortState fortState
	{
		get
		{
			return mData.fortState;
		}
		set
		{
			mData.fortState = value;
		}
	}

	public override EApeLabState apeLabStatus
	{
		get
		{
			return mData.apeLabStatus;
		}
		set
		{
			mData.apeLabStatus = value;
		}
	}

	public override EApeColonyState apeColonyStatus
	{
		get
		{
			return mData.apeColonyStatus;
		}
		set
		{
			mData.apeColonyStatus = value;
		}
	}

	/// <summary>
	/// The trait flags from wealthy to arid are independent fields: setting urban does not clear
	/// rural, nor does setting hot clear cold.
	/// </summary>
	public override bool wealthy
	{
		get
		{
			return mData.wealthy;
		}
		set
		{
			mData.wealthy = value;
		}
	}

	public override bool poverty
	{
		get
		{
			return mData.poverty;
		}
		set
		{
			mData.poverty = value;
		}
	}

	public override bool urban
	{
		get
		{
			return mData.urban;
		}
		set
		{
			mData.urban = value;
		}
	}

	public override bool rural
	{
		get
		{
			return mData.rural;
		}
		set
		{
			mData.rural = value;
		}
	}

	public override bool hot
	{
		get
		{
			return mData.hot;
		}
		set
		{
			mData.hot = value;
		}
	}

	public override bool cold
	{
		get
		{
			return mData.cold;
		}
		set
		{
			mData.cold = value;
		}
	}

	public override bool humid
	{
		get
		{
			return mData.humid;
		}
		set
		{
			mData.humid = value;
		}
	}

	public override bool arid
	{
		get
		{
			return mData.arid;
		}
		set
		{
			mData.arid = value;
		}
	}

	public override bool airport
	{
		get
		{
			return mData.airport;
		}
		set
		{
			mData.airport = value;
		}
	}

	public override bool hasPorts
	{
		get
		{
			return mData.hasPorts;
		}
		set
		{
			mData.hasPorts = value;
		}
	}

	public override bool isNuclear
	{
		get
		{
			return mData.isNuclear;
		}
		set
		{
			mData.isNuclear = value;
		}
	}

	/// <summary>
	/// Each status flag is stored apart from airport and hasPorts, and setting one never changes
	/// the other.
	/// </summary>
	public override bool borderStatus
	{
		get
		{
			return mData.borderStatus;
		}
		set
		{
			mData.borderStatus = value;
		}
	}

	public override bool airportStatus
	{
		get
		{
			return mData.airportStatus;
		}
		set
		{
			mData.airportStatus = value;
		}
	}

	public override bool portStatus
	{
		get
		{
			return mData.portStatus;
		}
		set
		{
			mData.portStatus = value;
		}
	}

	public override bool govActionsAllowed
	{
		get
		{
			return mData.govActionsAllowed;
		}
		set
		{
			mData.govActionsAllowed = value;
		}
	}

	public override bool isDestroyed
	{
		get
		{
			return mData.isDestroyed;
		}
		set
		{
			mData.isDestroyed = value;
		}
	}

	public override bool fortWasDestroyed
	{
		get
		{
			return mData.fortWasDestroyed;
		}
		set
		{
			mData.fortWasDestroyed = value;
		}
	}

	public override bool fortPlaneSpawned
	{
		get
		{
			return mData.fortPlaneSpawned;
		}
		set
		{
			mData.fortPlaneSpawned = value;
		}
	}

	public override bool apeHordeMoving
	{
		get
		{
			return mData.apeHordeMoving;
		}
		set
		{
			mData.apeHordeMoving = value;
		}
	}
}
