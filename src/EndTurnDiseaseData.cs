/*
 * Data holders for an end-of-turn summary: EndTurnData carries two turn counters and a list of
 * per-disease snapshots, each filled from a Disease by EndTurnDiseaseData.Populate.
 */
using System.Collections.Generic;
using UnityEngine;
public class EndTurnData {
	public int diseaseTurn;
	public int eventTurn;
	public List<EndTurnDiseaseData> diseases = new List<EndTurnDiseaseData>();
}
public class EndTurnDiseaseData {
	public string name;

	public int evoPoints;
	public int dnaPointsGained;

	public long totalInfected;
	public long totalControlledInfected;
	public double infectedPointsPot;
	public double infectedPointsPotAll;
	public long totalDead;
	public long totalZombie;
	public long deadThisTurn;
	public long zombiesThisTurn;

	public float cureCompletePercent;
	public float infectedIncomeTurnDNA;
	public double globalHealthyPercent;

	public double infectedIncome;
	public double incomeRemainder;
	public double infectedThisTurn;

	public float globalSeverity;

	public long infectedApesThisTurn;
	public long currentInfectedApes;

	/// <summary>
	/// Reads the disease's values at call time. currentInfectedApes comes from
	/// GetCurrentTotalInfectedApes rather than from a field.
	/// </summary>
	public void Populate( Disease d ) {
		name = d.name;

		evoPoints = d.evoPoints;
		dnaPointsGained = d.dnaPointsGained;

		totalInfected = d.totalInfected;
		totalControlledInfected = d.totalControlledInfected;
		infectedPointsPot = d.infectedPointsPot;
		infectedPointsPotAll = d.infectedPointsPotAll;
		totalDead = d.totalDead;
		totalZombie = d.totalZombie;
		deadThisTurn = d.deadThisTurn;
		zombiesThisTurn = d.zombiesThisTurn;

		cureCompletePercent = d.cureCompletePercent;
		globalHealthyPercent = d.globalHealthyPercent;
		infectedThisTurn = d.infectedThisTurn;

		globalSeverity = d.globalSeverity;

		infectedApesThisTurn = d.infectedApesThisTurn;
		currentInfectedApes = d.GetCurrentTotalInfectedApes();

		// The three income fields are only filled for an MPDisease; for other diseases they keep
		// their previous values, which are 0 on a new object.
		if( d is MPDisease ) {
			MPDisease mpD = d as MPDisease;
			infectedIncomeTurnDNA = mpD.infectedIncomeTurnDNA;
			infectedIncome = mpD.infectedIncome;
			incomeRemainder = mpD.incomeRemainder;

		}
	}
}
