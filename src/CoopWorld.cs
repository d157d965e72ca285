/*
 * Runs the co-op world simulation. It creates Coop disease and country objects, drives each turn,
 * and sends the initial model state through CoopDiseaseExternal. DoGameUpdate first checks for
 * game end. It then updates the diseases in an order rotated by the turn while choosing which
 * noticed, undefeated disease a lab should target, updates every country, and spawns a lab once a
 * counter passes a randomised threshold. Much of the logic indexes diseases[0] and diseases[1]
 * directly, so it needs at least two diseases.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using AssemblyCSharp;
using GameData;

public class CoopWorld : World
{
	/// <summary>
	/// Base turn count for a lab; a draw from ModelUtils.IntRand(0, 20), or (0, 30) on difficulty
	/// 0, is added on each check.
	/// </summary>
	public int minCountForLab = 45;
	/// <summary>
	/// Counts turns with at least one noticed disease; it is reset only when a lab spawn is
	/// attempted.
	/// </summary>
	public int coopLabCounter = 0;
	public bool allowMultipleInfections = true;

	[HideInInspector]
	public CoopDisease labPriorityDisease;

	/// <summary>
	/// Each dictionary keeps one country per disease, the one written last.
	/// </summary>
	[NonSerialized]
	public Dictionary<Disease,CoopCountry> updatedNexuses = new Dictionary<Disease, CoopCountry>();
	[NonSerialized]
	public Dictionary<Disease,CoopCountry> activeNexuses = new Dictionary<Disease, CoopCountry>();

	[NonSerialized]
	public List<History> allHistory = new List<History>();
	public string gameOverDescription = "";

	/// <summary>
	/// updatedGems records both created and removed gems, while activeGems holds only gems not yet
	/// removed.
	/// </summary>
	[NonSerialized]
	public List<GemEffect> updatedGems = new List<GemEffect>();
	[NonSerialized]
	public List<GemEffect> activeGems = new List<GemEffect>();

	public override Disease CreateDisease() {
        Debug.Log("CREATING COOP DISEASE");
		return new CoopDisease();
	}

	public override Country CreateCountry() {
		return new CoopCountry();
	}

    public override void Clear()
    {
        base.Clear();
        CoopDiseaseExternal.Cleanup();
    }

	#region Game Update

	public override void DoGameUpdate(int turn) {

		DiseaseTurn = turn;

		// A finished game skips every disease, country and lab update for this turn.
		if (CoopCheckWinner()) {
			return;
		}

		int numNoticedDiseases = 0;

		labPriorityDisease = null;

		for(int i = 0; i < diseases.Count; i++) {

			// Starting at DiseaseTurn modulo the count rotates which disease updates first; with
			// two diseases, even turns start at index 0 and odd turns at index 1.
			CoopDisease disease = diseases[(i + DiseaseTurn) % diseases.Count] as CoopDisease;

			disease.turnNumber = DiseaseTurn;
			disease.recentEventCounter++;

			if (disease.diseaseNoticed) {
				numNoticedDiseases++;
			}

			// Picks the highest-priority disease that is both noticed and not defeated; it updates
			// as the other one does.
			if (labPriorityDisease == null || disease.globalPriority > labPriorityDisease.globalPriority) {
				if (!disease.isDefeated && disease.diseaseNoticed) {
					labPriorityDisease = disease;
				}
			}

			// On equal priority, the tie is broken by lethality plus severity. Equal sums pick
			// diseases[0] or diseases[1] through IntRand(0, 1); otherwise the disease with the
			// largest sum in the whole list wins. If that pick is defeated or unnoticed, it falls
			// back to the other of the first two diseases, or to null when that one is ineligible
			// too.
			if (labPriorityDisease != null && disease != labPriorityDisease) {
				if (disease.globalPriority == labPriorityDisease.globalPriority) {
					if (disease.globalLethality + disease.globalSeverity == labPriorityDisease.globalLethality + labPriorityDisease.globalSeverity) {
						labPriorityDisease = (CoopDisease) diseases[ModelUtils.IntRand(0,1)];
					} else {
						labPriorityDisease = (CoopDisease) diseases.OrderByDescending(dis => {return dis.globalLethality + dis.globalSeverity;}).First();
					}

					var otherLab = labPriorityDisease == diseases[0] ? (CoopDisease) diseases[1] : (CoopDisease) diseases[0];
					if (labPriorityDisease.isDefeated || !labPriorityDisease.diseaseNoticed) {
						if (!otherLab.isDefeated && otherLab.diseaseNoticed) {
							labPriorityDisease = otherLab;
						} else {
							labPriorityDisease = null;
						}
					}
				}
			}

			disease.GameUpdate();
		}

		if (numNoticedDiseases > 0) {
			coopLabCounter++;
		}

		Country country2 = null;
		for(int i = 0; i < countries.Count; i++) {
			country2 = countries[i];
			country2.GameUpdate();
			CheckGovernmentActions(country2);
			CheckCountryCoopLab(country2 as CoopCountry);
		}

		// The threshold is redrawn every turn. Example: difficulty 0 and a draw of 12 need
		// coopLabCounter above 57. The counter resets even when SpawnCoopLab places no lab.
		int rand = CGameManager.game.Difficulty == 0 ? ModelUtils.IntRand(0, 30) : ModelUtils.IntRand(0, 20);
		if(labPriorityDisease != null && coopLabCounter > minCountForLab+rand) {
			SpawnCoopLab(labPriorityDisease);
			coopLabCounter = 0;
		}

		CoopAfterGameUpdate ();
	}

	public void CoopAfterGameUpdate()
    {
	}

	void SpawnCoopLab(CoopDisease d) {
        if (d.isDefeated) return;
        Debug.Log("SpawnCoopLab - d:"+d.name);

		var validCountries = new List<CoopCountry> ();

		for(int i = 0; i < countries.Count; i++) {
			CoopCountry country = countries[i] as CoopCountry;
			// Eligible countries are entered once, again if wealthy and again if order is above
			// 0.8. So a wealthy country at order 0.9 fills three of four slots against one plain
			// eligible country.
			if (country.coopLabStatus == ECoopLabState.NONE && country.deadPercent < 0.95f && country.publicOrder > 0.1f) {
				validCountries.Add (country);
				if (country.wealthy) {
					validCountries.Add (country);
				}
				if (country.publicOrder > 0.8f) {
					validCountries.Add (country);
				}
			}
		}

		if (validCountries.Count > 0) {
			int countryIndex = ModelUtils.IntRand (0, validCountries.Count - 1);
			validCountries [countryIndex].SpawnCoopLab (d);
		}
	}

	void CheckCountryCoopLab(CoopCountry c) {
		if (c.coopLabStatus == ECoopLabState.COOP_LAB_ACTIVE) {
			// A lab in a country over 99.9% dead, or with no public order left, is removed with
			// true and the defeat check is skipped. Otherwise a defeated lab disease removes it
			// with false and spawns a cure icon for the other of the first two diseases.
			if (c.deadPercent > 0.999 || c.publicOrder <= 0) {
				c.RemoveCoopLab(true);
				return;
			}
			var D = (CoopDisease)GetDisease(c.coopLabDiseaseId);
			if (D.isDefeated) {
				c.RemoveCoopLab(false);
                c.SpawnCureIcon((D == diseases[0] ? diseases[1] : diseases[0]));
            }
		}
	}

	public bool CoopCheckWinner() {

		// Nothing is checked, and daysToGameWin does not count down, until DiseaseTurn exceeds 10.
		if (DiseaseTurn > 10) {

			bool gameOver = false;
			bool gameGone = false;
			int numDefeated = 0;
			int numCured = 0;

			if(World.instance.GetTotalInfected() < 1L && World.instance.GetTotalHealthy() < 1L) // [F] no infected and no healthy left!
			{
				// This is the only branch that sets gameGone, so it is the only ending that sets
				// gameWon; it names the local player's disease as winner.
				gameEndResult = IGame.EndGameResult.Dead;
				gameOver = true;
				gameGone = true;
				gameOverDescription = "!!GAME OVER STATE[F] - NO INFECTED LEFT!!";
                winner = CGameManager.game.GetMyDisease();
                Debug.Log(gameOverDescription);
            }
            else {
				for(int i = 0; i < diseases.Count; i++) {
					CoopDisease d = diseases[(i + DiseaseTurn) % diseases.Count] as CoopDisease;
					CoopDisease d_other = (d == diseases[0] ? diseases[1] : diseases[0]) as CoopDisease;

					if (d.daysToGameWin < 10) {
						d.recentEventCounter = 0;
					}

					--d.daysToGameWin;
					// Cure needs the cure flag, no infected and at least one healthy. No infected
					// without both of the others counts as dead. The partner is given the same
					// defeat type.
					if (d.cureFlag && d.totalInfected < 1 && d.totalHealthy >= 1) { // there can be healthy left if cured
						d.BeDefeated(Disease.EDefeatType.CURED);
						d_other.SetPartnerDefeated (Disease.EDefeatType.CURED);
						numCured++;
					} else if (d.totalInfected < 1) {
						d.BeDefeated(Disease.EDefeatType.DEAD);
						d_other.SetPartnerDefeated (Disease.EDefeatType.DEAD);
						numDefeated++;
					}
				}
			}

			// Counts are rebuilt from current state on each call, so a disease defeated on an
			// earlier turn is counted again while it still has no infected.
			if (!gameGone && numCured == diseases.Count) { // were both cured
				gameEndResult = IGame.EndGameResult.Cured;
				gameOver = true;
				gameOverDescription = "!!GAME OVER STATE[D] - NO INFECTED LEFT!!";
                Debug.Log(gameOverDescription);
			}
			else if (!gameGone && numDefeated == diseases.Count) { // were both defeated
				gameEndResult = IGame.EndGameResult.Dead;
				gameOver = true;
				gameOverDescription = "!!GAME OVER STATE[C] - NO INFECTED LEFT!!";
                Debug.Log(gameOverDescription);
			}
			else if (!gameGone && numDefeated + numCured == diseases.Count) { // one defeated one cured
				gameEndResult = IGame.EndGameResult.Dead;
				gameOver = true;
				gameOverDescription = "!!GAME OVER STATE[E] - NO INFECTED LEFT!!";
                Debug.Log(gameOverDescription);
			}

			if (gameOver) {
				gameWon = gameGone;
				gameEnded = true;
				return true;
			}
		}

		return false;
	}
	#endregion

	#region Actions
	/// <summary>
	/// Co-op rejects every active ability with an error log and applies nothing.
	/// </summary>
	public override void UseActiveAbility (EAbilityType abilityType, Disease disease, IList<Vector3> positions, IList<Country> targetCountries, int presetInt = -1) {
        Debug.LogError("Ability "+abilityType+" not supported in Coop");
	}
	#endregion

	public override void StartSimulation () {
        for(int i = 0; i < diseases.Count; i++)
        {
            diseases[i].FindSuperCureCountry();
        }

        Debug.Log("INITIALISE DISEASES COOP!");

        // Local disease data for disease i and country j sits at i * countries.Count + j, so with
        // 180 countries, disease 1 in country 5 lands at 185. Country data is filled only during
        // the first disease's pass, so with no diseases its entries stay null.
        var diseasesData = new CoopDiseaseData[diseases.Count];
        var countriesData = new CoopCountryData[countries.Count];
        var localDiseaseData = new CoopLocalDiseaseData[diseases.Count * countries.Count];


        for (int i = 0; i < diseases.Count; i++)
        {
            var d = diseases[i] as CoopDisease;
            Debug.Log("---d: " + d.diseaseType);
            diseasesData[i] = d.mData;          
            for (int j = 0; j < countries.Count; j++)
            {
                var c = countries[j] as CoopCountry;
                if(i == 0) {
                    countriesData[j] = c.mData;
                }                
                var ld = d.GetLocalDisease(c) as CoopLocalDisease;
                localDiseaseData[i * countries.Count + j] = ld.mData;
            }
        }

        Debug.Log("SETTING DISEASES: "+diseasesData.Length);
        CoopDiseaseExternal.SetDiseases(diseasesData);

        Debug.Log("SETTING COUNTRIES: " + countriesData.Length);
        CoopDiseaseExternal.SetCountries(countriesData);

        Debug.Log("SETTING LOCAL DISEASES: " + localDiseaseData.Length);
        CoopDiseaseExternal.SetLocalDiseases(localDiseaseData);

    }

	public void CreateGemEffect(GemAbility ability, Disease d, Country c, Vector3? pos = null) {
		var gem = new GemEffect(d, c, ability);
		gem.position = pos;
		updatedGems.Add(gem);
		activeGems.Add(gem);
	}

	public void MoveGemEffect(GemEffect gem, Country to) {
		gem.SetCountry(to, true);
	}

	public void RemoveGemEffect(GemEffect gem) {
		updatedGems.Add(gem);
		activeGems.Remove(gem);
	}

	#region Vehicles

	/// <summary>
	/// The first two target countries and positions are the route's start and end.
	/// </summary>
	public void CreateUnscheduledFlight(Disease disease, IList<Vector3> positions, IList<Country> targetCountries, int infected) {
		((CoopDisease)disease).RecordActiveAbilityUse(EAbilityType.unscheduled_flight);
		var patient0 = Vehicle.Create();
		patient0.delay = 0;
		patient0.type = Vehicle.EVehicleType.Airplane;
		patient0.subType = Vehicle.EVehicleSubType.Unscheduled;
		patient0.SetRoute(targetCountries[0],targetCountries[1], positions[0], positions[1]);
		// In multiplayer, LD1 is this disease's local disease at the origin and LD0 belongs to the
		// last other disease in the list. The flight acts for whichever has more infected, and a
		// tie goes to LD1.
		if (CGameManager.IsCoopMPGame) {
			var country = targetCountries[0] as Country;
			var LD1 = country.GetLocalDisease(disease);
			LocalDisease LD0 = null;
			
			for (int i = 0; i < World.instance.diseases.Count; i++)
			{ 
				var otherDisease = World.instance.diseases[i];
				if (otherDisease != disease) {
					LD0 = country.GetLocalDisease(otherDisease);
				}
			}

			patient0.actingDisease = LD1.allInfected >= LD0.allInfected ? LD1.disease : LD0.disease;
			// When both exceed 10% of the origin's population, passengers split by share, e.g. 600
			// and 400 infected with infected 10 give 6 and 4. The two rounded counts need not sum
			// to infected. Otherwise all passengers go to the larger side.
			if ((double)LD1.allInfected / country.currentPopulation > 0.1f && (double)LD0.allInfected / country.currentPopulation > 0.1f) {
				var totalAvail = LD1.allInfected + LD0.allInfected;
				var LD1p = (double)LD1.allInfected / totalAvail;
				var LD0p = (double)LD0.allInfected / totalAvail;
				int LD1Plane = Mathf.RoundToInt((float)LD1p * infected);
				int LD2Plane = Mathf.RoundToInt((float)LD0p * infected);
				Debug.Log ("Unscheduled: "+LD1Plane+"  for: "+LD1.disease.id);
				patient0.AddInfected(LD1.disease, LD1Plane);
				Debug.Log ("Unscheduled: "+LD2Plane+"  for: "+LD0.disease.id);
				patient0.AddInfected(LD0.disease, LD2Plane);
			} else if (LD1.allInfected >= LD0.allInfected) {
				Debug.Log ("Unscheduled: "+infected+"  for: "+LD1.disease.id);
				patient0.AddInfected(LD1.disease, infected);
			} else {
				Debug.Log ("Unscheduled: "+infected+"  for: "+LD0.disease.id);
				patient0.AddInfected(LD0.disease, infected);
			}
		} else {
			patient0.actingDisease = disease;
			Debug.Log ("Unscheduled: "+infected+"  for: "+disease.id);
			patient0.AddInfected(disease, infected);
			// Every other disease gets the shortfall when its uninfected count at the origin is
			// below infected, e.g. 50 passengers and 20 uninfected add 30 for that disease.
			for (int i = 0; i < World.instance.diseases.Count; i++)
			{ 
				var otherDisease = World.instance.diseases[i];
				if (otherDisease != disease) {
					long uninfectedPopulation = targetCountries[0].GetLocalDisease(otherDisease).uninfected;
					if (uninfectedPopulation < infected)
					{
						long infectedPopulation = infected-uninfectedPopulation;
						Debug.Log ("Unscheduled: "+infectedPopulation+"  for: "+otherDisease.id);
						patient0.AddInfected(otherDisease, (int)infectedPopulation);
					}
				}
			}
		}
		AddVehicle(patient0);
	}

	public void CreateNukeLaunch(Disease disease, IList<Vector3> positions, IList<Country> targetCountries) {
		var nuke = Vehicle.Create();
		nuke.delay = 0;
		nuke.type = Vehicle.EVehicleType.Missile;
		nuke.subType = Vehicle.EVehicleSubType.Nuke;
		nuke.actingDisease = disease;
		nuke.SetRoute(targetCountries[0],targetCountries[1], positions[0], positions[1]);
		nuke.actingDisease = disease;
		AddVehicle(nuke);
	}

	#endregion

	#region Nexus

	/// <summary>
	/// The country is added to nexusCountries before UpdateNexus runs, so the nexus is always
	/// recorded here. A nexus with no infected for this disease gets 100 people moved from healthy
	/// to infected, and the move is logged in the replay.
	/// </summary>
	public override void SetNexus(Disease forDisease, Country forCountry) {
		forDisease.SetNexus(forCountry);
		nexusCountries.Add(forCountry);
		UpdateNexus(forDisease,forCountry);
		if (forDisease.GetLocalDisease(forCountry).allInfected < 1) {
			CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE,0,0,forDisease, "INITIAL TRANSFER OF POP: "+forDisease.name+" in "+forCountry.name);
			forDisease.nexus.TransferPopulation(100.0, Country.EPopulationType.HEALTHY, forDisease, Country.EPopulationType.INFECTED);
		}
	}

	/// <summary>
	/// Countries not in nexusCountries are ignored; a later call for the same disease replaces the
	/// earlier country.
	/// </summary>
	public void UpdateNexus(Disease disease, Country country) {
		if (nexusCountries.Contains(country)) {
			updatedNexuses [disease] = country as CoopCountry;
		}
	}

	public void TryCreateNexusDNABubble(Disease disease, Country country) {
		if (nexusCountries.Contains(country)) {
			activeNexuses [disease] = country as CoopCountry;
		}
	}

	#endregion
}
