using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Co-op games, driven as the player drives them: the practice game with a computer partner from
/// the lobby.
/// </summary>
public class CoopTests : MenuSession
{
	public CoopTests()
	{
		CloseNotice();
	}

	[Fact]
	public void PracticeGameFromTheLobbyRunsToItsEndWithThePartnerPlaying()
	{
		Run("click Main_Sub_Main/buttonMultiPlayer", "click buttonPlayOnline", "click Multi_GameMode/coop", "click Multi_GameMode/play");
		Run("click practiceMatchButton", "click startPracticeGameButton");
		CooperativeGame game = CGameManager.game as CooperativeGame;
		Assert.True(game != null && game.IsAIGame, output.ToString());
		Run("click Popup_Overlay/close", "click Popup_Overlay/close", "click WorldMapController/usa", "click usa/Bonus_COUNTRY_SELECT");
		Assert.Equal("HUDScreenMP", CUIManager.instance.GetCurrentScreen().name);
		Assert.True(EngineHost.FindObject("HUDScreenMP/coopBar").activeInHierarchy);

		// The partner's disease spreads from its own start and evolves with its DNA.
		Disease partner = game.GetTheirDisease();
		Run("click HUDScreenMP/buttonSpeed3");
		Assert.True(PlayUntil(() => partner.technologies.Any(t => partner.IsTechEvolved(t)) && partner.totalInfected > 1000, 120), partner.evoPoints + " dna, " + partner.totalInfected + " infected, " + partner.technologies.Count + " techs, day " + World.instance.DiseaseTurn);

		// Both cures come out; once nobody is infected the game ends, both diseases cured.
		foreach (CoopDisease disease in World.instance.diseases)
		{
			disease.diseaseNoticed = true;
			disease.cureRequirements = 1f;
		}
		Assert.True(PlayUntil(() => World.instance.gameEnded, 300), string.Join("; ", World.instance.diseases.Select(d => d.totalInfected + " infected, cure " + d.cureCompletePercent)));
		Assert.Equal(IGame.EndGameResult.Cured, World.instance.gameEndResult);
		Assert.True(PlayUntil(() => CUIManager.instance.GetCurrentScreen().name == "ResultScreen", 60), Run("show"));
		Run("click ResultScreen/continueButton");
		string shown = Run("show");
		Assert.Contains("MultiplayerEndScreen MP_EndScreen", shown);
		Assert.Contains("\"" + partner.name + "\"", shown);
		Run("click MP_EndScreen/exit");
		Assert.Equal("MainMenuScreen", CUIManager.instance.GetCurrentScreen().name);
	}
}
