/*
 * These tests play a classic bacteria game started by StartGame and save it, either through the
 * game's SaveGame or through the pause menu's save screen. They then read the save back, either by
 * restarting and using the main menu's load screen, or by using the pause menu's load screen.
 * Values recorded before the save are compared with the loaded game. Saves are addressed by slot
 * number through CGameManager.saves, while the list rows have names of their own. The clicks go
 * through Program.Run with the shared output, so each step's text collects there.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// Saving and loading, driven as the player drives them: the pause menu's save screen, the main
/// menu's load screen, and a saved game going on after the program starts again.
/// </summary>
public class SaveTests : MenuSession
{

	[Fact]
	public void ASavedGameLoadsFromTheMenuAfterARestartAndGoesOn()
	{
		IGame game = StartGame(IGame.GameType.Classic, Disease.EDiseaseType.BACTERIA, 90);
		Disease disease = game.GetMyDisease();
		// Setting 20 DNA ensures that some trait is affordable. With it, the search below picks
		// the first open trait that can be evolved and costs at most 20.
		disease.evoPoints = 20;
		Technology trait = disease.technologies.Find(t => disease.CanEvolve(t) && !disease.IsTechEvolved(t) && disease.GetEvolveCost(t) <= disease.evoPoints);
		Assert.NotNull(trait);
		Assert.True(game.EvolveTech(trait));
		// These figures are taken after the evolution, so the save must hold them as they are now.
		int traits = disease.technologies.Count;
		int day = game.world.DiseaseTurn;
		int evoPoints = disease.evoPoints;
		long infected = disease.totalInfected;
		long infectedInUSA = disease.GetLocalDisease(game.world.GetCountry("usa")).allInfected;
		Assert.True(day > 0);
		game.SaveGame(0);

		Restart();
		Program.Run("click Main_Sub_Main/buttonLoad", output);
		Program.Run("click Menu_Sub_Load/loadGameButton", output);

		game = CGameManager.game;
		Assert.NotNull(game);
		disease = game.GetMyDisease();
		Assert.Equal(day, game.world.DiseaseTurn);
		Assert.Equal("Test", disease.name);
		Assert.Equal(Disease.EDiseaseType.BACTERIA, disease.diseaseType);
		Assert.Equal(traits, disease.technologies.Count);
		// The trait is checked by id, because the object found earlier belongs to the disease from
		// before the restart.
		Assert.True(disease.IsTechEvolved(trait.id));
		Assert.Contains(disease.technologies, t => t.id == trait.id);
		Assert.Equal(evoPoints, disease.evoPoints);
		Assert.Equal(infected, disease.totalInfected);
		Assert.Equal(infectedInUSA, disease.GetLocalDisease(game.world.GetCountry("usa")).allInfected);
		Assert.Equal("usa", disease.nexus.id);
		Assert.Equal("HUDScreen", CUIManager.instance.GetCurrentScreen().name);
		EngineHost.Frames(90);
		// After 90 more frames the day must have moved past the saved one, which shows that the
		// loaded game keeps running.
		Assert.True(game.world.DiseaseTurn > day, "the loaded game goes on");
	}

	[Fact]
	public void ThePauseMenuSavesOverwritesAndDeletesAndTheLoadListShowsIt()
	{
		IGame game = StartGame(IGame.GameType.Classic, Disease.EDiseaseType.BACTERIA, 60);
		CUIManager.instance.OpenPauseScreen(true);
		// The two frames let the pause screen settle before its buttons are clicked.
		EngineHost.Frames(2);
		Program.Run("click Pause_Sub_Main/buttonSave", output);
		Assert.True(Active("Pause_Sub_Save"));

		// The new-save slot is selected first: saving needs no confirmation.
		Program.Run("click Pause_Sub_Save/loadGameButton", output);
		Program.Run("click Red_Confirm_Overlay/buttonB", output);
		Program.Run("click 000000.Save", output);
		Program.Run("click Pause_Sub_Save/loadGameButton", output);
		Program.Run("click Red_Confirm_Overlay/buttonB", output);
		List<ISaves.SaveMetaData> saves = CGameManager.saves.GetSavedGames();
		// The two saves take slots 1 and 2, in that order.
		Assert.Equal(new[] { 1, 2 }, saves.ConvertAll(s => s.saveSlot));
		Assert.All(saves, s => Assert.Equal("Test", s.diseaseName));

		// Overwriting slot 2 (listed as "000001.Save") asks first.
		string saved = CGameManager.saves.ReadGame(2);
		// Changing the DNA makes the game differ from slot 2's save, so the rewritten save text
		// can be told apart from the old one.
		game.GetMyDisease().evoPoints += 7;
		Program.Run("click 000001.Save", output);
		Program.Run("click Pause_Sub_Save/loadGameButton", output);
		Program.Run("click Red_Confirm_Overlay/buttonB", output);
		Program.Run("click Red_Confirm_Overlay/buttonB", output);
		Assert.NotEqual(saved, CGameManager.saves.ReadGame(2));
		Assert.Equal(2, CGameManager.saves.GetSavedGames().Count);

		// Deleting slot 1 ("000002.Save") asks first too.
		Program.Run("click 000002.Save", output);
		Program.Run("click Pause_Sub_Save/deleteGameButton", output);
		Program.Run("click Red_Confirm_Overlay/buttonB", output);
		// Only slot 2 remains after the deletion.
		Assert.Equal(new[] { 2 }, CGameManager.saves.GetSavedGames().ConvertAll(s => s.saveSlot));
		// Its details go with it.
		CLoadSaveSubScreen saveScreen = (CLoadSaveSubScreen)CUIManager.instance.GetScreen("PauseScreen").GetSubScreen("Pause_Sub_Save");
		Assert.False(saveScreen.gameName.gameObject.activeInHierarchy);
		Assert.False(saveScreen.cureProgress.gameObject.activeInHierarchy);

		// Quit to the menu: its load list holds the one save left.
		Program.Run("click Pause_Sub_Save/buttonBack", output);
		Program.Run("click Pause_Sub_Main/buttonQuit", output);
		Program.Run("click Red_Confirm_Overlay/buttonB", output);
		// Quitting lands on the new-game submenu, so its Back button leads to the main menu's Load
		// button.
		Assert.Null(CGameManager.game);
		Program.Run("click Main_Sub_NewGame/buttonBack", output);
		Program.Run("click Main_Sub_Main/buttonLoad", output);
		Assert.True(Active("Menu_Sub_Load"));
		// The output is cleared so that the next show lists only the load screen.
		output.GetStringBuilder().Clear();
		Program.Run("show", output);
		Assert.Contains("[000001.Save]", output.ToString());
		Assert.DoesNotContain("[000002.Save]", output.ToString());
		Assert.DoesNotContain("[buttonPrefab", output.ToString());
	}

	[Fact]
	public void ThePauseMenuLoadsASaveInPlaceOfTheRunningGameAfterAsking()
	{
		IGame game = StartGame(IGame.GameType.Classic, Disease.EDiseaseType.BACTERIA, 60);
		int points = game.GetMyDisease().evoPoints;
		CUIManager.instance.OpenPauseScreen(true);
		EngineHost.Frames(2);
		Program.Run("click Pause_Sub_Main/buttonSave", output);
		Program.Run("click Pause_Sub_Save/loadGameButton", output);
		Program.Run("click Red_Confirm_Overlay/buttonB", output);
		// The DNA changes after the save. Loading must bring back the value recorded before it.
		game.GetMyDisease().evoPoints += 7;

		Program.Run("click Pause_Sub_Save/buttonBack", output);
		Program.Run("click Pause_Sub_Main/buttonLoad", output);
		Assert.True(Active("Pause_Sub_Load"));
		Program.Run("click Pause_Sub_Load/loadGameButton", output);
		Program.Run("click Red_Confirm_Overlay/buttonB", output);
		Assert.Equal(points, CGameManager.game.GetMyDisease().evoPoints);
		Assert.Equal("HUDScreen", CUIManager.instance.GetCurrentScreen().name);
	}

	[Fact]
	public void AnEmptySlotDoesNotLoad()
	{
		bool bFile = false;
		// Slot 3 was never written: the load fails, bFile stays false and no game is created.
		Assert.False(CGameManager.LoadGame(3, ref bFile));
		Assert.False(bFile);
		Assert.Null(CGameManager.game);
	}

	[Fact]
	public void AGameSavedWhereDecimalsTakeACommaLoadsItsRoutesAsTheyWere()
	{
		// A German machine writes a route's time 0.5 as 0,5, and the save lists routes with commas.
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The culture applies to the whole thread, so it is restored in finally even if an
		// assertion fails.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			IGame game = StartGame(IGame.GameType.Classic, Disease.EDiseaseType.BACTERIA, 90);
			List<float> times = new List<float>();
			game.world.countries.ForEach(c => times.AddRange(c.airRoutes.ConvertAll(r => r.currentTime)));
			game.SaveGame(0);

			Restart();
			Program.Run("click Main_Sub_Main/buttonLoad", output);
			Program.Run("click Menu_Sub_Load/loadGameButton", output);
			List<float> loaded = new List<float>();
			CGameManager.game.world.countries.ForEach(c => loaded.AddRange(c.airRoutes.ConvertAll(r => r.currentTime)));
			// Exact equality means that every route time of every country is the same after the
			// round trip.
			Assert.Equal(times, loaded);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}
}
