using System;
using System.Collections.Generic;
using Xunit;

/// <summary>Official scenarios (their list, locks, settings and events) and the cheats, driven as the player drives them.</summary>
public class ScenarioTests : MenuSession
{

	private void OpenOfficialList()
	{
		Run("click CureDLC_Confirm_Overlay/buttonA");
		Run("click Main_Sub_Main/buttonSinglePlayer", "click Main_Sub_NewGame/buttonOfficial", "click Main_Sub_NewGame/buttonStart", "wait 2");
		Assert.True(Active("MainMenuScreen/Menu_Sub_Official"), output.ToString());
	}

	/// <summary>Runs days, closing the popups the world shows, until the condition holds, the days run out or the game ends.</summary>
	private void PlayDays(Func<bool> condition, int days)
	{
		int end = World.instance.DiseaseTurn + days;
		PlayUntil(() => condition() || World.instance.DiseaseTurn >= end || CGameManager.game.CurrentGameState != IGame.GameState.InProgress, int.MaxValue);
	}

	[Fact]
	public void OfficialScenarioStartsWithItsSettingsAndItsEventsFire()
	{
		OpenOfficialList();
		Run("click 3.Scenario Black Death", "wait 2", "click Menu_Sub_Official/scenarioContinue", "wait 2");

		// The scenario fixes the disease type (so the disease step is skipped), the start country and date.
		Assert.Equal(IGame.GameType.Official, CGameManager.gameType);
		Assert.Equal("black_death", CGameManager.game.CurrentLoadedScenario.scenarioInformation.id);
		Assert.True(CGameManager.game.SetupParameters.lockDiseaseType);
		Assert.True(CGameManager.game.SetupParameters.fixedStartCountry);
		Assert.Equal("united_kingdom", CGameManager.game.SetupParameters.startCountryID);
		Assert.Equal(2, CGameManager.game.CurrentLoadedScenario.events.Count);
		Assert.True(Active("GameSetupScreen/GeneSelection"), output.ToString());
		Run("click Red_Confirm_Overlay_Single/buttonA", "click GameSetupScreen/nextButton", "click DifficultySelection/casual", "click GameSetupScreen/nextButton", "wait 2");

		// The intro popup is the scenario's own text, with the disease's name.
		Disease disease = CGameManager.localPlayerInfo.disease;
		Assert.Equal(Disease.EDiseaseType.BACTERIA, disease.diseaseType);
		Assert.Contains("has reached the ports of the United Kingdom.", Run("show"));
		Run("click StartCountryScreen/popupSubscreen/close", "click StartCountryScreen/popupSubscreen/close", "click Bonus_COUNTRY_SELECT");
		Assert.Equal(IGame.GameState.InProgress, CGameManager.game.CurrentGameState);
		Assert.Equal("united_kingdom", disease.nexus.id);
		Assert.Equal(1346, new DateTime(World.instance.startDate).Year);

		// Rats on the ships: once more than 100 are infected, infectiousness goes up by 5, once.
		float infectiousness = disease.globalInfectiousness;
		Country uk = disease.nexus;
		float ukBudget = uk.medicalBudget;
		PlayDays(() => GameEvent.GetFiredCount(World.instance, disease, 1) > 0, 200);
		Assert.Equal(1, GameEvent.GetFiredCount(World.instance, disease, 0));
		Assert.True(disease.globalInfectiousness >= infectiousness + 5f, infectiousness + " -> " + disease.globalInfectiousness);
		Assert.Contains(World.instance.firedEvents[disease.id.ToString()], p => p.Key == 0);

		// Flight from the towns fires after it, in the first country with 1000 infected: the UK,
		// whose medical budget halves.
		Assert.Equal(1, GameEvent.GetFiredCount(World.instance, disease, 1));
		Assert.Equal(ukBudget / 2f, uk.medicalBudget, 3);
		PlayDays(() => false, 3);
		Assert.Equal(1, GameEvent.GetFiredCount(World.instance, disease, 0));
	}

	[Fact]
	public void LockedScenarioCannotBeStarted()
	{
		// The default scenarios are open from the start; the others are locked.
		IPlayerInfo player = CGameManager.localPlayerInfo;
		foreach (string id in CGameManager.DefaultScenarios)
		{
			Assert.NotNull(CGameManager.GetOfficialScenario(id));
			Assert.True(player.HasUnlockedScenario(id), id);
		}
		Assert.False(player.HasUnlockedScenario("golden_age"));

		OpenOfficialList();
		Run("click 5.Scenario Golden Age", "wait 2");
		Assert.False(Active("Menu_Sub_Official/scenarioContinue"));
		Run("click Menu_Sub_Official/scenarioContinue", "wait 3");
		Assert.True(Active("MainMenuScreen/Menu_Sub_Official"), output.ToString());
		Assert.False(CGameManager.game != null && CGameManager.game.CurrentLoadedScenario != null);

		// Once opened it is listed among the open ones.
		player.SetScenarioUnlocked("golden_age");
		Assert.True(player.HasUnlockedScenario("golden_age"));
	}

	[Fact]
	public void EventConditionsAndOutcomes()
	{
		// Literal arithmetic and comparisons; a condition holds when its value is not 0.
		List<GameEvent> events = GameEvent.LoadEvents(
			"<GameEvents><GameEvent Name=\"a\" MaxTimes=\"2\"><EnableCondition><Conditions>" +
			"<Cond Op=\"GREATER_THAN\"><Cond Op=\"PLUS\"><LiteralVal Val=\"2\"/><LiteralVal Val=\"3\"/></Cond><LiteralVal Val=\"4\"/></Cond>" +
			"</Conditions></EnableCondition><EventOutcome LogicalOp=\"IF\"><DebugOut>x</DebugOut></EventOutcome></GameEvent></GameEvents>");
		Assert.Single(events);
		Assert.Equal(2, events[0].maxTimes);
		GameEvent.Context context = new GameEvent.Context();
		Assert.True(GameEvent.AllHold(events[0].enableCondition.parameterConditions, context));
		Assert.Equal(5.0, ((ParameterCondition)events[0].enableCondition.parameterConditions[0].arguments[0]).Evaluate(context));
		Assert.Equal(EventOutcome.ELogicalOp.IF, events[0].outcomes[0].logicalOp);
		Assert.Equal(0.0, ParameterCondition.Combine(ParameterCondition.ECombinationOp.LESS_THAN, 3, 2));
		Assert.Equal(6.0, ParameterCondition.Combine(ParameterCondition.ECombinationOp.MULTIPLY, 3, 2));
		Assert.Equal(12.0, ParameterCondition.ParameterEffectApply(ParameterEffect.EOperator.TIMES, 6, 2));
		Assert.Equal(2.0, ParameterCondition.ParameterEffectApply(ParameterEffect.EOperator.SET, 6, 2));

		// Fields are read from the target: a country's flags and numbers, by their member names.
		Country country = new SPCountry();
		country.wealthy = true;
		country.medicalBudget = 20f;
		context.country = country;
		List<GameEvent> smallpox = Scenario.LoadScenario("smallpox").events;
		Assert.True(GameEvent.AllHold(smallpox[0].countryCondition.parameterConditions, context));
		GameEvent.ApplyEffects(smallpox[0].outcomes[0].countryEffect.parameterEffects, context);
		Assert.Equal(40f, country.medicalBudget);
		Assert.False(GameEvent.AllHold(smallpox[0].countryCondition.parameterConditions, context));
		country.medicalBudget = 10f;
		country.wealthy = false;
		Assert.False(GameEvent.AllHold(smallpox[0].countryCondition.parameterConditions, context));
	}

	[Fact]
	public void ChosenCheatsChangeTheGame()
	{
		// No cheat is open to a new player: a locked one cannot be chosen.
		OpenClassicSetup();
		Assert.True(Active("GameSetupScreen/DifficultySelection"), output.ToString());
		Run("click DifficultySelection/cheatButton", "click Cheat_Overlay/TURBO", "click Cheat_Overlay/acceptButton");
		CGSScreen setup = (CGSScreen)CUIManager.instance.GetScreen("GameSetupScreen");
		Assert.Empty(setup.GetCheats());

		// Winning on brutal and mega brutal opens them.
		CGameManager.localPlayerInfo.SetIntStat("UNLOCK_BRUTAL_CHEATS", 1);
		CGameManager.localPlayerInfo.SetIntStat("UNLOCK_MEGA_CHEATS", 1);
		Run("click DifficultySelection/cheatButton", "click Cheat_Overlay/TURBO", "click Cheat_Overlay/LUCKY_DIP", "click Cheat_Overlay/IMMUNE", "click Cheat_Overlay/acceptButton");
		Assert.Equal(3, setup.GetCheats().Length);
		Run("click DifficultySelection/casual", "click GameSetupScreen/nextButton");

		Disease disease = CGameManager.localPlayerInfo.disease;
		Assert.True(disease.HasCheat(Disease.ECheatType.TURBO));
		Assert.True(disease.HasCheat(Disease.ECheatType.LUCKY_DIP));
		Assert.False(disease.HasCheat(Disease.ECheatType.DOUBLE_STRAIN));
		StartInTheUsa();
		Assert.Equal(IGame.GameState.InProgress, CGameManager.game.CurrentGameState);

		// Lucky dip: traits evolved for free at the start.
		Assert.Equal(IGame.LUCKY_DIP_TECHS, disease.technologies.FindAll(t => disease.IsTechEvolved(t)).Count);

		// Immune: no cure research is kept, whatever the days bring.
		PlayDays(() => false, 15);
		Assert.Equal(0f, disease.cureCompletePercent);
		Assert.Equal(0f, disease.globalCureResearch);
	}

	[Fact]
	public void DoubleStrainAsksForASecondStartCountry()
	{
		CGameManager.localPlayerInfo.SetIntStat("UNLOCK_MEGA_CHEATS", 1);
		OpenClassicSetup();
		Run("click DifficultySelection/cheatButton", "click Cheat_Overlay/DOUBLE_STRAIN", "click Cheat_Overlay/acceptButton");
		Run("click DifficultySelection/casual", "click GameSetupScreen/nextButton");
		StartInTheUsa();

		// The first country does not start the game: a second one is asked for.
		Disease disease = CGameManager.localPlayerInfo.disease;
		Assert.NotEqual(IGame.GameState.InProgress, CGameManager.game.CurrentGameState);
		Assert.Equal("usa", disease.nexus.id);
		Run("click WorldMapController/china", "click china/Bonus_COUNTRY_SELECT");
		Assert.Equal(IGame.GameState.InProgress, CGameManager.game.CurrentGameState);
		Assert.Equal("china", disease.secondNexus.id);
		Assert.True(disease.GetLocalDisease(disease.secondNexus).allInfected > 0);
	}
}
