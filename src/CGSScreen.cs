using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game setup screen ("GameSetupScreen"): its IGameSetupSubScreen steps (disease, Disease X,
/// genes, difficulty) are shown one at a time in screenIndex order, and the choices they make are
/// kept here. Next on the last step creates the disease with them and opens the start country
/// screen; Previous on the first step leaves setup.
/// </summary>
public class CGSScreen : IGameScreen
{
	[Header("Navigation")]
	public UIButton nextButton;

	public UIButton previousButton;

	/// <summary>Starts the game from any step once every step has been seen; optional.</summary>
	public UIButton startButton;

	public UILabel titleLabel;

	[Header("Progress")]
	public GameObject progressRoot;

	public UILabel progressTitleLabel;

	public UISlider progressSlider;

	/// <summary>Where the player names the disease; optional.</summary>
	[Header("Disease name")]
	public UIInput diseaseNameInput;

	/// <summary>The screen the finished setup opens.</summary>
	public string countrySelectScreenName = "StartCountryScreen";

	/// <summary>The disease type chosen on the disease step.</summary>
	public Disease.EDiseaseType DiseaseType { get; set; }

	/// <summary>The disease types the player may pick in this game.</summary>
	public List<Disease.EDiseaseType> DiseaseTypesUnlocked = new List<Disease.EDiseaseType>();

	/// <summary>Every gene of the game, unlocked or not.</summary>
	public List<Gene> AllGenes = new List<Gene>();

	/// <summary>The genes the player has unlocked.</summary>
	public List<Gene> UnlockedGenes = new List<Gene>();

	/// <summary>The gene chosen in each category; a category may hold none.</summary>
	public Dictionary<Gene.EGeneCategory, Gene> SelectedGenes = new Dictionary<Gene.EGeneCategory, Gene>();

	/// <summary>The chosen difficulty, an index into CGameManager.Difficulties.</summary>
	public uint Difficulty;

	/// <summary>
	/// Set once the last step has been shown, so the game can be started from any step; the
	/// disease step clears it when a disease is chosen, as the later steps then change.
	/// </summary>
	public bool AllScreensSeen;

	private Disease.ECheatType[] cheats = new Disease.ECheatType[0];

	private readonly List<IGameSetupSubScreen> steps = new List<IGameSetupSubScreen>();

	private int currentStep = -1;

	/// <summary>The game the choices were last reset for.</summary>
	private IGame setupGame;

	public override void Initialise()
	{
		base.Initialise();
		steps.Clear();
		foreach (IGameSubScreen subScreen in subScreens)
		{
			IGameSetupSubScreen step = subScreen as IGameSetupSubScreen;
			if (step != null)
			{
				steps.Add(step);
			}
		}
		// A stable sort, so steps with the same index keep the scene's order.
		List<IGameSetupSubScreen> ordered = new List<IGameSetupSubScreen>(steps);
		steps.Clear();
		foreach (IGameSetupSubScreen step in ordered)
		{
			int at = steps.FindIndex(s => s.screenIndex > step.screenIndex);
			steps.Insert(at < 0 ? steps.Count : at, step);
		}
		foreach (IGameSetupSubScreen step in steps)
		{
			CGSDiseaseXSubScreen diseaseX = step as CGSDiseaseXSubScreen;
			if (diseaseX != null)
			{
				diseaseX.SetupDiseaseXScreen(this);
			}
		}
		if (nextButton != null)
		{
			EventDelegate.Set(nextButton.onClick, OnClickNext);
		}
		if (previousButton != null)
		{
			EventDelegate.Set(previousButton.onClick, OnClickPrevious);
		}
		if (startButton != null)
		{
			EventDelegate.Set(startButton.onClick, OnClickStart);
		}
	}

	/// <summary>
	/// Clears the choices and rebuilds what the player may choose from for the current game,
	/// before the steps reset themselves.
	/// </summary>
	public override void Setup()
	{
		setupGame = CGameManager.game;
		SelectedGenes.Clear();
		cheats = new Disease.ECheatType[0];
		AllScreensSeen = false;
		currentStep = -1;
		Difficulty = 0;
		DiseaseType = Disease.EDiseaseType.BACTERIA;
		RefreshUnlocks();
		if (diseaseNameInput != null)
		{
			diseaseNameInput.value = string.Empty;
		}
		base.Setup();
	}

	/// <summary>
	/// Disease types: every active type in scenario and tutorial games; in classic and speed run
	/// games Bacteria and the player's unlocked types; in cure games the types whose cure scenario
	/// is unlocked. Genes: the game's available genes, those the player has unlocked counting as
	/// unlocked.
	/// </summary>
	private void RefreshUnlocks()
	{
		DiseaseTypesUnlocked.Clear();
		AllGenes.Clear();
		UnlockedGenes.Clear();
		IPlayerInfo player = CGameManager.localPlayerInfo;
		if (CGameManager.IsCureGame)
		{
			foreach (Disease.EDiseaseType type in CGameManager.ActiveDiseases_Cure)
			{
				if (player == null || CGameManager.gameType == IGame.GameType.CureTutorial || player.GetCureUnlocked(CGameManager.GetCureScenarioType(type)))
				{
					DiseaseTypesUnlocked.Add(type);
				}
			}
		}
		else
		{
			bool allOpen = CGameManager.gameType != IGame.GameType.Classic && CGameManager.gameType != IGame.GameType.SpeedRun;
			foreach (Disease.EDiseaseType type in CGameManager.ActiveDiseases)
			{
				if (allOpen || player == null || type == Disease.EDiseaseType.BACTERIA || player.GetDiseaseUnlocked(type))
				{
					DiseaseTypesUnlocked.Add(type);
				}
			}
		}
		if (CGameManager.game != null && CGameManager.game.availableGenes != null)
		{
			AllGenes.AddRange(CGameManager.game.availableGenes);
		}
		foreach (Gene gene in AllGenes)
		{
			if (player != null && player.GetGeneUnlocked(gene))
			{
				UnlockedGenes.Add(gene);
			}
		}
	}

	/// <summary>
	/// Shows the first step that is not locked; a new game first resets the choices. With no step
	/// left to show, the game starts at once.
	/// </summary>
	public override void SetActive(bool b)
	{
		if (b && CGameManager.game != setupGame)
		{
			Setup();
		}
		base.SetActive(b);
		if (!b || !gameObject.activeSelf)
		{
			return;
		}
		if (diseaseNameInput != null && string.IsNullOrEmpty(diseaseNameInput.value) && CGameManager.game != null)
		{
			diseaseNameInput.value = CGameManager.game.SetupParameters.defaultName ?? string.Empty;
		}
		IGameSetupSubScreen shown = GetActiveSubScreen(null) as IGameSetupSubScreen;
		int index = shown != null ? steps.IndexOf(shown) : -1;
		if (index >= 0 && Applies(shown) && !shown.CheckScreenLocked())
		{
			currentStep = index;
			UpdateNavigation();
		}
		else if (!ShowStep(0, 1))
		{
			StartGame();
		}
	}

	public void ChooseGene(Gene gene)
	{
		if (gene != null)
		{
			SelectedGenes[gene.geneCategory] = gene;
		}
	}

	public void ClearGene(Gene.EGeneCategory category)
	{
		SelectedGenes.Remove(category);
	}

	public Gene GetSelectedGene(Gene.EGeneCategory category)
	{
		Gene gene;
		return SelectedGenes.TryGetValue(category, out gene) ? gene : null;
	}

	/// <summary>A copy of the chosen cheats.</summary>
	public Disease.ECheatType[] GetCheats()
	{
		return (Disease.ECheatType[])cheats.Clone();
	}

	public void SetCheats(Disease.ECheatType[] chosen)
	{
		cheats = chosen != null ? (Disease.ECheatType[])chosen.Clone() : new Disease.ECheatType[0];
	}

	/// <summary>
	/// Commits the current step and moves to the next one that is not locked; after the last one
	/// the game starts. A step that refuses its choice (ChooseOption false) stays.
	/// </summary>
	public void OnClickNext()
	{
		if (currentStep >= 0 && currentStep < steps.Count)
		{
			if (!steps[currentStep].ChooseOption())
			{
				return;
			}
		}
		if (!ShowStep(currentStep + 1, 1))
		{
			StartGame();
		}
	}

	/// <summary>
	/// Moves to the previous step that is not locked, unless the current step keeps the player
	/// (an open overlay closes first). Before the first step the game is dropped and the menu
	/// the player came from shows again.
	/// </summary>
	public void OnClickPrevious()
	{
		if (currentStep >= 0 && currentStep < steps.Count && !steps[currentStep].CheckClickPrevious())
		{
			return;
		}
		if (!ShowStep(currentStep - 1, -1))
		{
			currentStep = -1;
			setupGame = null;
			CGameManager.ClearGame();
			CUIManager.instance.GoBack();
			if (CUIManager.instance.GetCurrentScreen() == this)
			{
				// No step back was saved (the tutorial comes straight here): the new game menu.
				IGameScreen menu = CUIManager.instance.GetScreen("MainMenuScreen");
				if (menu != null)
				{
					CUIManager.instance.SetActiveScreen(menu, -1f, -1f, new List<IGameSubScreen> { menu.GetSubScreen("Main_Sub_NewGame") });
				}
			}
		}
	}

	/// <summary>
	/// Starts the game from the current step, once every step has been seen.
	/// </summary>
	private void OnClickStart()
	{
		if (!AllScreensSeen)
		{
			return;
		}
		if (currentStep >= 0 && currentStep < steps.Count && !steps[currentStep].ChooseOption())
		{
			return;
		}
		StartGame();
	}

	/// <summary>
	/// The Disease X step only applies when Disease X was chosen; it is then switched on.
	/// </summary>
	private bool Applies(IGameSetupSubScreen step)
	{
		if (step is CGSDiseaseXSubScreen)
		{
			return DiseaseType == Disease.EDiseaseType.DISEASEX;
		}
		return true;
	}

	/// <summary>
	/// Shows the first step from index on, going in direction, that applies and is not locked. A
	/// locked step has its value forced by the game's setup parameters and counts as done. False
	/// when no such step is left.
	/// </summary>
	private bool ShowStep(int index, int direction)
	{
		for (int i = index; i >= 0 && i < steps.Count; i += direction)
		{
			IGameSetupSubScreen step = steps[i];
			if (!Applies(step))
			{
				continue;
			}
			if (step.CheckScreenLocked())
			{
				step.setupComplete = true;
				continue;
			}
			if (step is CGSDiseaseXSubScreen)
			{
				CGameManager.usingDiseaseX = true;
			}
			currentStep = i;
			SetActiveSubScreen(step);
			if (i == LastStepIndex())
			{
				AllScreensSeen = true;
			}
			UpdateNavigation();
			return true;
		}
		return false;
	}

	private int LastStepIndex()
	{
		for (int i = steps.Count - 1; i >= 0; i--)
		{
			if (Applies(steps[i]))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Title, progress and the steps' mode objects for the current step: a step's activeMode
	/// objects show while it is current, its backgroundMode objects once it is done.
	/// </summary>
	private void UpdateNavigation()
	{
		IGameSetupSubScreen current = currentStep >= 0 && currentStep < steps.Count ? steps[currentStep] : null;
		for (int i = 0; i < steps.Count; i++)
		{
			IGameSetupSubScreen step = steps[i];
			for (int j = 0; j < step.activeMode.Length; j++)
			{
				NGUITools.SetActive(step.activeMode[j], step == current);
			}
			for (int j = 0; j < step.backgroundMode.Length; j++)
			{
				NGUITools.SetActive(step.backgroundMode[j], step != current && step.setupComplete);
			}
		}
		if (current == null)
		{
			return;
		}
		if (titleLabel != null)
		{
			titleLabel.gameObject.SetActive(current.showTitle);
			titleLabel.text = CLocalisationManager.GetText(current.title, CLocalisationManager.ETextType.EAllText);
		}
		if (progressRoot != null)
		{
			progressRoot.SetActive(current.progressBar);
		}
		if (current.progressBar)
		{
			float progress = Mathf.Clamp01(current.GetProgress());
			if (progressSlider != null)
			{
				progressSlider.value = progress;
			}
			if (progressTitleLabel != null)
			{
				progressTitleLabel.text = CLocalisationManager.GetText(current.progressTitle, CLocalisationManager.ETextType.EAllText) + " " + Mathf.RoundToInt(progress * 100f) + "%";
			}
		}
		if (startButton != null)
		{
			startButton.gameObject.SetActive(AllScreensSeen);
		}
	}

	/// <summary>
	/// The name typed by the player; else the setup's default name; else a random name; else the
	/// disease type's own name.
	/// </summary>
	private string GetDiseaseName()
	{
		if (diseaseNameInput != null && !string.IsNullOrEmpty(diseaseNameInput.value) && diseaseNameInput.value.Trim().Length > 0)
		{
			return diseaseNameInput.value.Trim();
		}
		string defaultName = CGameManager.game.SetupParameters.defaultName;
		if (!string.IsNullOrEmpty(defaultName))
		{
			return defaultName;
		}
		if (RandomNameGenerator.instance != null)
		{
			try
			{
				string random = RandomNameGenerator.instance.GenerateName();
				if (!string.IsNullOrEmpty(random))
				{
					return random;
				}
			}
			catch (System.Exception e)
			{
				Debug.LogWarning("No random disease name: " + e.Message);
			}
		}
		return CLocalisationManager.GetText(CGameManager.GetDiseaseName(DiseaseType), CLocalisationManager.ETextType.EAllText);
	}

	/// <summary>
	/// Gives the game the choices (difficulty, disease, genes, cheats), readies the map and opens
	/// the start country screen.
	/// </summary>
	private void StartGame()
	{
		IGame game = CGameManager.game;
		if (game == null)
		{
			Debug.LogError("CGSScreen: no game to set up.");
			return;
		}
		game.Difficulty = Difficulty;
		game.ChooseDisease(GetDiseaseName(), DiseaseType);
		game.ChooseGenes(new List<Gene>(SelectedGenes.Values).ToArray());
		game.ChooseCheats(GetCheats());
		if (CInterfaceManager.instance != null)
		{
			CInterfaceManager.instance.SetPortRendererState(true);
			CInterfaceManager.instance.SetDiseaseCreationProgress(1);
			CInterfaceManager.instance.InitialiseCountryViews();
		}
		if (DynamicMusic.instance != null)
		{
			DynamicMusic.instance.FadeOut();
		}
		currentStep = -1;
		CUIManager.instance.SetActiveScreen(countrySelectScreenName);
	}
}
