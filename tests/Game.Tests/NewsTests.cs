using UnityEngine;
using Xunit;

/// <summary>News of a classic game: the government's closures make news stories, dated by their own day.</summary>
public class NewsTests : MenuSession
{

	[Fact]
	public void AnAirportClosureMakesANewsStory()
	{
		StartClassicGame();
		Assert.Equal("HUDScreen", CUIManager.instance.GetCurrentScreen().name);
		// The HUD collects the news when it shows again.
		Run("click HUDScreen/buttonDisease");

		// The simulation closes the airport as it does when priority climbs.
		Country usa = World.instance.countries.Find(c => c.id == "usa");
		usa.airportStatus = false;
		int turn = World.instance.DiseaseTurn;
		for (int i = 0; i < 20 && World.instance.DiseaseTurn <= turn; i++)
		{
			Run("wait 30");
		}
		Assert.Contains(World.CloseAirportsAction, usa.actionsTaken);
		IGame.NewsItem story = CGameManager.game.gameHistory.NewsStories.Find(n => n.country == usa);
		Assert.NotNull(story);
		Run("wait 90", "click DiseaseScreen/buttonHUD");
		Assert.True(World.instance.DiseaseTurn > story.turn);
		NewsDateObject[] dates = EngineHost.FindObject("HUDScreen/newsHistory").GetComponentsInChildren<NewsDateObject>(true);
		Assert.Contains(dates, d => d.dateText.text == CGameManager.GetDisplayDate(story.turn));
		Assert.DoesNotContain(dates, d => d.dateText.text == CGameManager.GetDisplayDate());
	}
}
