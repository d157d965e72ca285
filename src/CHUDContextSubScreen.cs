/*
 * Fills the HUD stats bar for either the whole world or one selected country. SetContextWorld and
 * SetContextCountry choose the scope, set State (which raises StateChanged) and call Refresh.
 * Refresh writes the infected and dead numbers for that scope and rebuilds the bar's Population.
 * While a game is in progress, it also adds any newly active abilities to both ability subscreens.
 * Setup must run first, because it fills allAbilities, resets the ability record and points the
 * current bar and text at the configured ones. SetActive swaps sprites and bar order when the
 * disease switches to or from FAKE_NEWS. Clicking the bar opens the matching world or country
 * screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BravoVel;

// Represents the context display bar in the main gameplay screen to show global and region/community statistics

public class CHUDContextSubScreen : IGameSubScreen, ITutorial
{
	public enum ContextState
	{
		World,
		Country
	}

	public delegate void StateChange(ContextState state);

    /// <summary>
    /// Null in world scope; assigned by SetContextCountry.
    /// </summary>
    public Country Country { get; private set; }
    public event StateChange StateChanged;
    /// <summary>
    /// The setter raises StateChanged on every assignment, even when the value is unchanged.
    /// </summary>
    public ContextState State
	{
		get { return _state; }
		set
		{
			_state = value;
			if (this.StateChanged != null)
			{
				this.StateChanged(value);
			}
		}
	}

	//Stats bar at the top
	[Header("UI Elements")]
    public HudBarObject humanBar;
    /// <summary>
    /// The bar and text that are actually updated; Setup points them at humanBar and humanText.
    /// </summary>
    protected HudBarObject currentHumanBar;
    public HudTextObject humanText;
    protected HudTextObject currentHumanText;
	public UILabel contextTitleText;
	public UIButton buttonContext;
	public UIButton buttonContextBox;
    public DefconObject defconObject;

    protected Population.Type PopType { get; set; }

    // Border and trait icons
    [Header("Trait / Border Icons")]
    public List<CountryIcon> mpIcons;
    public List<CountryBorder> borderIcons;
    private ContextState _state;

    //Ability screens
    [Header("Ability Screens")]
    public CHUDAbilitySubScreen abilitySubScreen;
    public CHUDAbilitiesHelpSubScreen abilityHelpSubScreen;

    protected CHUDScreen hudScreen;

    protected Disease mpDisease;
    /// <summary>
    /// Null in world scope; used to open the country screen and for single-player country numbers.
    /// </summary>
    protected LocalDisease mpLocalDisease;

    /// <summary>
    /// Records abilities already added, so CheckAbilities adds each type at most once; Setup clears
    /// it.
    /// </summary>
    protected IDictionary<EAbilityType, bool> activeAbilities = new Dictionary<EAbilityType, bool>();
    /// <summary>
    /// Every EAbilityType value, filled in Setup.
    /// </summary>
    protected EAbilityType[] allAbilities;

    public override void Initialise()
    {
        base.Initialise();
        hudScreen = (CHUDScreen)gameScreen;
        EventDelegate.Set(this.buttonContext.onClick, new EventDelegate.Callback(this.OpenContextScreen));
        EventDelegate.Set(this.buttonContextBox.onClick, new EventDelegate.Callback(this.OpenContextScreen));

		// The child classes will handle this.
		if (!GetType().IsSubclassOf(typeof(CHUDContextSubScreen)))
		{
			BravoVel.TutorialSystem.RegisterInterface(this);
		}
    }

    /// <summary>
    /// Whether the fake-news sprites and order are applied, so SetActive only swaps them when the
    /// disease type changes.
    /// </summary>
    private bool UsingFakeNews = false;

    public override void Setup()
    {
        // Stays null without a local player, and Refresh then returns early.
        mpDisease = null;
        if (CGameManager.localPlayerInfo != null)
        {
            mpDisease = CGameManager.localPlayerInfo.disease;
        }

        currentHumanBar = humanBar;
        currentHumanText = humanText;

        allAbilities = (EAbilityType[])Enum.GetValues(typeof(EAbilityType));
        activeAbilities.Clear();
    }

    protected void AddAbility(EAbilityType type)
    {
        // The ability is looked up before either subscreen is checked.
        ActiveAbility aa = CGameManager.game.Abilities[type];
        if (!abilitySubScreen)
        {
            Debug.LogError("Tried to add ability of type '" + type + "' but no subscreen");
        }
        else if (!abilityHelpSubScreen)
        {
            Debug.LogError("Tried to add ability of type '" + type + "' but no help subscreen");
        }
        else
        {
            abilitySubScreen.AddAbility(type, aa);
            abilityHelpSubScreen.AddAbility(type, aa);
        }
        // Marked active even when a subscreen is missing, so the add is not tried again.
        activeAbilities[type] = true;
    }

    public override void SetActive(bool active)
    {
        base.SetActive(active);
        if (active)
        {
            mpDisease = CGameManager.localPlayerInfo.disease;
            Refresh();

            if (mpDisease.diseaseType == Disease.EDiseaseType.FAKE_NEWS)
            {
                if (!UsingFakeNews)
                {
                    UsingFakeNews = true;

                    currentHumanText.SetInfectedSprite("Deceived");
                    currentHumanText.SetDeadSprite("Informed");

                    // Fake news puts the bar in the order Infected, Healthy, Dead; the other
                    // branch restores Dead, Infected, Healthy.
                    currentHumanBar.SetOrder(new Population.Demographic[] { Population.Demographic.Infected, Population.Demographic.Healthy, Population.Demographic.Dead });
                    currentHumanBar.SetSprites("Bar_Infected", "Bar_Default", "Bar_Healthy");
                }
            }
            else if (UsingFakeNews)
            {
                UsingFakeNews = false;

                currentHumanText.SetInfectedSprite("Infected");
                currentHumanText.SetDeadSprite("Dead");

                currentHumanBar.SetOrder(new Population.Demographic[] { Population.Demographic.Dead, Population.Demographic.Infected, Population.Demographic.Healthy });
                currentHumanBar.SetSprites("Bar_Dead", "Bar_Infected", "Bar_Healthy");
            }
        }
    }

    public virtual void CheckAbilities()
    {
        // In the cure tutorial, no ability buttons appear until module C10 is complete.
        if (CGameManager.gameType == IGame.GameType.CureTutorial && !TutorialSystem.IsModuleComplete("C10"))
            return;

        for (int i = 0; i < allAbilities.Length; i++)
        {
            // IsAbilityActive is given the enum member's name as a string.
            if (!activeAbilities.ContainsKey(allAbilities[i]) && mpDisease.IsAbilityActive(allAbilities[i].ToString()))
            {
                AddAbility(allAbilities[i]);
            }
        }
    }

    public override void Refresh()
    {
        // Until both the disease and the game exist, Refresh changes nothing.
        if (mpDisease == null || CGameManager.game == null)
        {
            return;
        }
        if (State == ContextState.Country)
        {
            RefreshContextCountry();
        }
        else if (State == ContextState.World)
        {
            RefreshContextWorld();
        }

        SetBar();

        // Abilities are only picked up while the game state is InProgress.
        if (CGameManager.game.CurrentGameState == IGame.GameState.InProgress)
        {
            CheckAbilities();
        }
    }

    public void RefreshBorders()
    {
    }

    public void OpenContextScreen()
    {
        // In the cure tutorial, clicking the bar does nothing.
        if(CGameManager.gameType == IGame.GameType.CureTutorial)
        {
            return;
        }


        else if (State == ContextState.World)
        {
            CUIManager.instance.OpenWorldScreen();
            return;
        }
        else if (State == ContextState.Country)
        {
            // While tutorial module 17A is active, the click advances the tutorial instead.
            // OnTutorialComplete opens the country screen once 17A finishes.
            if (CGameManager.IsTutorialGame && TutorialSystem.IsModuleActive("17A"))
            {
                PIETutorialSystem pIETutorialSystem = (PIETutorialSystem)TutorialSystem.Instance;
                pIETutorialSystem.StartCoroutine(pIETutorialSystem.UpdateTutorial());
            }
            else
            {
                CUIManager.instance.OpenCountryScreen(Country, mpLocalDisease.disease);
            }
        }
    }

    public virtual void SetContextWorld()
    {
        Country = null;
        mpLocalDisease = null;
        contextTitleText.text = CLocalisationManager.GetText("World", CLocalisationManager.ETextType.EAllText);
        CountryIcon.HideIcons(mpIcons);

        foreach (CountryBorder border in borderIcons)
        {
            border.Country = null;
        }
        State = ContextState.World;
        Refresh();
    }

    protected virtual void RefreshContextWorld()
    {
        long numInfected = mpDisease.GetCurrentTotalInfected();
        long numKilled = World.instance.GetTotalDead();

        if(mpDisease.diseaseType == Disease.EDiseaseType.FAKE_NEWS)
        {
            // For fake news, the dead slot shows the "Healthy" sprite.
            currentHumanText?.SetDeadSprite("Healthy");
        }
        else
        {
            currentHumanText?.SetDeadSprite("Dead");
        }

        currentHumanText.SetInfectedSprite("Infected");
        currentHumanText.SetInfectedText("Infected");

        currentHumanText.SetInfectedNumber(numInfected.ToString());
        currentHumanText.SetDeadNumber(numKilled.ToString());
    }

    public virtual void SetContextCountry(Country country)
    {
        // A country with no original population shows the world view instead.
        if (country.originalPopulation == 0L)
        {
            this.SetContextWorld();
            return;
        }
        Country = country;
        mpLocalDisease = mpDisease.GetLocalDisease(country);

        SetCountryTitleText(country);

        CountryIcon.SetIcons(mpIcons, Country);
        foreach (CountryBorder border in borderIcons)
        {
            border.Country = Country;
        }
        State = ContextState.Country;
        Refresh();
    }

    public virtual void SetCountryTitleText(Country country)
    {
        contextTitleText.text = CLocalisationManager.GetText(country.name, CLocalisationManager.ETextType.EAllText);
    }

    protected virtual void RefreshContextCountry()
    {
        if (CGameManager.IsMultiplayerGame)
        {
            // These stay null unless the game type is VersusMP or CoopMP.
            LocalDisease myLocalDisease = null;
            LocalDisease theirLocalDisease = null;

            if (CGameManager.gameType == IGame.GameType.VersusMP)
            {
                MultiplayerGame game = (MultiplayerGame)CGameManager.game;
                myLocalDisease = Country.GetLocalDisease(game.GetMyDisease());
                theirLocalDisease = Country.GetLocalDisease(game.GetTheirDisease());
            }
            else if (CGameManager.gameType == IGame.GameType.CoopMP)
            {
                CooperativeGame game = (CooperativeGame)CGameManager.game;
                myLocalDisease = Country.GetLocalDisease(game.GetMyDisease());
                theirLocalDisease = Country.GetLocalDisease(game.GetTheirDisease());
            }

            // When dots are hidden, the infected slot shows the country's original population with
            // the Unknown sprite. The dead count is shown either way.
            if (CGameManager.game.CanSeeDots(Country))
            {
                currentHumanText.SetInfectedSprite("Infected");
                currentHumanText.SetInfectedText("IG_Infected");

                currentHumanText.SetInfectedNumber(myLocalDisease.infectedPopulation.ToString());
                // Deaths from both diseases are summed. For example, 100 from the local disease
                // and 50 from the other give 150.
                currentHumanText.SetDeadNumber((myLocalDisease.killedPopulation + theirLocalDisease.killedPopulation).ToString());
            }
            else
            {
                currentHumanText.SetInfectedSprite("Unknown");
                currentHumanText.SetInfectedText("Stats_Unknown");

                currentHumanText.SetInfectedNumber((Country.originalPopulation).ToString());
                currentHumanText.SetDeadNumber((myLocalDisease.killedPopulation + theirLocalDisease.killedPopulation).ToString());
            }
        }
        else
        {
            // Single-player numbers come from the local disease that was set when the country was
            // chosen.
            currentHumanText.SetInfectedNumber((this.mpLocalDisease.infectedPopulation).ToString());
            currentHumanText.SetDeadNumber((this.mpLocalDisease.killedPopulation).ToString());
        }

        // Borders are refreshed in both branches, after the numbers.
        foreach (CountryBorder border in borderIcons)
        {
            border.Refresh();
        }
    }

    /// <summary>
    /// Builds the population for the current scope: the selected country, or the whole world.
    /// </summary>
    protected Population CreatePopulation(Population.Type type)
    {
        if(State == ContextState.Country)
        {
            return new Population(Country, type);
        }
        else
        {
            return new Population(World.instance, type);
        }
    }

    protected virtual void SetBar()
    {
        currentHumanBar.Population = CreatePopulation(Population.Type.Standard);
    }

    #region Tutorial Callbacks
    public void OnTutorialBegin(Tutorial.Module withModule) { }

    public void OnTutorialComplete(Tutorial.Module completedModule)
    {
        // Finishing module 17A opens the country screen that the earlier click deferred, but only
        // if a country is still selected.
        if (completedModule.Name == "17A")
        {
            if (Country != null && mpLocalDisease != null)
            {
                CUIManager.instance.OpenCountryScreen(Country, mpLocalDisease.disease);
            }
        }
    }

    public void OnTutorialSkip(Tutorial.Module skippedModule) { }
    public void OnTutorialModeExit(Tutorial.Module currentModule) { }
    public void OnTutorialSuspend(Tutorial.Module currentModule) { }
    public void OnTutorialResume(Tutorial.Module currentModule) { }
    #endregion
}
