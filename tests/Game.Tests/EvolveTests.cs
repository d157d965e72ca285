using Xunit;

/// <summary>
/// Evolving the disease in a running classic game: traits bought with DNA points through
/// IGame.EvolveTech and given up through IGame.DeEvolveTech, as the disease screen's tree calls
/// them, and the rules they rest on (prices, requirements, devolve costs and refunds).
/// </summary>
public class EvolveTests : MenuSession
{
	private readonly Disease disease;

	public EvolveTests()
	{
		disease = StartClassicGame();
	}

	[Fact]
	public void TraitsAreEvolvedWithDnaFromTheDiseaseScreenAndDevolved()
	{
		CUIManager.instance.SetActiveScreen("DiseaseScreen");
		Assert.Equal("DiseaseScreen", CUIManager.instance.GetCurrentScreen().name);
		Assert.Same(disease, CDiseaseScreen.instance.disease);
		// A trait's details show while it is chosen, and go with the tab.
		CTechTreeSubScreen tree = (CTechTreeSubScreen)CDiseaseScreen.instance.GetSubScreen("techTree");
		Run("click DiseaseScreen/transmissionButton", "click air_1");
		Assert.True(tree.techName.gameObject.activeInHierarchy);
		Run("click DiseaseScreen/symptomButton");
		Assert.False(tree.techName.gameObject.activeInHierarchy);

		// Air 1 costs 9: with 5 points it is refused and nothing changes.
		Technology air = disease.GetTechnology("air_1");
		disease.evoPoints = 5;
		Assert.False(CGameManager.game.EvolveTech(air));
		Assert.False(disease.IsTechEvolved(air));
		Assert.Equal(5, disease.evoPoints);

		// With 20 it is bought: 9 points spent, infectivity up by 2 and air travel by 0.5.
		disease.evoPoints = 20;
		float infectiousness = disease.globalInfectiousness;
		float airTransmission = disease.airTransmission;
		Assert.True(CGameManager.game.EvolveTech(air));
		Assert.True(disease.IsTechEvolved(air));
		Assert.Equal(11, disease.evoPoints);
		Assert.Equal(infectiousness + 2f, disease.globalInfectiousness, 3);
		Assert.Equal(airTransmission + 0.5f, disease.airTransmission, 3);

		// A symptom: Nausea (2 points) adds 1 severity; the screen shows the points and stats.
		Technology nausea = disease.GetTechnology("nausea");
		float severity = disease.globalSeverity;
		Assert.True(CGameManager.game.EvolveTech(nausea));
		Assert.Equal(9, disease.evoPoints);
		Assert.Equal(severity + 1f, disease.globalSeverity, 3);
		Run("wait 1");
		Assert.Equal("9", CDiseaseScreen.instance.evoPointsLabel.text);

		// Devolving takes the stats back; the first devolve of a tree costs nothing on casual.
		Assert.True(CGameManager.game.DeEvolveTech(nausea));
		Assert.False(disease.IsTechEvolved(nausea));
		Assert.Equal(severity, disease.globalSeverity, 3);
		Assert.Equal(9, disease.evoPoints);
		Assert.Contains(disease.history, h => h is TechHistory && ((TechHistory)h).id == "nausea" && !((TechHistory)h).evolved);
	}

	[Fact]
	public void PricesRequirementsAndDevolveCostsFollowTheRules()
	{
		Technology air1 = disease.GetTechnology("air_1");
		Technology air2 = disease.GetTechnology("air_2");
		Technology nausea = disease.GetTechnology("nausea");
		Technology vomiting = disease.GetTechnology("vomiting");
		disease.evoPoints = 100;

		// The price is the trait's cost; Air 2 needs Air 1 first, Vomiting needs Nausea.
		Assert.Equal(9, disease.GetEvolveCost(air1));
		Assert.False(disease.CanEvolve(air2));
		Assert.False(CGameManager.game.EvolveTech(air2));
		Assert.True(CGameManager.game.EvolveTech(air1));
		Assert.True(disease.CanEvolve(air2));
		Assert.True(CGameManager.game.EvolveTech(air2));
		Assert.Equal(100 - 9 - 14, disease.evoPoints);

		// An evolved trait that another needs cannot be devolved; the last of the line can.
		Assert.False(disease.CanDeEvolve(air1));
		Assert.False(CGameManager.game.DeEvolveTech(air1));
		Assert.True(CGameManager.game.DeEvolveTech(air2));
		Assert.True(disease.CanDeEvolve(air1));

		// Each devolve of a tree makes the next dearer by 2 on casual: the second costs 2.
		Assert.Equal(2, disease.GetDeEvolveCost(air1));
		int points = disease.evoPoints;
		Assert.True(CGameManager.game.DeEvolveTech(air1));
		Assert.Equal(points - 2, disease.evoPoints);

		// A negative devolve cost refunds, never more than the trait's price.
		Assert.True(CGameManager.game.EvolveTech(nausea));
		Assert.True(CGameManager.game.EvolveTech(vomiting));
		disease.symptomDevolveCost = -50;
		points = disease.evoPoints;
		Assert.Equal(-disease.GetEvolveCost(vomiting), disease.GetDeEvolveCost(vomiting));
		Assert.True(CGameManager.game.DeEvolveTech(vomiting));
		Assert.Equal(points + disease.GetEvolveCost(vomiting), disease.evoPoints);

		// A devolve the disease cannot pay for is refused.
		disease.symptomDevolveCost = 10;
		disease.evoPoints = 3;
		Assert.False(CGameManager.game.DeEvolveTech(nausea));
		Assert.True(disease.IsTechEvolved(nausea));
	}
}
