using Xunit;

/// <summary>News of a classic game: the government's closures make news stories.</summary>
public class NewsTests : MenuSession
{

	[Fact]
	public void AnAirportClosureMakesANewsStory()
	{
		StartClassicGame();
		Assert.Equal("HUDScreen", CUIManager.instance.GetCurrentScreen().name);

		// The simulation closes the airport as it does when priority climbs.
		Country usa = World.instance.countries.Find(c => c.id == "usa");
		usa.airportStatus = false;
		int turn = World.instance.DiseaseTurn;
		for (int i = 0; i < 20 && World.instance.DiseaseTurn <= turn; i++)
		{
			Run("wait 30");
		}
		Assert.Contains(World.CloseAirportsAction, usa.actionsTaken);
		Assert.Contains(CGameManager.game.gameHistory.NewsStories, n => n.country == usa);
	}
}
