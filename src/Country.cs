using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One country of the world map: its fixed data (population, climate, wealth, density, borders,
/// ports, airports and routes, loaded from Data/World/countries) and its running state (population
/// counts, public order, border closures, government actions) with one LocalDisease per disease.
///
/// The virtual properties keep their values here; the mode subclasses (SPCountry, MPCountry,
/// CoopCountry) override them to read and write their native data records instead.
/// </summary>
public class Country
{
	/// <summary>
	/// Population groups people move between (TransferPopulation). The values cross to the native
	/// plugins as ints, so their order is part of the interface.
	/// </summary>
	public enum EPopulationType
	{
		NONE,
		HEALTHY,
		INFECTED,
		INFECTED_SHARED,
		DEAD,
		ZOMBIE
	}

	public enum EFortState
	{
		INACTIVE,
		ACTIVE,
		DESTROYED
	}

	/// <summary>
	/// How a local disease first reached its country.
	/// </summary>
	public enum EInfectionMethod
	{
		IM_NONE,
		IM_LAND,
		IM_AIR,
		IM_SEA,
		IM_FUNGALSPORE
	}

	/// <summary>
	/// Per-country flags kept in the native local disease record (SPLocalDiseaseData.genericFlags).
	/// </summary>
	[Flags]
	public enum EGenericCountryFlag
	{
		None = 0
	}

	/// <summary>
	/// The country traits shown as icons; the names are the icon sprite names.
	/// </summary>
	public enum Trait
	{
		Arid,
		Humid,
		Cold,
		Hot,
		Rich,
		Poor,
		Urban,
		Rural,
		None
	}

	/// <summary>
	/// Holds the fractional part of transfers between two population groups, so that amounts below
	/// one person add up across turns until a whole person moves.
	/// </summary>
	public class PopulationPipe
	{
		public double val;

		public void Add(double amount)
		{
			val += amount;
		}

		public void Set(double amount)
		{
			val = amount;
		}
	}

	/// <summary>
	/// A government action taken (or later removed) in the country on a given turn.
	/// </summary>
	public class GovernmentActionEvent
	{
		public string id;

		public int turn;

		public bool removed;

		public GovernmentActionEvent(string id, int turn, bool removed)
		{
			this.id = id;
			this.turn = turn;
			this.removed = removed;
		}
	}

	/// <summary>
	/// Departures per turn given to a route whose data names no frequency.
	/// </summary>
	public const float DefaultRouteFrequency = 0.025f;

	/// <summary>
	/// Continent of every loaded country that names one, by country id.
	/// </summary>
	private static Dictionary<string, string> continentsById = new Dictionary<string, string>();

	public string name;

	/// <summary>
	/// Continent the country belongs to (data key continentType); empty when its name needs no
	/// continent tag.
	/// </summary>
	public string continentType = "";

	public List<Country> neighbours = new List<Country>();

	public List<TravelRoute> airRoutes = new List<TravelRoute>();

	public List<TravelRoute> seaRoutes = new List<TravelRoute>();

	public List<LocalDisease> localDiseases = new List<LocalDisease>();

	/// <summary>
	/// The disease whose nexus is here, if any.
	/// </summary>
	public Disease diseaseNexus;

	/// <summary>
	/// The disease whose super cure country this is, if any.
	/// </summary>
	public Disease diseaseSuperCure;

	/// <summary>
	/// Transfer pipes by GetPipe key.
	/// </summary>
	public Dictionary<int, PopulationPipe> pipes = new Dictionary<int, PopulationPipe>();

	public List<string> actionsTaken = new List<string>();

	public List<GovernmentActionEvent> governmentActionEvents = new List<GovernmentActionEvent>();

	public List<Country> dispatchedHiddenInfectedFlights = new List<Country>();

	public List<Country> dispatchedHiddenInfectedBoats = new List<Country>();

	public Vector3? apeColonyPosition;

	public Vector3? fortPosition;

	/// <summary>
	/// Where the first infection bubble of the game appeared in this country.
	/// </summary>
	public Vector3? initialSpawnPosition;

	public bool nuked;

	/// <summary>
	/// Name of the country whose missile hit this one.
	/// </summary>
	public string nukedBy = "";

	/// <summary>
	/// Versus figures from the local player's point of view: people the local player's disease and
	/// the opponent's have not infected, and their share of the original population.
	/// </summary>
	public long myUninfected;

	public long theirUninfected;

	public float myUninfectedPercentage;

	public float theirUninfectedPercentage;

	private List<string> neighbourIds = new List<string>();

	private List<string> airRouteEntries = new List<string>();

	private List<string> seaRouteEntries = new List<string>();

	public virtual string id { get; set; }

	/// <summary>
	/// Index of the country in the world's country list, used by the native plugins.
	/// </summary>
	public virtual int countryNumber { get; set; }

	public virtual long originalPopulation { get; set; }

	public virtual long currentPopulation { get; set; }

	public virtual long healthyPopulation { get; set; }

	public virtual long deadPopulation { get; set; }

	/// <summary>
	/// Infected counted once: the controlled infected of every disease.
	/// </summary>
	public virtual long totalInfected { get; set; }

	public virtual long totalZombie { get; set; }

	public virtual long healthyPopulationSusceptible { get; set; }

	public virtual long healthyPopulationImmune { get; set; }

	/// <summary>
	/// Healthy people who had the disease and recovered (cure mode).
	/// </summary>
	public virtual long healthyRecoveredPopulation { get; set; }

	public virtual float deadPercent { get; set; }

	public virtual float infectedPercent { get; set; }

	public virtual float zombiePercent { get; set; }

	public virtual float healthyPercent { get; set; }

	/// <summary>
	/// Symptom severity in the country in percent; travel falls by this share under Neurax.
	/// </summary>
	public virtual float totalSeverity { get; set; }

	public virtual bool wealthy { get; set; }

	public virtual bool poverty { get; set; }

	public virtual bool urban { get; set; }

	public virtual bool rural { get; set; }

	public virtual bool hot { get; set; }

	public virtual bool cold { get; set; }

	public virtual bool humid { get; set; }

	public virtual bool arid { get; set; }

	/// <summary>
	/// The country has an airport (data); airportStatus says whether it is open.
	/// </summary>
	public virtual bool airport { get; set; }

	/// <summary>
	/// The country has sea ports (data); portStatus says whether they are open.
	/// </summary>
	public virtual bool hasPorts { get; set; }

	public virtual float importance { get; set; }

	public virtual float medicalBudget { get; set; }

	public virtual float basePopulationDensity { get; set; }

	public virtual int startCountryEvoBonus { get; set; }

	public virtual bool isNuclear { get; set; }

	public virtual float publicOrder { get; set; } = 1f;

	/// <summary>
	/// True while the land borders are open.
	/// </summary>
	public virtual bool borderStatus { get; set; } = true;

	/// <summary>
	/// True while the airport is open.
	/// </summary>
	public virtual bool airportStatus { get; set; } = true;

	/// <summary>
	/// True while the ports are open.
	/// </summary>
	public virtual bool portStatus { get; set; } = true;

	public virtual float closedBorderOpacity { get; set; }

	public virtual bool govActionsAllowed { get; set; } = true;

	public virtual float govLocalInfectiousness { get; set; }

	public virtual float govLocalCorpseTransmission { get; set; }

	public virtual float govLocalLethality { get; set; }

	public virtual float govLocalSeverity { get; set; }

	public virtual float govPublicOrder { get; set; }

	public virtual float govLocalApeInfectiousness { get; set; }

	public virtual float govLocalApeLethality { get; set; }

	/// <summary>
	/// Set once everyone is dead or a zombie.
	/// </summary>
	public virtual bool isDestroyed { get; set; }

	public virtual float localHumanCombatStrength { get; set; }

	public virtual float localHumanCombatStrengthMax { get; set; }

	public virtual float battleVictoryCount { get; set; }

	public virtual bool fortWasDestroyed { get; set; }

	public virtual bool fortPlaneSpawned { get; set; }

	public virtual EFortState fortState { get; set; }

	public virtual long apeOriginalPopulation { get; set; }

	public virtual EApeLabState apeLabStatus { get; set; }

	public virtual EApeColonyState apeColonyStatus { get; set; }

	public virtual int apeNumDestroyedLabs { get; set; }

	public virtual int apeNumDestroyedColonies { get; set; }

	public virtual bool apeHordeMoving { get; set; }

	public virtual float labDayCount { get; set; }

	public virtual float labCapacity { get; set; }

	public virtual float labDailyResearch { get; set; }

	public virtual float localDanger { get; set; }

	public virtual int infectBoostCount { get; set; }

	public virtual int lethalBoostCount { get; set; }

	/// <summary>
	/// Set once both diseases of a two-player game have infected everyone alive here.
	/// </summary>
	public virtual bool doubleInfected { get; set; }

	public virtual ECoopLabState coopLabStatus { get; set; }

	public virtual int coopLabDiseaseId { get; set; }

	public long totalDead
	{
		get
		{
			return deadPopulation;
		}
	}

	public long totalHealthy
	{
		get
		{
			return healthyPopulation;
		}
	}

	public bool hasAirport
	{
		get
		{
			return airport;
		}
	}

	public bool hasApeColony
	{
		get
		{
			return apeColonyStatus == EApeColonyState.APE_COLONY_ACTIVE;
		}
	}

	public bool hasApeLab
	{
		get
		{
			return apeLabStatus == EApeLabState.APE_LAB_ACTIVE;
		}
	}

	/// <summary>
	/// The four trait icons: moisture (Humid/Arid), temperature (Hot/Cold), wealth (Rich/Poor) and
	/// density (Urban/Rural), each None when the country has neither.
	/// </summary>
	public Trait[] Traits
	{
		get
		{
			return new Trait[]
			{
				humid ? Trait.Humid : (arid ? Trait.Arid : Trait.None),
				hot ? Trait.Hot : (cold ? Trait.Cold : Trait.None),
				wealthy ? Trait.Rich : (poverty ? Trait.Poor : Trait.None),
				urban ? Trait.Urban : (rural ? Trait.Rural : Trait.None)
			};
		}
	}

	/// <summary>
	/// True when the country's display name is followed by its continent (its data names one).
	/// </summary>
	public static bool CheckUsesContinentTag(string countryId)
	{
		string continent;
		return countryId != null && continentsById.TryGetValue(countryId, out continent) && !string.IsNullOrEmpty(continent);
	}

	/// <summary>
	/// Localisation tag of a continent name.
	/// </summary>
	public static string GetContinentTag(string continent)
	{
		return "IG_Continent_" + continent;
	}

	/// <summary>
	/// Fills the country from the key:value pairs of its block in Data/World/countries. Keys are
	/// member names (name, originalPopulation, hot, wealthy, urban, airport, hasPorts, importance,
	/// medicalBudget, continentType...); bools take true/false, 1/0 or yes/no, numbers use '.' as
	/// the decimal point. neighbours lists country ids; airRoutes and seaRoutes list destination ids,
	/// each optionally followed by /frequency (departures per turn); lists are separated by commas
	/// or spaces. Ids are resolved later by LinkCountries. Unknown keys are logged and skipped.
	/// Everyone starts healthy.
	/// </summary>
	public virtual void LoadData(Dictionary<string, string> values)
	{
		Type type = GetType();
		foreach (KeyValuePair<string, string> pair in values)
		{
			string key = pair.Key.Trim();
			string value = (pair.Value ?? string.Empty).Trim();
			if (key == "neighbours")
			{
				neighbourIds.AddRange(SplitList(value));
				continue;
			}
			if (key == "airRoutes")
			{
				airRouteEntries.AddRange(SplitList(value));
				continue;
			}
			if (key == "seaRoutes")
			{
				seaRouteEntries.AddRange(SplitList(value));
				continue;
			}
			try
			{
				FieldInfo field = type.GetField(key, BindingFlags.Public | BindingFlags.Instance);
				if (field != null && IsDataType(field.FieldType))
				{
					field.SetValue(this, ParseValue(value, field.FieldType));
					continue;
				}
				PropertyInfo property = type.GetProperty(key, BindingFlags.Public | BindingFlags.Instance);
				if (property != null && property.CanWrite && IsDataType(property.PropertyType))
				{
					property.SetValue(this, ParseValue(value, property.PropertyType), null);
					continue;
				}
				Debug.LogWarning("Country data: unknown key '" + key + "' for " + id);
			}
			catch (Exception e)
			{
				Debug.LogWarning("Country data: bad value '" + value + "' for " + key + " of " + id + ": " + e.Message);
			}
		}
		if (id != null)
		{
			continentsById[id] = continentType;
		}
		currentPopulation = originalPopulation;
		healthyPopulation = originalPopulation;
		healthyPopulationSusceptible = originalPopulation;
		healthyPercent = originalPopulation > 0 ? 1f : 0f;
	}

	/// <summary>
	/// Resolves the neighbour and route ids read by LoadData against the loaded countries: fills
	/// neighbours and creates the air and sea routes that start here. Ids that match no country
	/// are logged and skipped.
	/// </summary>
	public void LinkCountries(IList<Country> countries)
	{
		foreach (string neighbourId in neighbourIds)
		{
			Country neighbour = FindCountry(countries, neighbourId);
			if (neighbour != null && neighbour != this && !neighbours.Contains(neighbour))
			{
				neighbours.Add(neighbour);
			}
		}
		LinkRoutes(countries, airRouteEntries, airRoutes);
		LinkRoutes(countries, seaRouteEntries, seaRoutes);
		neighbourIds.Clear();
		airRouteEntries.Clear();
		seaRouteEntries.Clear();
	}

	/// <summary>
	/// Resets the running state for a new game: everyone healthy, borders, airport and ports open,
	/// full public order, no forts, ape colonies or labs, no actions taken.
	/// </summary>
	public virtual void Initialise()
	{
		currentPopulation = originalPopulation;
		healthyPopulation = originalPopulation;
		healthyPopulationSusceptible = originalPopulation;
		healthyPopulationImmune = 0L;
		healthyRecoveredPopulation = 0L;
		deadPopulation = 0L;
		totalInfected = 0L;
		totalZombie = 0L;
		deadPercent = 0f;
		infectedPercent = 0f;
		zombiePercent = 0f;
		healthyPercent = originalPopulation > 0 ? 1f : 0f;
		totalSeverity = 0f;
		publicOrder = 1f;
		borderStatus = true;
		airportStatus = true;
		portStatus = true;
		closedBorderOpacity = 0f;
		govActionsAllowed = true;
		isDestroyed = false;
		fortState = EFortState.INACTIVE;
		fortWasDestroyed = false;
		fortPlaneSpawned = false;
		fortPosition = null;
		apeColonyStatus = EApeColonyState.APE_COLONY_NONE;
		apeLabStatus = EApeLabState.APE_LAB_NONE;
		apeNumDestroyedColonies = 0;
		apeNumDestroyedLabs = 0;
		apeHordeMoving = false;
		apeColonyPosition = null;
		coopLabStatus = ECoopLabState.NONE;
		doubleInfected = false;
		infectBoostCount = 0;
		lethalBoostCount = 0;
		nuked = false;
		nukedBy = "";
		diseaseNexus = null;
		diseaseSuperCure = null;
		initialSpawnPosition = null;
		myUninfected = 0L;
		theirUninfected = 0L;
		myUninfectedPercentage = 0f;
		theirUninfectedPercentage = 0f;
		pipes.Clear();
		actionsTaken.Clear();
		governmentActionEvents.Clear();
		dispatchedHiddenInfectedFlights.Clear();
		dispatchedHiddenInfectedBoats.Clear();
		foreach (TravelRoute route in airRoutes)
		{
			route.initialised = false;
			route.currentTime = 0f;
		}
		foreach (TravelRoute route in seaRoutes)
		{
			route.initialised = false;
			route.currentTime = 0f;
		}
	}

	/// <summary>
	/// The local disease of the given disease here, or null when it has none.
	/// </summary>
	public LocalDisease GetLocalDisease(Disease disease)
	{
		for (int i = 0; i < localDiseases.Count; i++)
		{
			if (localDiseases[i].disease == disease)
			{
				return localDiseases[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Registers a local disease, replacing an earlier one of the same disease. A fresh local
	/// disease takes the country's population as its original and uninfected population.
	/// </summary>
	public void AddLocalDisease(LocalDisease localDisease)
	{
		for (int i = localDiseases.Count - 1; i >= 0; i--)
		{
			if (localDiseases[i].disease == localDisease.disease)
			{
				localDiseases.RemoveAt(i);
			}
		}
		localDiseases.Add(localDisease);
		if (localDisease.originalPopulation == 0L)
		{
			localDisease.originalPopulation = originalPopulation;
		}
		if (localDisease.uninfectedPopulation == 0L && localDisease.allInfected == 0L)
		{
			localDisease.uninfectedPopulation = healthyPopulation;
		}
	}

	/// <summary>
	/// The pipe holding the fractional remainder of transfers by this disease between the two
	/// groups, created empty on first use.
	/// </summary>
	public PopulationPipe GetPipe(Disease acting, EPopulationType from, EPopulationType to)
	{
		int diseaseKey = (acting != null) ? acting.id + 1 : 0;
		int key = (diseaseKey * 8 + (int)from) * 8 + (int)to;
		PopulationPipe pipe;
		if (!pipes.TryGetValue(key, out pipe))
		{
			pipe = new PopulationPipe();
			pipes[key] = pipe;
		}
		return pipe;
	}

	/// <summary>
	/// Moves people of the acting disease between two groups. Fractions wait in the pipe of that
	/// pair until they add up to whole people. A negative number moves the other way. NONE stands
	/// for outside the country: moving from it adds to the population, moving to it removes. Deaths
	/// are credited to the acting disease. Returns the part that could not be moved because the
	/// source group had too few people. defenderKillAttribution is only used by the two-disease
	/// co-op model.
	/// </summary>
	public virtual double TransferPopulation(double number, EPopulationType PT_from, Disease acting, EPopulationType PT_to, double defenderKillAttribution = 0.0)
	{
		if (number < 0.0)
		{
			EPopulationType swap = PT_from;
			PT_from = PT_to;
			PT_to = swap;
			number = -number;
		}
		LocalDisease localDisease = (acting != null) ? GetLocalDisease(acting) : null;
		PopulationPipe pipe = GetPipe(acting, PT_from, PT_to);
		pipe.Add(number);
		long num = (long)pipe.val;
		if (num <= 0L)
		{
			return 0.0;
		}
		pipe.Add(-num);
		long available = GetGroupSize(PT_from, localDisease);
		long missing = 0L;
		if (num > available)
		{
			missing = num - available;
			num = available;
		}
		if (num > 0L && CanReceive(PT_to, localDisease))
		{
			ChangeGroup(PT_from, localDisease, -num);
			ChangeGroup(PT_to, localDisease, num);
		}
		else if (num > 0L)
		{
			missing += num;
		}
		return missing;
	}

	/// <summary>
	/// One turn of the country: totals and percentages from the local diseases, the destroyed
	/// check, and air and sea traffic. A route builds up travel at its frequency times the share of
	/// the population alive; each time it passes 1 a plane or boat leaves (when both ends are
	/// open), carrying infected of every disease whose travellers catch it.
	/// </summary>
	public virtual void GameUpdate()
	{
		UpdateTotals();
		if (!isDestroyed && originalPopulation > 0L && deadPercent + zombiePercent >= 1f)
		{
			isDestroyed = true;
		}
		if (airRoutes.Count > 0 && airportStatus)
		{
			UpdateRoutes(airRoutes, true);
		}
		if (seaRoutes.Count > 0 && portStatus)
		{
			UpdateRoutes(seaRoutes, false);
		}
	}

	/// <summary>
	/// A vehicle reached this country. A cure plane leaves a cure bubble and flies on to its
	/// disease's super cure country. Otherwise the infected it carries infect healthy people here,
	/// its zombies join the country, its apes join the local ape population (an ape horde brings its
	/// colony along) and a vampire it carries settles here. A non-negative presetInt replaces the
	/// number of infected of the acting disease, so replays use the recorded count.
	/// </summary>
	public virtual void VehicleArrived(Vehicle vehicle, int presetInt = -1)
	{
		World world = World.instance;
		if (vehicle.subType == Vehicle.EVehicleSubType.Cure)
		{
			Country superCure = (vehicle.actingDisease != null) ? vehicle.actingDisease.superCureCountry : null;
			if (superCure != null && superCure != this)
			{
				Vehicle onward = Vehicle.Create();
				onward.type = Vehicle.EVehicleType.Airplane;
				onward.subType = Vehicle.EVehicleSubType.Cure;
				onward.actingDisease = vehicle.actingDisease;
				onward.SetRoute(this, superCure);
				world.AddVehicle(onward);
			}
			if (vehicle.actingDisease != null)
			{
				SpawnCureIcon(vehicle.actingDisease);
			}
			return;
		}
		Country.EInfectionMethod method = (vehicle.type == Vehicle.EVehicleType.Boat) ? EInfectionMethod.IM_SEA : EInfectionMethod.IM_AIR;
		if (vehicle.infected != null)
		{
			for (int i = 0; i < vehicle.infected.Length && i < world.diseases.Count; i++)
			{
				Disease disease = world.diseases[i];
				int count = vehicle.infected[i];
				if (presetInt >= 0 && disease == vehicle.actingDisease)
				{
					count = presetInt;
				}
				if (count <= 0)
				{
					continue;
				}
				LocalDisease localDisease = GetLocalDisease(disease);
				bool firstInfection = localDisease != null && localDisease.allInfected == 0L;
				TransferPopulation(count, EPopulationType.HEALTHY, disease, EPopulationType.INFECTED);
				if (firstInfection && localDisease.allInfected > 0L)
				{
					localDisease.infectedFromCountry = vehicle.source;
					localDisease.infectionMethod = method;
				}
			}
		}
		if (vehicle.zombies != null)
		{
			for (int i = 0; i < vehicle.zombies.Length && i < world.diseases.Count; i++)
			{
				if (vehicle.zombies[i] > 0)
				{
					TransferPopulation(vehicle.zombies[i], EPopulationType.NONE, world.diseases[i], EPopulationType.ZOMBIE);
				}
			}
		}
		if (vehicle.apes != null)
		{
			for (int i = 0; i < vehicle.apes.Length && i < world.diseases.Count; i++)
			{
				LocalDisease localDisease = GetLocalDisease(world.diseases[i]);
				if (localDisease != null && vehicle.apes[i] > 0L)
				{
					localDisease.apeInfectedPopulation += vehicle.apes[i];
				}
			}
			if (vehicle.subType == Vehicle.EVehicleSubType.ApeHorde && !hasApeColony)
			{
				apeColonyPosition = vehicle.destinationPosition;
				ChangeApeColonyStateF(EApeColonyState.APE_COLONY_ACTIVE);
			}
			if (vehicle.source != null)
			{
				vehicle.source.apeHordeMoving = false;
			}
		}
		if (vehicle.vampireID > 0 && vehicle.actingDisease != null && vehicle.actingDisease.vampires != null)
		{
			Vampire vampire = vehicle.actingDisease.vampires.Find((Vampire v) => v.id == vehicle.vampireID);
			if (vampire != null)
			{
				vampire.currentCountry = this;
				vampire.currentPosition = vehicle.destinationPosition;
			}
		}
	}

	/// <summary>
	/// A drone strikes the apes of the disease here: a share of the infected apes dies (a random 10
	/// to 30 percent, or presetFloat when it is not negative, so replays repeat the strike). When
	/// colonyDestroyed is set the colony here is destroyed too. Returns the share killed.
	/// </summary>
	public virtual float DroneAttack(Disease d, bool colonyDestroyed, float presetFloat = -1f)
	{
		LocalDisease localDisease = GetLocalDisease(d);
		float share = (presetFloat >= 0f) ? presetFloat : ModelUtils.FloatRand(0.1f, 0.3f);
		if (localDisease != null)
		{
			long killed = (long)(localDisease.apeInfectedPopulation * share);
			localDisease.apeInfectedPopulation -= killed;
			localDisease.apeDeadPopulation += killed;
			localDisease.daysSinceLocalDrone = 0;
			localDisease.droneAttackSuccessFlag = (killed > 0L) ? 1 : 0;
		}
		if (colonyDestroyed && hasApeColony)
		{
			ChangeApeColonyStateF(EApeColonyState.APE_COLONY_DESTROYED);
		}
		return share;
	}

	/// <summary>
	/// Puts a cure bubble of the disease on this country.
	/// </summary>
	public void SpawnCureIcon(Disease d)
	{
		World.instance.AddBonusIcon(new BonusIcon(d, this, BonusIcon.EBonusIconType.CURE));
	}

	/// <summary>
	/// Sets up the apes for a Simian Flu game: every country starts with its original ape
	/// population healthy, and no colony or lab.
	/// </summary>
	public void InitialiseSimian(Disease d)
	{
		LocalDisease localDisease = GetLocalDisease(d);
		if (localDisease != null)
		{
			localDisease.apeHealthyPopulation = apeOriginalPopulation;
			localDisease.apeInfectedPopulation = 0L;
			localDisease.apeDeadPopulation = 0L;
			localDisease.apeTotalAlivePopulation = apeOriginalPopulation;
			localDisease.apeHealthyPercent = (apeOriginalPopulation > 0L) ? 1f : 0f;
			localDisease.apeInfectedPercent = 0f;
			localDisease.apeDeadPercent = 0f;
		}
		apeColonyStatus = EApeColonyState.APE_COLONY_NONE;
		apeLabStatus = EApeLabState.APE_LAB_NONE;
		apeNumDestroyedColonies = 0;
		apeNumDestroyedLabs = 0;
		apeHordeMoving = false;
		apeColonyPosition = null;
	}

	/// <summary>
	/// Changes the ape colony state. A destroyed colony is counted; a colony that is gone (destroyed
	/// or moved away) loses its map position.
	/// </summary>
	public void ChangeApeColonyStateF(EApeColonyState state)
	{
		if (state == EApeColonyState.APE_COLONY_DESTROYED && apeColonyStatus == EApeColonyState.APE_COLONY_ACTIVE)
		{
			apeNumDestroyedColonies++;
		}
		apeColonyStatus = state;
		if (state != EApeColonyState.APE_COLONY_ACTIVE)
		{
			apeColonyPosition = null;
		}
	}

	public bool HasFort()
	{
		return fortState == EFortState.ACTIVE;
	}

	/// <summary>
	/// Whether the country passes a world map filter (a MiniMapController.Trait, matched by name so
	/// this model class does not depend on the map). The climate, wealth and density traits come
	/// from the country; the cure-mode filters from the disease's local figures here (authority
	/// lost, non-compliance, infected, dead, vaccine research); None passes everything.
	/// </summary>
	public bool HasTrait(Enum trait, Disease d)
	{
		LocalDisease localDisease = (d != null) ? GetLocalDisease(d) : null;
		switch (trait.ToString())
		{
		case "Arid":
			return arid;
		case "Humid":
			return humid;
		case "Cold":
			return cold;
		case "Hot":
			return hot;
		case "Rich":
			return wealthy;
		case "Poor":
			return poverty;
		case "Urban":
			return urban;
		case "Rural":
			return rural;
		case "None":
			return true;
		case "LostAuthority":
			return localDisease != null && localDisease.totalLocalAuthLoss > 0f;
		case "NonCompliance":
			return localDisease != null && localDisease.compliance < 1f;
		case "InfectedPop":
			return localDisease != null && localDisease.allInfected > 0L;
		case "DeadPop":
			return localDisease != null && localDisease.killedPopulation > 0L;
		case "VaccineDev":
			return localDisease != null && localDisease.localCureResearch > 0f;
		}
		return false;
	}

	/// <summary>
	/// Recomputes the infected and zombie totals (controlled infected only, so nobody is counted
	/// twice), the living population, the percentages of the original population and each local
	/// disease's uninfected population.
	/// </summary>
	private void UpdateTotals()
	{
		long infected = 0L;
		long zombies = 0L;
		for (int i = 0; i < localDiseases.Count; i++)
		{
			infected += localDiseases[i].controlledInfected;
			zombies += localDiseases[i].zombie;
		}
		totalInfected = infected;
		totalZombie = zombies;
		currentPopulation = healthyPopulation + totalInfected + totalZombie;
		if (originalPopulation > 0L)
		{
			float population = (float)originalPopulation;
			deadPercent = (float)deadPopulation / population;
			infectedPercent = (float)totalInfected / population;
			zombiePercent = (float)totalZombie / population;
			healthyPercent = (float)healthyPopulation / population;
		}
		for (int i = 0; i < localDiseases.Count; i++)
		{
			LocalDisease localDisease = localDiseases[i];
			localDisease.uninfectedPopulation = Math.Max(0L, healthyPopulation + totalInfected - localDisease.allInfected);
		}
	}

	private void UpdateRoutes(List<TravelRoute> routes, bool air)
	{
		World world = World.instance;
		bool neurax = false;
		for (int i = 0; i < localDiseases.Count; i++)
		{
			if (localDiseases[i].disease != null && localDiseases[i].disease.diseaseType == Disease.EDiseaseType.NEURAX)
			{
				neurax = true;
			}
		}
		for (int i = 0; i < routes.Count; i++)
		{
			TravelRoute route = routes[i];
			if (!route.initialised)
			{
				// A random start time and direction stagger departures across routes.
				route.currentTime = ModelUtils.FloatRand(-1f, 1f);
				route.forward = ModelUtils.IntRand(0, 10) > 5;
				route.initialised = true;
			}
			// Traffic mostly alternates between the two ends.
			if (ModelUtils.IntRand(0, 100) < 80)
			{
				route.forward = !route.forward;
			}
			Country from = route.forward ? route.source : route.destination;
			Country to = route.forward ? route.destination : route.source;
			if (from == null || to == null || from.originalPopulation <= 0L)
			{
				continue;
			}
			bool open = air ? (from.airportStatus && to.airportStatus) : (from.portStatus && to.portStatus);
			if (!open)
			{
				continue;
			}
			route.currentTime += route.frequency * from.currentPopulation / from.originalPopulation * (neurax ? (1f - from.totalSeverity / 100f) : 1f);
			if (route.currentTime < 1f)
			{
				continue;
			}
			route.currentTime -= 1f;
			Vehicle vehicle = Vehicle.Create();
			vehicle.type = air ? Vehicle.EVehicleType.Airplane : Vehicle.EVehicleType.Boat;
			vehicle.subType = Vehicle.EVehicleSubType.Normal;
			vehicle.SetRoute(from, to);
			for (int j = 0; j < world.diseases.Count; j++)
			{
				Disease disease = world.diseases[j];
				LocalDisease localDisease = from.GetLocalDisease(disease);
				if (localDisease == null || localDisease.allInfected <= 0L || from.currentPopulation <= 0L)
				{
					continue;
				}
				if (from.TravellersInfected(disease, localDisease, to, air))
				{
					vehicle.AddInfected(disease, (int)Math.Min(localDisease.allInfected, (long)ModelUtils.IntRand(1, 10)));
				}
			}
			world.AddVehicle(vehicle);
		}
	}

	/// <summary>
	/// Whether the travellers of a plane (air) or boat leaving here for the destination carry the
	/// disease: the chance is its infected share here, raised by the disease's air or sea
	/// transmission. SPCountry asks the simulation library instead.
	/// </summary>
	protected virtual bool TravellersInfected(Disease disease, LocalDisease localDisease, Country to, bool air)
	{
		float transmission = air ? disease.airTransmission : disease.seaTransmission;
		float chance = (float)localDisease.allInfected / (float)currentPopulation * (1f + Mathf.Max(0f, transmission));
		return ModelUtils.FloatRand(0f, 1f) < chance;
	}

	private long GetGroupSize(EPopulationType type, LocalDisease localDisease)
	{
		switch (type)
		{
		case EPopulationType.NONE:
			return long.MaxValue;
		case EPopulationType.HEALTHY:
			return healthyPopulation;
		case EPopulationType.DEAD:
			return deadPopulation;
		case EPopulationType.INFECTED:
			return (localDisease != null) ? localDisease.controlledInfected : 0L;
		case EPopulationType.INFECTED_SHARED:
			return (localDisease != null) ? localDisease.uncontrolledInfected : 0L;
		case EPopulationType.ZOMBIE:
			return (localDisease != null) ? localDisease.zombie : 0L;
		}
		return 0L;
	}

	private static bool CanReceive(EPopulationType type, LocalDisease localDisease)
	{
		return localDisease != null || type == EPopulationType.NONE || type == EPopulationType.HEALTHY || type == EPopulationType.DEAD;
	}

	/// <summary>
	/// Adds (or with a negative amount removes) people of one group, keeping the country totals in
	/// step. Deaths and removed bodies change the acting disease's kill count, never below zero.
	/// </summary>
	private void ChangeGroup(EPopulationType type, LocalDisease localDisease, long amount)
	{
		switch (type)
		{
		case EPopulationType.NONE:
			originalPopulation -= amount;
			break;
		case EPopulationType.HEALTHY:
			healthyPopulation += amount;
			currentPopulation += amount;
			break;
		case EPopulationType.DEAD:
			deadPopulation += amount;
			if (localDisease != null)
			{
				localDisease.killedPopulation = Math.Max(0L, localDisease.killedPopulation + amount);
			}
			break;
		case EPopulationType.INFECTED:
			localDisease.controlledInfected += amount;
			totalInfected += amount;
			currentPopulation += amount;
			break;
		case EPopulationType.INFECTED_SHARED:
			localDisease.uncontrolledInfected += amount;
			currentPopulation += amount;
			break;
		case EPopulationType.ZOMBIE:
			localDisease.zombie += amount;
			totalZombie += amount;
			currentPopulation += amount;
			break;
		}
	}

	private void LinkRoutes(IList<Country> countries, List<string> entries, List<TravelRoute> routes)
	{
		foreach (string entry in entries)
		{
			string[] parts = entry.Split('/');
			Country destination = FindCountry(countries, parts[0]);
			if (destination == null || destination == this)
			{
				continue;
			}
			float frequency = DefaultRouteFrequency;
			if (parts.Length > 1 && !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out frequency))
			{
				Debug.LogWarning("Country data: bad route frequency '" + entry + "' for " + id);
				frequency = DefaultRouteFrequency;
			}
			if (routes.Exists((TravelRoute r) => r.destination == destination))
			{
				continue;
			}
			TravelRoute route = new TravelRoute(frequency);
			route.source = this;
			route.destination = destination;
			routes.Add(route);
		}
	}

	private Country FindCountry(IList<Country> countries, string countryId)
	{
		for (int i = 0; i < countries.Count; i++)
		{
			if (countries[i].id == countryId)
			{
				return countries[i];
			}
		}
		Debug.LogWarning("Country data: " + id + " names unknown country '" + countryId + "'");
		return null;
	}

	private static List<string> SplitList(string value)
	{
		List<string> items = new List<string>();
		foreach (string item in value.Split(new char[] { ',', ' ', '\t', ';' }, StringSplitOptions.RemoveEmptyEntries))
		{
			items.Add(item.Trim());
		}
		return items;
	}

	private static bool IsDataType(Type type)
	{
		return type.IsPrimitive || type.IsEnum || type == typeof(string);
	}

	private static object ParseValue(string value, Type type)
	{
		if (type == typeof(string))
		{
			return value;
		}
		if (type == typeof(bool))
		{
			string lower = value.ToLowerInvariant();
			return lower == "true" || lower == "1" || lower == "yes" || lower == "y";
		}
		if (type.IsEnum)
		{
			return Enum.Parse(type, value, true);
		}
		return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}
}
