using Xunit;

/// <summary>A new classic single player game, from the main menu to days of play, driven as the player drives it.</summary>
public class NewGameTests : MenuSession
{

	[Fact]
	public void ClassicGameStartsInTheChosenCountryAndSpreads()
	{
		// A new player has only Bacteria; the first gene of the DNA slot is unlocked for the test.
		Gene orange = Gene.LoadGenes("Data/Genes/genes").Find(g => g.id == "orange_dna");
		CGameManager.localPlayerInfo.SetGeneUnlocked(orange);

		// The first start shows the cure expansion's popup; the first setup shows what is unlocked.
		Run("click CureDLC_Confirm_Overlay/buttonA");
		// The game types are one choice: back from the speed runs, Classic replaces Speed Run.
		Run("click Main_Sub_Main/buttonSinglePlayer", "click Main_Sub_NewGame/buttonSpeed", "click Main_Sub_NewGame/buttonStart", "click Menu_Sub_Speedrun/buttonBack");
		Run("click Main_Sub_NewGame/buttonClassic", "click Main_Sub_NewGame/buttonStart");
		Assert.True(Active("GameSetupScreen/DiseaseSelection"), output.ToString());
		// The notice has one button: the hidden second one shows no label.
		Assert.DoesNotContain("\"unset\"", Run("show"));
		Run("click Red_Confirm_Overlay_Single/buttonA");
		Assert.False(CUIManager.instance.IsActiveOverlay("Red_Confirm_Overlay_Single"));

		// Virus is still locked: clicking it leaves Bacteria chosen.
		Run("click 000002.Disease Select button - VIRUS", "click 000001.Disease Select button - BACTERIA", "click GameSetupScreen/nextButton");
		Assert.True(Active("GameSetupScreen/GeneSelection"));
		Assert.Equal(Disease.EDiseaseType.BACTERIA, ((CGSScreen)CUIManager.instance.GetScreen("GameSetupScreen")).DiseaseType);

		// The newly unlocked gene is announced once.
		Assert.True(CUIManager.instance.IsActiveOverlay("Red_Confirm_Overlay_Single"));
		Run("click Red_Confirm_Overlay_Single/buttonA");
		Run("click GeneSelection/geneSlot1", "click GeneSelection/gene1", "click GeneSelection/insertGeneButton", "click GameSetupScreen/nextButton");
		Assert.True(Active("GameSetupScreen/DifficultySelection"));
		Run("click DifficultySelection/casual", "click GameSetupScreen/nextButton");

		Assert.Equal("StartCountryScreen", CUIManager.instance.GetCurrentScreen().name);
		Disease disease = CGameManager.localPlayerInfo.disease;
		Assert.Equal(Disease.EDiseaseType.BACTERIA, disease.diseaseType);
		Assert.Contains(disease.genes, g => g.id == "orange_dna");
		Assert.Equal(0u, CGameManager.game.Difficulty);
		Assert.NotNull(disease.GetTechnology("air_1"));
		Assert.True(disease.globalInfectiousness > 0f);

		// The two start popups, then the country and its start bubble.
		Run("click StartCountryScreen/popupSubscreen/close", "click StartCountryScreen/popupSubscreen/close", "click WorldMapController/usa");
		Assert.True(Active("usa/Bonus_COUNTRY_SELECT"), output.ToString());
		Run("click usa/Bonus_COUNTRY_SELECT");

		// The screens as shown, for the message should the HUD not open.
		Run("show");
		Assert.True(CUIManager.instance.GetCurrentScreen().name == "HUDScreen", output.ToString());
		Assert.Equal(IGame.GameState.InProgress, CGameManager.game.CurrentGameState);
		Assert.Equal("usa", disease.nexus.id);
		int startDay = World.instance.DiseaseTurn;

		// Days pass on their own; a popup the world shows is closed as the player would.
		PlayUntil(startDay + 10, 40);
		Assert.True(World.instance.DiseaseTurn >= startDay + 10, "day " + World.instance.DiseaseTurn + " after starting on day " + startDay);
		Assert.Equal(IGame.GameState.InProgress, CGameManager.game.CurrentGameState);
		Assert.True(disease.GetLocalDisease(disease.nexus).allInfected > 0);
	}

	[Fact]
	public void LethalSymptomEvolvedWithDnaBringsDeathsAndTheWorldResearchesTheCure()
	{
		Disease disease = StartClassicGame();
		// Left unnamed, the disease gets a random name, not the player's.
		Assert.False(string.IsNullOrEmpty(disease.name));
		Assert.NotEqual(CGameManager.localPlayerInfo.name, disease.name);

		Run("key Alpha3");
		Assert.True(PlayUntil(() => disease.totalInfected > 1000, 200), "infected " + disease.totalInfected);
		Assert.Equal(0L, disease.totalKilled);

		// Pneumonia needs coughing first; both are paid in DNA.
		disease.evoPoints = 30;
		Assert.True(CGameManager.game.EvolveTech(disease.GetTechnology("coughing")));
		Assert.True(CGameManager.game.EvolveTech(disease.GetTechnology("pneumonia")));
		Assert.True(disease.globalLethality > 0f);
		Assert.True(disease.evoPoints < 30);

		Assert.True(PlayUntil(() => disease.totalKilled > 0, 60), "no deaths by day " + World.instance.DiseaseTurn);
		Assert.True(PlayUntil(() => disease.cureCompletePercent > 0f, 60), "no cure research by day " + World.instance.DiseaseTurn);
		float cure = disease.cureCompletePercent;
		Assert.True(PlayUntil(() => disease.cureCompletePercent > cure, 10));
		Assert.Equal(IGame.GameState.InProgress, CGameManager.game.CurrentGameState);
	}

	[Fact]
	public void TheWorldEndsTheGameWonWhenAllAreDeadLostWhenNoOneIsInfectedOrTheCureIsDone()
	{
		Disease disease = StartClassicGame();
		Run("key Alpha3");
		Assert.True(PlayUntil(() => World.instance.DiseaseTurn > 11, 60));
		World world = World.instance;
		int day = world.DiseaseTurn;
		long infected = disease.totalInfected;
		long healthy = disease.totalHealthy;

		// No one infected while people live: lost.
		disease.totalInfected = 0;
		disease.totalHealthy = 1000;
		world.DoGameUpdate(day + 1);
		Assert.True(world.gameEnded);
		Assert.False(world.gameWon);

		// Fewer than 3 infected and 3 healthy left: all are dead, won.
		world.gameEnded = false;
		disease.totalInfected = 2;
		disease.totalHealthy = 2;
		world.DoGameUpdate(day + 2);
		Assert.True(world.gameEnded);
		Assert.True(world.gameWon);

		// The cure done: it cures the infected, and the game is lost, cured.
		world.gameEnded = false;
		world.gameWon = false;
		disease.totalInfected = infected;
		disease.totalHealthy = healthy;
		disease.cureFlag = true;
		Assert.True(PlayUntil(() => CGameManager.game.CurrentGameState == IGame.GameState.EndGame, 600), "infected " + disease.totalInfected + " on day " + world.DiseaseTurn);
		Assert.False(world.gameWon);
		Assert.Equal(IGame.EndGameResult.Cured, world.gameEndResult);
	}
}
