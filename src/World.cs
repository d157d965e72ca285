using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world model of one game: its countries (loaded from Data/World/countries), the diseases
/// spreading over them, the turn counters, the end-of-game state, and what a turn makes for the
/// game and the interface to pick up (new vehicles and bonus bubbles, news stories, popups and
/// achievements). It is a plain object built with new by IGame.CreateWorld; the last world built is
/// World.instance. The modes subclass it: SPWorld (single player), CoopWorld and MPWorld.
/// </summary>
public class World : AbilityTypes
{

	public const string CountriesPath = "Data/World/countries";

	/// <summary>The world being played; set when a world is built, cleared by Clear.</summary>
	public static World instance;

	public List<Country> countries = new List<Country>();

	public List<Disease> diseases = new List<Disease>();

	/// <summary>Everyone in the world at the start: the sum of the countries' original populations.</summary>
	public long totalPopulation;

	/// <summary>All apes in the world at the start: the sum of the countries' ape populations.</summary>
	public long apeTotalPopulation;

	/// <summary>The game turn (one a day); DoGameUpdate sets it.</summary>
	public int DiseaseTurn;

	/// <summary>The number of event updates run so far; the game advances it with each event update.</summary>
	public int eventTurn;

	/// <summary>The date of turn 0, as DateTime ticks.</summary>
	public long startDate;

	/// <summary>The disease that won, or null while nobody has (and after a loss).</summary>
	public Disease winner;

	public bool gameWon;

	/// <summary>Set once the world has judged the game over; turnsUntilGameEnd then counts down to the end screen.</summary>
	public bool gameEnded;

	public IGame.EndGameResult gameEndResult;

	public int turnsUntilGameEnd;

	/// <summary>Multiplies the speed of everything travelling on the map (planes, boats, hordes, missiles, drones).</summary>
	public float gameSpeedModifier = 1f;

	/// <summary>Multiplies the chance of spreading over land borders.</summary>
	public float landRoutesMult = 1f;

	/// <summary>Multiplies end scores; a scenario may set its own.</summary>
	public double scenarioScoreMultiplier = 1.0;

	/// <summary>Countries some disease started in.</summary>
	public List<Country> nexusCountries = new List<Country>();

	/// <summary>Countries holding a vampire-hunter fort.</summary>
	public List<Country> fortCountries = new List<Country>();

	/// <summary>Fractional population moving between countries, by pipe number; saved with the world.</summary>
	public Dictionary<int, Country.PopulationPipe> countryTransferPipes = new Dictionary<int, Country.PopulationPipe>();

	/// <summary>For each disease key, how many times each event has fired, by event number.</summary>
	public Dictionary<string, Dictionary<int, int>> firedEvents = new Dictionary<string, Dictionary<int, int>>();

	/// <summary>Dynamic news stories still to be shown.</summary>
	public List<DynamicNewsItem> dynamicNews = new List<DynamicNewsItem>();

	/// <summary>Ids of the dynamic news stories already shown; a loaded game drops them from dynamicNews.</summary>
	public List<string> dynamicNewsSeen = new List<string>();

	/// <summary>Hordes (zombie, ape, vampire) on their way; while one travels a lost game is not ended.</summary>
	public List<Vehicle> trackedHordes = new List<Vehicle>();

	/// <summary>Ape lab planes in the air; they count as labs until they land.</summary>
	public List<Vehicle> trackedLabPlanes = new List<Vehicle>();

	/// <summary>Ids of the closures the simulation makes (SPCountry.GameUpdate).</summary>
	public const string CloseAirportsAction = "close_airports";
	public const string ClosePortsAction = "close_ports";
	public const string CloseBordersAction = "close_borders";

	/// <summary>The default (standard) actions with their news stories (%C: the country), for games whose scenario gives none; read once.</summary>
	private static List<GovernmentAction> defaultActions;

	/// <summary>Government actions the scenario knows, by id in CheckGovernmentActions, for their news stories.</summary>
	public List<GovernmentAction> governmentActions = new List<GovernmentAction>();

	/// <summary>Popups raised by the world and the diseases, in order, for the interface to show.</summary>
	public List<PopupMessage> popupMessages = new List<PopupMessage>();

	/// <summary>News stories raised since the game last took them.</summary>
	public List<IGame.NewsItem> newsItems = new List<IGame.NewsItem>();

	/// <summary>Vehicles made since the game last took them to put on the map.</summary>
	public List<Vehicle> newVehicles = new List<Vehicle>();

	/// <summary>Bonus bubbles made since the game last took them to show.</summary>
	public List<BonusIcon> newBonusIcons = new List<BonusIcon>();

	/// <summary>Achievements earned in the world since the game last awarded them (UpdateAchievements).</summary>
	public List<EAchievement> achievements = new List<EAchievement>();

	/// <summary>Countries whose co-op lab changed since the interface last redrew them.</summary>
	public List<Country> updatedCoopLabs = new List<Country>();

	/// <summary>
	/// Builds the world with the countries of Data/World/countries and makes it World.instance.
	/// The subclass decides the kind of country (CreateCountry).
	/// </summary>
	public World()
	{
		instance = this;
		startDate = DateTime.Today.Ticks;
		LoadCountries(CountriesPath);
	}

	#region Creation
	/// <summary>A new, empty country of this world's kind; SPWorld and CoopWorld make their own.</summary>
	public virtual Country CreateCountry()
	{
		return new Country();
	}

	/// <summary>A new disease of this world's kind; every mode makes its own (Disease is abstract).</summary>
	public virtual Disease CreateDisease()
	{
		Debug.LogError("World.CreateDisease: " + GetType().Name + " makes no diseases");
		return null;
	}

	/// <summary>
	/// Adds a disease to the world. Its id becomes its place in diseases, so GetDisease finds it by
	/// either; a loaded game sets the saved id after. Local diseases are made by the caller
	/// (Disease.CreateLocalDisease for each country).
	/// </summary>
	public void AddDisease(Disease disease)
	{
		if (disease == null || diseases.Contains(disease))
		{
			return;
		}
		disease.id = diseases.Count;
		diseases.Add(disease);
	}

	/// <summary>
	/// Reads the country blocks of the file: an unindented "id:" line, then indented "key:value"
	/// lines (the first of them, the name, is what the stats screen shows); '#' starts a comment.
	/// Each country is numbered by its place in the file, filled by Country.LoadData, then linked to
	/// its neighbours and routes once all are read, and reset for a new game.
	/// </summary>
	private void LoadCountries(string path)
	{
		TextAsset asset = (EncodedResources.instance != null) ? EncodedResources.Load(path) : null;
		if (asset == null || string.IsNullOrEmpty(asset.text))
		{
			Debug.LogError("World: no country data at '" + path + "'");
			return;
		}

		string[] lines = asset.text.Replace("\r\n", "\n").Replace("\r", "\n").Split('\n');
		string currentId = null;
		Dictionary<string, string> currentValues = null;
		List<KeyValuePair<string, Dictionary<string, string>>> blocks = new List<KeyValuePair<string, Dictionary<string, string>>>();
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i];
			string trimmed = line.Trim();
			if (trimmed.Length == 0 || trimmed[0] == '#')
			{
				continue;
			}
			bool indented = char.IsWhiteSpace(line[0]);
			if (!indented && trimmed.EndsWith(":"))
			{
				currentId = trimmed.Substring(0, trimmed.Length - 1).Trim();
				currentValues = new Dictionary<string, string>();
				blocks.Add(new KeyValuePair<string, Dictionary<string, string>>(currentId, currentValues));
				continue;
			}
			int colon = trimmed.IndexOf(':');
			if (currentValues == null || colon <= 0)
			{
				Debug.LogWarning("World: country data line " + (i + 1) + " ignored: '" + line + "'");
				continue;
			}
			currentValues[trimmed.Substring(0, colon).Trim()] = trimmed.Substring(colon + 1).Trim();
		}

		for (int i = 0; i < blocks.Count; i++)
		{
			Country country = CreateCountry();
			if (country == null)
			{
				continue;
			}
			country.id = blocks[i].Key;
			country.countryNumber = countries.Count;
			country.LoadData(blocks[i].Value);
			if (string.IsNullOrEmpty(country.name))
			{
				country.name = country.id;
			}
			countries.Add(country);
		}

		totalPopulation = 0;
		apeTotalPopulation = 0;
		for (int i = 0; i < countries.Count; i++)
		{
			countries[i].LinkCountries(countries);
			countries[i].Initialise();
			totalPopulation += countries[i].originalPopulation;
			apeTotalPopulation += countries[i].apeOriginalPopulation;
		}
	}
	#endregion

	#region Lookups and totals
	/// <summary>The disease with this id (its place in diseases), or null.</summary>
	public Disease GetDisease(int id)
	{
		if (id >= 0 && id < diseases.Count && diseases[id].id == id)
		{
			return diseases[id];
		}
		return diseases.Find((Disease d) => d.id == id);
	}

	/// <summary>The country with this number (its place in countries), or null.</summary>
	public Country GetCountry(int countryNumber)
	{
		if (countryNumber >= 0 && countryNumber < countries.Count && countries[countryNumber].countryNumber == countryNumber)
		{
			return countries[countryNumber];
		}
		return countries.Find((Country c) => c.countryNumber == countryNumber);
	}

	/// <summary>The country with this id, or null.</summary>
	public Country GetCountry(string id)
	{
		return countries.Find((Country c) => c.id == id);
	}

	/// <summary>Infected people in all countries, of every disease.</summary>
	public long GetTotalInfected()
	{
		long total = 0;
		for (int i = 0; i < countries.Count; i++)
		{
			total += countries[i].totalInfected;
		}
		return total;
	}

	public long GetTotalHealthy()
	{
		long total = 0;
		for (int i = 0; i < countries.Count; i++)
		{
			total += countries[i].totalHealthy;
		}
		return total;
	}

	public long GetTotalDead()
	{
		long total = 0;
		for (int i = 0; i < countries.Count; i++)
		{
			total += countries[i].totalDead;
		}
		return total;
	}
	#endregion

	#region Game flow
	/// <summary>
	/// Makes the country the disease's start country. A start country with nobody infected yet gets
	/// its first infected person; a vampire disease's first vampire rises there, where the player
	/// placed the start.
	/// </summary>
	public virtual void SetNexus(Disease forDisease, Country forCountry)
	{
		forDisease.SetNexus(forCountry);
		if (!nexusCountries.Contains(forCountry))
		{
			nexusCountries.Add(forCountry);
		}
		LocalDisease localDisease = forDisease.GetLocalDisease(forCountry);
		if (localDisease != null && localDisease.allInfected < 1)
		{
			forCountry.TransferPopulation(1.0, Country.EPopulationType.HEALTHY, forDisease, Country.EPopulationType.INFECTED);
		}
		if (forDisease.diseaseType == Disease.EDiseaseType.VAMPIRE && forDisease.vampires.Count == 0)
		{
			Vampire vampire = Vampire.Create();
			vampire.actingDisease = forDisease;
			vampire.currentCountry = forCountry;
			vampire.currentPosition = forCountry.initialSpawnPosition;
			forDisease.vampires.Add(vampire);
		}
	}

	/// <summary>Called once the start countries are chosen, before the first turn: picks each disease's cure country.</summary>
	public virtual void StartSimulation()
	{
		for (int i = 0; i < diseases.Count; i++)
		{
			diseases[i].FindSuperCureCountry();
		}
	}

	/// <summary>
	/// One game turn: every disease updates, then every country (its totals and traffic) with its
	/// government actions. The mode subclasses add their own win checks.
	/// </summary>
	public virtual void DoGameUpdate(int turn)
	{
		DiseaseTurn = turn;
		for (int i = 0; i < diseases.Count; i++)
		{
			diseases[i].turnNumber = DiseaseTurn;
			diseases[i].GameUpdate();
		}
		for (int i = 0; i < countries.Count; i++)
		{
			countries[i].GameUpdate();
			CheckGovernmentActions(countries[i]);
		}
	}

	/// <summary>
	/// Carries out an active ability. Each mode handles the abilities it has (SPWorld); this world
	/// has none, so the ability is refused.
	/// </summary>
	public virtual void UseActiveAbility(World.EAbilityType abilityType, Disease disease, IList<Vector3> positions, IList<Country> targetCountries, int presetInt = -1)
	{
		Debug.LogWarning("World: ability " + abilityType + " is not available in " + GetType().Name);
	}

	/// <summary>
	/// Keeps the record of the country's government actions: an action it has newly taken gets an
	/// event on this turn (and its news story, when the scenario gives one), an action it has
	/// dropped gets a removal event. Countries that allow no government actions are skipped.
	/// </summary>
	public void CheckGovernmentActions(Country country)
	{
		if (country == null || !country.govActionsAllowed)
		{
			return;
		}

		Dictionary<string, bool> active = new Dictionary<string, bool>();
		for (int i = 0; i < country.governmentActionEvents.Count; i++)
		{
			Country.GovernmentActionEvent actionEvent = country.governmentActionEvents[i];
			active[actionEvent.id] = !actionEvent.removed;
		}

		for (int i = 0; i < country.actionsTaken.Count; i++)
		{
			string id = country.actionsTaken[i];
			bool isActive;
			if (active.TryGetValue(id, out isActive) && isActive)
			{
				continue;
			}
			active[id] = true;
			country.governmentActionEvents.Add(new Country.GovernmentActionEvent(id, DiseaseTurn, false));

			GovernmentAction action = governmentActions.Find((GovernmentAction a) => a.id == id) ?? (defaultActions ?? (defaultActions = GovernmentAction.LoadDefaults(GovernmentAction.EActionDiseaseType.STANDARD))).Find((GovernmentAction a) => a.id == id);
			if (action != null && action.newsFlag && CUtils.IsValidScenarioText(action.newsContent))
			{
				Disease disease = (diseases.Count > 0) ? diseases[0] : null;
				AddNewsItem(new IGame.NewsItem(new ParameterisedString(action.newsContent), disease, country, 1));
			}
		}

		foreach (KeyValuePair<string, bool> pair in active)
		{
			if (pair.Value && !country.actionsTaken.Contains(pair.Key))
			{
				country.governmentActionEvents.Add(new Country.GovernmentActionEvent(pair.Key, DiseaseTurn, true));
			}
		}
	}

	/// <summary>
	/// Shows the scenario's end-of-game message (scenEndMessageTitle/Text/Image) as a popup, with
	/// "%D" replaced by the disease's name. Games without a scenario, or a scenario without such a
	/// message, show nothing.
	/// </summary>
	public void ShowGameEndMessage(Disease disease)
	{
		Scenario scenario = (CGameManager.game != null) ? CGameManager.game.CurrentLoadedScenario : null;
		ScenarioInformation info = (scenario != null) ? scenario.scenarioInformation : null;
		if (info == null || (!CUtils.IsValidScenarioText(info.scenEndMessageTitle) && !CUtils.IsValidScenarioText(info.scenEndMessageText)))
		{
			return;
		}
		string diseaseName = (disease != null) ? disease.name : string.Empty;
		string title = CUtils.IsValidScenarioText(info.scenEndMessageTitle) ? CLocalisationManager.GetText(info.scenEndMessageTitle).Replace("%D", diseaseName) : string.Empty;
		string text = CUtils.IsValidScenarioText(info.scenEndMessageText) ? CLocalisationManager.GetText(info.scenEndMessageText).Replace("%D", diseaseName) : string.Empty;
		string icon = CUtils.IsValidScenarioText(info.scenEndMessageImage) ? info.scenEndMessageImage : null;
		popupMessages.Add(new PopupMessage(icon, new ParameterisedString(title), CGameManager.GetDisplayDate(), new ParameterisedString(text), disease));
	}

	public void AddNewsItem(IGame.NewsItem newsItem)
	{
		newsItem.turn = DiseaseTurn;
		newsItems.Add(newsItem);
	}

	public void AddAchievement(EAchievement achievement)
	{
		if (!achievements.Contains(achievement))
		{
			achievements.Add(achievement);
		}
	}

	/// <summary>Forgets the achievements earned so far (once awarded, or in modes that award none).</summary>
	public void ClearAchievements()
	{
		achievements.Clear();
	}
	#endregion

	#region Vehicles and bubbles
	/// <summary>Queues a new vehicle for the map; ape lab planes count as labs while they fly.</summary>
	public void AddVehicle(Vehicle vehicle)
	{
		newVehicles.Add(vehicle);
		if (vehicle.subType == Vehicle.EVehicleSubType.ApeLabPlane && !trackedLabPlanes.Contains(vehicle))
		{
			trackedLabPlanes.Add(vehicle);
		}
	}

	/// <summary>Follows a horde until it arrives (see trackedHordes).</summary>
	public void TrackHorde(Vehicle vehicle)
	{
		if (!trackedHordes.Contains(vehicle))
		{
			trackedHordes.Add(vehicle);
		}
	}

	/// <summary>The vehicle reached its destination, which takes in what it carries.</summary>
	public void VehicleArrived(Vehicle vehicle)
	{
		trackedHordes.Remove(vehicle);
		trackedLabPlanes.Remove(vehicle);
		if (vehicle.destination != null)
		{
			vehicle.destination.VehicleArrived(vehicle);
		}
	}

	/// <summary>A targeting drone reached its target and circles over it.</summary>
	public void DroneStartCircling(Vehicle vehicle)
	{
		vehicle.currentCountry = vehicle.destination;
	}

	/// <summary>Queues a new bonus bubble to show.</summary>
	public virtual void AddBonusIcon(BonusIcon bonusIcon)
	{
		newBonusIcons.Add(bonusIcon);
	}

	/// <summary>
	/// The disease's player clicked the bubble. A bubble that belongs to another disease is refused
	/// (false); otherwise it counts as popped (the statistics' total), the disease takes its reward
	/// and true is returned.
	/// </summary>
	public bool ClickBonusIcon(BonusIcon bonusIcon, Disease disease)
	{
		if (bonusIcon == null || disease == null)
		{
			return false;
		}
		if (bonusIcon.disease != null && bonusIcon.disease != disease)
		{
			return false;
		}
		newBonusIcons.Remove(bonusIcon);
		disease.bubblesPopped++;
		disease.OnBonusIconClicked(bonusIcon);
		return true;
	}

	/// <summary>The country's co-op lab started or ended; the interface redraws it.</summary>
	public void UpdateCoopLab(Country country)
	{
		if (!updatedCoopLabs.Contains(country))
		{
			updatedCoopLabs.Add(country);
		}
	}
	#endregion

	/// <summary>
	/// Empties the world at the end of a game: countries, diseases, the turn, the end state and
	/// everything queued. It is no longer World.instance.
	/// </summary>
	public virtual void Clear()
	{
		countries.Clear();
		diseases.Clear();
		totalPopulation = 0;
		apeTotalPopulation = 0;
		DiseaseTurn = 0;
		eventTurn = 0;
		winner = null;
		gameWon = false;
		gameEnded = false;
		turnsUntilGameEnd = 0;
		nexusCountries.Clear();
		fortCountries.Clear();
		countryTransferPipes.Clear();
		firedEvents.Clear();
		dynamicNews.Clear();
		dynamicNewsSeen.Clear();
		trackedHordes.Clear();
		trackedLabPlanes.Clear();
		governmentActions.Clear();
		popupMessages.Clear();
		newsItems.Clear();
		newVehicles.Clear();
		newBonusIcons.Clear();
		achievements.Clear();
		updatedCoopLabs.Clear();
		if (instance == this)
		{
			instance = null;
		}
	}
}
