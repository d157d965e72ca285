/*
 * Fills the multiplayer country screen, where the figures shown depend on whether CGameManager
 * lets the local player see this country's dots. Each set method fetches the country's local
 * disease for both players. When the dots are visible, per-player figures appear; otherwise the
 * opponent's infections are merged with the healthy count into one unknown value. Test mode in
 * SetChart replaces every chart slice with a fraction of the original population.
 */
using UnityEngine;
using UnityEngine.UI;

public class CCountryScreenMP : CCountryScreen
{
	
	#region Variables

	public UILabel statsInfectedValueP1;

	public UILabel statsDeadValueP1;

	public UILabel statsInfectedValueP2;

	public UILabel statsDeadValueP2;

	public GameObject statsDefaultObj;

	public GameObject statsUnkownObj;

	public UILabel statsUnknown;

	public UILabel statsUnknownDead;

	#endregion

	#region METHODS

	#region EDITOR METHODS

	public override void Initialise()
	{
		base.Initialise();
	}

	public override void Setup()
	{
		base.Setup();
	}

	#endregion

	public override void SetActive(bool b)
	{
		base.SetActive(b);
	}

	public override void Refresh()
	{
		base.Refresh();
	}

	#region Set UI Methods

	/// <summary>
	/// Country-wide healthy, infected and dead totals are written before the visibility check, so
	/// they appear in both branches.
	/// </summary>
	public override void SetStats()
	{
		statsHealthyValue.text = FormatPopulation(mpCountry.totalHealthy);
		statsInfectedValue.text = FormatPopulation(mpCountry.totalInfected);
		statsDeadValue.text = FormatPopulation(mpCountry.deadPopulation);

		var localPlyDisease = mpCountry.GetLocalDisease(CGameManager.game.GetMyDisease());
		var opponentDisease = mpCountry.GetLocalDisease(CGameManager.game.GetTheirDisease());

		if (CGameManager.game.CanSeeDots(mpCountry))
		{
			statsDefaultObj.SetActive(true);
			statsUnkownObj.SetActive(false);

			statsInfectedValueP1.text = FormatPopulation(localPlyDisease.infectedPopulation);
			statsDeadValueP1.text = FormatPopulation(localPlyDisease.killedPopulation);

			statsInfectedValueP2.text = FormatPopulation(opponentDisease.infectedPopulation);
			statsDeadValueP2.text = FormatPopulation(opponentDisease.killedPopulation);
		}
		else
		{
			statsDefaultObj.SetActive(false);
			statsUnkownObj.SetActive(true);

			// With 900 healthy and 100 opponent-infected, the unknown label shows 1000, and the
			// deaths of both players are shown together.
			statsUnknown.text = FormatPopulation(mpCountry.totalHealthy + opponentDisease.infectedPopulation);
			statsUnknownDead.text = FormatPopulation(localPlyDisease.killedPopulation + opponentDisease.killedPopulation);
		}
	}

	public override void SetChart()
	{
		var localPlyDisease = mpCountry.GetLocalDisease(CGameManager.game.GetMyDisease());
		var opponentDisease = mpCountry.GetLocalDisease(CGameManager.game.GetTheirDisease());

		// The six slices are filled in fixed order, and which ones stay zero depends on
		// visibility.
		float[] factors = new float[6];

		if (CGameManager.game.CanSeeDots(mpCountry))
		{
			factors[0] = mpCountry.totalHealthy;
			factors[1] = 0f;
			// With 300 opponent-controlled and 50 local-uncontrolled infected, this slice holds
			// 250.
			factors[2] = opponentDisease.controlledInfected - localPlyDisease.uncontrolledInfected;
			factors[3] = localPlyDisease.uncontrolledInfected + opponentDisease.uncontrolledInfected;
			factors[4] = localPlyDisease.controlledInfected - opponentDisease.uncontrolledInfected;
			factors[5] = localPlyDisease.killedPopulation + opponentDisease.killedPopulation;
		}
		else
		{
			factors[0] = 0f;
			// When the dots are hidden, healthy and opponent-infected people fall into this one
			// slice and every other slice but deaths is zero.
			factors[1] = mpCountry.totalHealthy + opponentDisease.infectedPopulation;
			factors[2] = 0f;
			factors[3] = 0f;
			factors[4] = 0f;
			factors[5] = localPlyDisease.killedPopulation + opponentDisease.killedPopulation;
		}

		// Each slice becomes originalPopulation times the matching testing factor, so 1000 people
		// and a factor of 0.5 give 500; testingFactors needs at least six entries.
		if (testMode)
		{
			factors[0] = mpCountry.originalPopulation * testingFactors[0];
			factors[1] = mpCountry.originalPopulation * testingFactors[1];
			factors[2] = mpCountry.originalPopulation * testingFactors[2];
			factors[3] = mpCountry.originalPopulation * testingFactors[3];
			factors[4] = mpCountry.originalPopulation * testingFactors[4];
			factors[5] = mpCountry.originalPopulation * testingFactors[5];
		}

		// Per-player kill counts are passed to a PieChartMP before SetFactors.
		if (Chart is PieChartMP)
		{
			(Chart as PieChartMP).p1Killed = localPlyDisease.killedPopulation;
			(Chart as PieChartMP).p2Killed = opponentDisease.killedPopulation;
		}

		Chart.SetFactors(factors);
		chartPopulation.text = mpCountry.originalPopulation.ToString();
	}

	#endregion

	#region Testing
    [Header("Testing")]
	public bool testMode;
	public float[] testingFactors;
	#endregion
	#endregion
}
