/*
 * Runs the single-player world turn by turn, working only on the first disease in the world.
 * DoGameUpdate first fires due tutorial modules, then from turn 11 checks the end of the game.
 * Once the game is over it returns before the disease simulates. Otherwise it runs the disease's
 * GameUpdate and then the Neurax, Simian Flu and vampire extras, each of which returns at once for
 * other disease types. UseActiveAbility turns player abilities into vehicles or per-country
 * changes; SendWormPlane also goes through it. The turnsToTrigger fields are shared tutorial
 * state: OnTutorialComplete sets them, DoGameUpdate consumes them, and StartSimulation and
 * OnTutorialModeExit reset them to -1.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using BravoVel;

public class  SPWorld : World, ITutorial
{
	/// <summary>
	/// Turn at which a tutorial module is due, or -1 for none. OnTutorialComplete sets it to
	/// DiseaseTurn plus a delay, and DoGameUpdate fires the module when DiseaseTurn equals the
	/// value, then sets it back to -1.
	/// </summary>
	int turnsToTrigger3B;
	int turnsToTrigger5A;
	int turnsToTrigger7A;
	int turnsToTrigger8A;
	int turnsToTrigger9A;
	int turnsToTrigger10A;
	int turnsToTrigger11A;
	int turnsToTrigger19A;
	int turnsToTrigger22A;
	int turnsToTrigger25A;
	int turnsToTrigger27A;
	/// <summary>
	/// Factory overrides so the world is built from the single-player disease and country types;
	/// DoGameUpdate and VampireDay cast to SPDisease.
	/// </summary>
	public override Disease CreateDisease()
	{
		return new SPDisease();
	}


	public override Country CreateCountry()
	{
		return new SPCountry();
	}


	/// <summary>
	/// In a tutorial game no bubble appears until at least two people are infected, so the first
	/// bubble the player sees is the one the 3B step adds once that count is reached.
	/// </summary>
	public override void AddBonusIcon(BonusIcon bonusIcon)
	{
		if (CGameManager.IsTutorialGame && GetTotalInfected() < 2)
			return;

		base.AddBonusIcon(bonusIcon);
	}


	public override void DoGameUpdate(int turn)
	{
		// Set first so every tutorial comparison below, and the replay events recorded by
		// abilities, use the current turn.
		this.DiseaseTurn = turn;
		Disease disease = diseases[0];


		// The 3B and 5A checks run independently. The checks from 7A on form an else-if chain, so
		// at most one of those modules fires in a turn.
		if (CGameManager.IsTutorialGame && BravoVel.TutorialSystem.Instance.TutorialState == 1)
		{
			// The active and complete checks keep 3B from firing twice, because nothing here
			// clears a turn counter for it.
			if ((GetTotalInfected() >= 2) && !BravoVel.TutorialSystem.IsModuleActive("3B") && !BravoVel.TutorialSystem.IsModuleComplete("3B"))
			{
				// trigger the bubble
				SPDisease diseaseData = (SPDisease) GetDisease(0);
				diseaseData.numInfectBubblesWithoutTouch++;

				// Find returns the first country in list order with anyone infected; the bubble
				// appears over that country.
				Country country = countries.Find((Country c) => { return diseaseData.GetLocalDisease(c).allInfected > 0; });
				BonusIcon bonusBubble = new BonusIcon(diseaseData, country, BonusIcon.EBonusIconType.INFECT);
				bonusBubble.delay = 0;
				AddBonusIcon(bonusBubble);
				// Pauses the game so the player can tap the bubble that module 3B points at.
				CGameManager.SetPaused(true, true);
				BravoVel.TutorialSystem.CheckModule(() => { return true; }, "3B", false);
			}

			// Due 7 turns after 4B completes, for example on turn 19 if 4B finished on turn 12. A
			// DNA bubble is shown over the first infected country.
			if ((turnsToTrigger5A != -1) && (turnsToTrigger5A == DiseaseTurn))
			{
				// trigger the bubble
				SPDisease diseaseData = (SPDisease) GetDisease(0);
				diseaseData.numDNABubbles++;
				diseaseData.numDNABubblesWithoutTouch++;
				diseaseData.dnaBubbleShowing = true;

				Country country = countries.Find((Country c) => { return diseaseData.GetLocalDisease(c).allInfected > 0; });
				AddBonusIcon(new BonusIcon(diseaseData, country, BonusIcon.EBonusIconType.DNA));
				BravoVel.TutorialSystem.CheckModule(() => { return true; }, "5A", false);
				// Cleared so the bubble and module fire once.
				turnsToTrigger5A = -1;
			}

			if ((turnsToTrigger7A != -1) && (turnsToTrigger7A == DiseaseTurn))
			{
				BravoVel.TutorialSystem.CheckModule(() => { return true; }, "7A", true);
				turnsToTrigger7A = -1;
			}
			else if ((turnsToTrigger8A != -1) && (turnsToTrigger8A == DiseaseTurn))
			{
				CGameManager.SetPaused(true, true);
				BravoVel.TutorialSystem.CheckModule(() => { return true; }, "8A", false);
				turnsToTrigger8A = -1;
			}
			else if ((turnsToTrigger9A != -1) && (turnsToTrigger9A == DiseaseTurn))
			{
				CGameManager.SetPaused(true, true);
				BravoVel.TutorialSystem.CheckModule(() => { return true; }, "9A", false);
				turnsToTrigger9A = -1;
			}
			else if ((turnsToTrigger11A != -1) && (turnsToTrigger11A == DiseaseTurn) && !BravoVel.TutorialSystem.IsModuleActive("") && (BravoVel.TutorialSystem.IsModuleSectionComplete("Controlling Time/Pausing")) && !BravoVel.TutorialSystem.IsModuleSectionComplete("Evolving a Tech"))
			{
				// Needs no module on screen, the pausing section done and the tech section not yet
				// done.
				BravoVel.TutorialSystem.CheckModule(() => { return true; }, "11A", true);
				turnsToTrigger11A = -1;
			}
			else if ((turnsToTrigger19A != -1) && (turnsToTrigger19A == DiseaseTurn) && !BravoVel.TutorialSystem.IsModuleActive(""))
			{
				// Waits for half a million infected. With fewer, the check moves ten turns on: due
				// on turn 30 with 200,000 infected, it becomes due on turn 40. When the game type
				// is not Tutorial nothing fires and the field is left unchanged.
				if (GetTotalInfected() >= 500000)
				{
					if (CGameManager.gameType == IGame.GameType.Tutorial)
					{
						BravoVel.TutorialSystem.CheckModule(() => { return true; }, "19A", true);
						turnsToTrigger19A = -1;
					}
				}
				else
				{
					turnsToTrigger19A = DiseaseTurn + 10;
				}
			}
			else if ((turnsToTrigger22A != -1) && (turnsToTrigger22A == DiseaseTurn) && !BravoVel.TutorialSystem.IsModuleActive("") && !BravoVel.TutorialSystem.IsModuleSectionComplete("ZoomIn/Out"))
			{
				// A zoom factor of 0.5 or less counts as already zoomed in, so 22A is marked done
				// and 23A shows instead. Without a Camera_Zoom instance neither fires, but the
				// trigger is still cleared.
				if ((Camera_Zoom.instance != null) && (Camera_Zoom.instance.ZoomFactor <= 0.5f))
				{
					BravoVel.TutorialSystem.MarkModuleComplete("22A");
					BravoVel.TutorialSystem.CheckModule(() => { return true; }, "23A", true);
				}
				else if ((Camera_Zoom.instance != null) && (Camera_Zoom.instance.ZoomFactor > 0.5f))
				{
					BravoVel.TutorialSystem.CheckModule(() => { return true; }, "22A", true);
				}

				turnsToTrigger22A = -1;
			}
			else if ((turnsToTrigger25A != -1) && (turnsToTrigger25A == DiseaseTurn) && !BravoVel.TutorialSystem.IsModuleActive("") && !BravoVel.TutorialSystem.IsModuleSectionComplete("News Screen"))
			{
				CGameManager.SetPaused(true, true);
				BravoVel.TutorialSystem.CheckModule(() => { return true; }, "25A", true);
				turnsToTrigger25A = -1;
			}
			else if ((turnsToTrigger27A != -1) && (turnsToTrigger27A == DiseaseTurn) && !BravoVel.TutorialSystem.IsModuleComplete("27A"))
			{
				// The disease's name is handed to module 29A's localised text before 27A starts.
				Dictionary<string, string> dict = new Dictionary<string, string>();
				dict.Add("disease", diseases[0].name);
				BravoVel.TutorialSystem.SetLocalisedDictionary("29A", dict);
				CGameManager.SetPaused(true, true);
				BravoVel.TutorialSystem.CheckModule(() => { return true; }, "27A", true);
				turnsToTrigger27A = -1;
			}
		}

		// End checks start only after turn 10. gameOver starts true and each branch below clears
		// it when play should go on.
		if (DiseaseTurn > 10)
		{
			bool gameOver = true;
			bool victory = false;
			bool zdayOrDone = false;
			bool zLossFlag = false;
			bool isVampireWin = false;
			bool isVampireLose = false;
			bool fakeNewsLoss = false;
			bool isCureWin = false;
			bool trustLoss = false;

			// The cure win needs the victory tech, more than 10 days left on the win timer, nobody
			// healthy and more than 5 turns since the event counter was last reset. Setting the
			// timer to 3 makes the decrement below leave 2, so it reaches 0 two turns later.
			if (!string.IsNullOrEmpty(disease.victoryTechId) &&
			    disease.IsTechEvolved(disease.victoryTechId) &&
			    disease.daysToGameWin > 10 &&
			    disease.totalInfected >= 1 &&
			    disease.totalHealthy < 1 &&
			    !disease.cureFlag &&
			    disease.recentEventCounter > 5
			   )
			{
				isCureWin = true;
				disease.daysToGameWin = 3;

				ShowGameEndMessage(disease);
			}

			// With fewer than 10 days left the counter is zeroed every turn, so the increment at
			// the end of this method leaves it at 1.
			if (disease.daysToGameWin < 10)
				disease.recentEventCounter = 0;

			// Counts down by one each turn after turn 10; several branches below read 0 or less as
			// time running out.
			--disease.daysToGameWin;
			// Necroa: no infected and no healthy is the zombie-day win; no infected and no zombies
			// is a loss; anything else plays on.
			if (disease.diseaseType == Disease.EDiseaseType.NECROA)
			{
				if ((disease.totalInfected == 0) && (disease.totalHealthy == 0))
				{
					victory = zdayOrDone = true;
					zLossFlag = false;
				}
				else if ((disease.totalInfected == 0) && (disease.totalZombie == 0))
				{
					victory = false;
					zLossFlag = true;
				}
				else
				{
					gameOver = false;
				}
			}
			else if (disease.diseaseType == Disease.EDiseaseType.VAMPIRE)
			{
				// The vampire loss also needs vampireHordeStash at 0, the count vampiretravel
				// raises for each vampire in flight. A timer at 0 or less counts as a win.
				isVampireWin = ((disease.totalHealthy < 1) && ((disease.totalInfected < 1) || disease.shadowDayDone));
				isVampireLose = (disease.totalInfected == 0 && disease.totalZombie == 0 && disease.vampireHordeStash == 0);
				if (disease.daysToGameWin <= 0)
				{
					victory = gameOver = true;
				}
				else
				{
					gameOver = (isVampireWin || isVampireLose);
					victory = isVampireWin;
				}
			}
			else if (disease.diseaseType == Disease.EDiseaseType.FAKE_NEWS)
			{
				// The flag named deaths is true when nobody is healthy or dead, which is the win;
				// no infected is the loss.
				bool deaths = (disease.totalHealthy == 0 && disease.totalDead == 0);
				fakeNewsLoss = (disease.totalInfected == 0);
				gameOver = (deaths || fakeNewsLoss);
				victory = deaths;
			}
			else if (disease.diseaseType == Disease.EDiseaseType.CURE)
			{
				// Authority is rounded to whole percent, so 0.004 gives Round(0.4) = 0 and is a
				// trust loss, while 0.006 gives 1 and play goes on.
				bool deaths = disease.totalInfected == 0 || (disease.daysToGameWin <= 0); //all infected die or time ran out
				trustLoss = Mathf.Round(disease.authority * 100.0f) <= 0.0f;
				gameOver = (deaths || trustLoss);
				victory = (deaths);
			}
			else if (disease.totalInfected < 3 && disease.totalHealthy < 3)
			{
				victory = true;
			}
			else if (disease.daysToGameWin <= 0)
			{
				victory = true;
			}
			else if (disease.totalInfected > 0)
			{
				gameOver = false;
			}

			// Set when the ending is held back this turn. The first cure loss only sets
			// authorityFailFlag; later turns find the flag set and end the game.
			bool triggerFailWonAge = false;
			if (disease.diseaseType == Disease.EDiseaseType.CURE && gameOver && !victory && !disease.authorityFailFlag)
			{
				disease.authorityFailFlag = true;
				triggerFailWonAge = true;
			}
			if (!victory && trackedHordes.Count > 0) // if victory, the stopHorde call will handle it as horde still exists.
				triggerFailWonAge = true;

			// Ends the game: the win and loss flags, winner, gameWon and the countdown are set,
			// and the method returns before the disease simulates.
			if (gameOver && !triggerFailWonAge)
			{
				// Starting at -1 lets any score of 0 or more make this disease the winner; a loss
				// clears winner below.
				long score = -1;

				if (disease.zdayOrDone)
				{
					disease.zombieWin = zdayOrDone;
					disease.zombieLoss = zLossFlag;
				}

				if (disease.diseaseType == Disease.EDiseaseType.VAMPIRE)
				{
					disease.vampireWin = isVampireWin;
					disease.vampireLoss = isVampireLose;
				}

				// change calc for score so cure wins win by killing and neurax win by being influential
				long thisScore = 0;
				if (isCureWin)
				{
					if(disease.IsTechEvolved(disease.victoryTechId))
					{
						thisScore = disease.totalControlledInfected + disease.totalKilled;
					}
					else
					{
						thisScore = disease.totalKilled;
					}
				}
				else if (disease.diseaseType == Disease.EDiseaseType.NEURAX)
					thisScore = disease.totalControlledInfected + disease.totalKilled;
				else
					thisScore = disease.totalKilled + disease.totalZombie;

				if (thisScore > score)
				{
					score = thisScore;
					winner = disease;
				}

				if (!victory)
					winner = null;

				gameWon = victory;

				// On the first ending turn the countdown is 5 for zombie-day, vampire and
				// fake-news games and 0 for the rest. Later calls reach this block again and count
				// it down to 0.
				if (!gameEnded)
				{
					if (disease.zdayOrDone)
						turnsUntilGameEnd = 5;
					else if (disease.isVampire || disease.isFakeNews)
						turnsUntilGameEnd = 5;
					else
						turnsUntilGameEnd = 0;
				}
				else
				{
					if (turnsUntilGameEnd > 0)
						--turnsUntilGameEnd;
				}

				gameEnded = true;

				return;
			}
		}


		// Runs only while play goes on: the turn is recorded and both event counters move on by
		// one.
		disease.turnNumber = DiseaseTurn;
		++disease.recentEventCounter;
		++disease.narrativeEventCounter;
		// The bound is fixed when the loop starts, so GameUpdate runs preSimulate + 1 times and
		// preSimulate drains to 0. With 3, four updates run and preSimulate goes 2, 1, 0, 0; later
		// turns run one update.
		for (int i = disease.preSimulate + 1; i > 0; --i)
		{
			if (disease.preSimulate > 0)
				--disease.preSimulate;
			disease.GameUpdate();
		}
		SendWormPlane(disease);
		FormApeColony(disease);
		RunApeLabs(disease);
		VampireDay(disease);
	}

	/// <summary>
	/// Simian Flu: once the world's priority reaches labSpawnThreshold, the humans build an ape lab
	/// a day in the country of highest priority without one, while the labs are fewer than
	/// apeMaxLabs; each lab researches labBaseResearch toward the cure a day, and the labs send a
	/// drone a day at the infected apes of a country with a colony.
	/// </summary>
	private void RunApeLabs(Disease disease)
	{
		if (disease.diseaseType != Disease.EDiseaseType.SIMIAN_FLU)
		{
			return;
		}
		// Labs that exist at the start of the day; a new lab is added to this list so it
		// researches on the day it is built.
		List<Country> labs = countries.FindAll(c => c.hasApeLab);
		if (disease.globalPriority >= disease.labSpawnThreshold && labs.Count < disease.apeMaxLabs)
		{
			Country site = null;
			foreach (Country country in countries)
			{
				// Highest localPriority among countries without a lab; on a tie the country
				// earlier in the list is kept.
				if (!country.hasApeLab && (site == null || country.GetLocalDisease(disease).localPriority > site.GetLocalDisease(disease).localPriority))
				{
					site = country;
				}
			}
			if (site != null)
			{
				site.apeLabStatus = EApeLabState.APE_LAB_ACTIVE;
				labs.Add(site);
			}
		}
		// Research grows with the lab count: 3 labs with a labBaseResearch of 2 add 6 to
		// globalCureResearch.
		disease.globalCureResearch += labs.Count * disease.labBaseResearch;
		List<Country> colonies = countries.FindAll(c => c.hasApeColony);
		if (labs.Count > 0 && colonies.Count > 0)
		{
			// One colony, picked with IntRand(0, Count - 1) as an index, takes the drone attack of
			// the day.
			colonies[ModelUtils.IntRand(0, colonies.Count - 1)].DroneAttack(disease, false);
		}
	}

	/// <summary>Healthy people a vampire kills a day by feeding; blood rage multiplies it.</summary>
	private const long VampireFeed = 200;
	/// <summary>
	/// During blood rage a vampire kills 200 × 20 = 4,000 healthy people a day.
	/// </summary>
	private const long BloodRageFeedFactor = 20;
	/// <summary>Fort health a raging vampire takes a day (before fortDamageBonus).</summary>
	private const float BloodRageFortDamage = 25f;
	/// <summary>Health a vampire loses a day in a country with a fort (with fortDamageBonus, which grows with difficulty).</summary>
	private const float FortDamage = 6f;
	/// <summary>Healthy people a castle turns a day, and the health it gives the vampires in its country.</summary>
	private const long CastleConversion = 100;
	/// <summary>
	/// Health a castle gives each vampire in its country a day, capped at vampireHealthMax.
	/// </summary>
	private const float CastleHealing = 10f;
	/// <summary>Days between two forts the humans build, one in the country of highest priority without one.</summary>
	private const int FortSpawnDays = 20;
	/// <summary>
	/// Starting and maximum health of a newly built fort.
	/// </summary>
	private const float FortHealth = 100f;

	/// <summary>
	/// The vampires' day: each vampire in a country feeds on its healthy people (many more while
	/// its blood rage lasts, the day it was called) and the fort there takes damage from the rage;
	/// a castle turns healthy people and heals its country's vampires; the humans build forts
	/// (vampire labs, at most maxVampLabs) that wound the vampires of their country; once nobody is
	/// healthy, the shadow day comes after shadowDayLength days (a win).
	/// </summary>
	private void VampireDay(Disease disease)
	{
		if (disease.diseaseType != Disease.EDiseaseType.VAMPIRE)
		{
			return;
		}
		foreach (Vampire vampire in disease.vampires)
		{
			Country country = vampire.currentCountry;
			// A flying vampire has no country (vampiretravel sets it to null) and does nothing
			// this day.
			if (country == null)
			{
				continue;
			}
			LocalDisease local = country.GetLocalDisease(disease);
			// consumeFlag is cleared only after every vampire has fed, so two vampires in one
			// raging country both feed at the rage rate.
			bool rage = local.consumeFlag > 0;
			country.TransferPopulation(VampireFeed * (rage ? BloodRageFeedFactor : 1), Country.EPopulationType.HEALTHY, disease, Country.EPopulationType.DEAD);
			if (rage && country.HasFort())
			{
				// With fortDamageBonus set by StartSimulation to -5 + difficulty × 0.5, difficulty
				// 2 gives 21 a day, and a 100-health fort falls on the fifth raging day (100 - 4 ×
				// 21 = 16, then -5).
				local.fortHealth -= Mathf.Max(1f, BloodRageFortDamage + disease.fortDamageBonus);
				if (local.fortHealth <= 0f)
				{
					country.fortState = Country.EFortState.DESTROYED;
				}
			}
			if (local.castleState == ECastleState.CASTLE_ALIVE)
			{
				vampire.vampireHealth = Mathf.Min(vampire.vampireHealthMax, vampire.vampireHealth + CastleHealing);
			}
			if (country.HasFort())
			{
				// The castle's healing comes first, so a vampire at full health still loses the
				// whole fort damage. At difficulty 0 the damage is 6 - 5 = 1; Max keeps it from
				// dropping below 1.
				vampire.vampireHealth -= Mathf.Max(1f, FortDamage + disease.fortDamageBonus);
			}
		}
		// Dead vampires are removed after the loop, because removing items from a List while a
		// foreach walks it throws.
		disease.vampires.RemoveAll(v => v.vampireHealth <= 0f);
		foreach (Country country in countries)
		{
			LocalDisease local = country.GetLocalDisease(disease);
			local.consumeFlag = 0;
			if (local.castleState == ECastleState.CASTLE_ALIVE)
			{
				country.TransferPopulation(CastleConversion, Country.EPopulationType.HEALTHY, disease, Country.EPopulationType.INFECTED);
			}
		}
		Country target = null;
		// Forts are built on turns divisible by 20 (20, 40, 60) while active forts are fewer than
		// maxVampLabs. Only INACTIVE countries with healthy people qualify, so a DESTROYED fort is
		// not rebuilt.
		if (DiseaseTurn % FortSpawnDays == 0 && countries.FindAll(c => c.fortState == Country.EFortState.ACTIVE).Count < disease.maxVampLabs)
		{
			foreach (Country country in countries)
			{
				if (country.fortState == Country.EFortState.INACTIVE && country.healthyPopulation > 0 && (target == null || country.GetLocalDisease(disease).localPriority > target.GetLocalDisease(disease).localPriority))
				{
					target = country;
				}
			}
		}
		if (target != null)
		{
			target.fortState = Country.EFortState.ACTIVE;
			target.GetLocalDisease(disease).fortHealth = target.GetLocalDisease(disease).fortHealthMax = FortHealth;
		}
		SPDiseaseData data = ((SPDisease)disease).diseaseData;
		// The counter goes up only when the earlier conditions hold, thanks to short-circuiting.
		// It lives in diseaseData and is not reset when healthy people reappear. With a
		// shadowDayLength of 9, the ninth such day brings the shadow day.
		if (disease.totalHealthy < 1 && disease.totalInfected > 0 && !disease.shadowDayDone && ++data.shadowDayCounter >= disease.shadowDayLength)
		{
			disease.shadowDayDone = true;
		}
	}

	/// <summary>
	/// Simian Flu's infected apes found colonies of their own: each day, with apeColonyChance
	/// percent, one in a country with infected apes and none yet, while the colonies are fewer
	/// than apeMaxColonies.
	/// </summary>
	private void FormApeColony(Disease disease)
	{
		// A draw from IntRand(0, 99) below apeColonyChance lets a colony form; with a chance of 0
		// none forms.
		if (disease.diseaseType != Disease.EDiseaseType.SIMIAN_FLU || disease.apeTotalColonies >= disease.apeMaxColonies || ModelUtils.IntRand(0, 99) >= disease.apeColonyChance)
		{
			return;
		}
		List<Country> open = countries.FindAll(c => !c.hasApeColony && c.GetLocalDisease(disease).apeInfectedPopulation > 0);
		if (open.Count > 0)
		{
			Country country = open[ModelUtils.IntRand(0, open.Count - 1)];
			// The colony sits at the country's place on the map, or at Vector3.zero when no view
			// exists.
			country.apeColonyPosition = MapPosition(country);
			country.ChangeApeColonyStateF(EApeColonyState.APE_COLONY_ACTIVE);
			disease.apeTotalColonies++;
		}
	}

	/// <summary>
	/// Neurax sends planes of its own: each day, with wormPlaneChance percent, a worm plane of
	/// infected leaves an infected country for another, and a worm bubble (DNA) shows over the
	/// country it leaves; DNA bubbles wait 25 days after it (SPDisease).
	/// </summary>
	private void SendWormPlane(Disease disease)
	{
		// At least two countries are needed so that the destination can differ from the source.
		if (disease.diseaseType != Disease.EDiseaseType.NEURAX || disease.infectedCountries.Count == 0 || countries.Count < 2 || ModelUtils.FloatRand(0f, 100f) >= disease.wormPlaneChance)
		{
			return;
		}
		Country from = disease.infectedCountries[ModelUtils.IntRand(0, disease.infectedCountries.Count - 1)];
		// The list of other countries has Count - 1 entries, so the index is drawn from 0 to Count
		// - 2.
		Country to = countries.FindAll(c => c != from)[ModelUtils.IntRand(0, countries.Count - 2)];
		// No presetInt is passed, so the neurax case works out the plane's load from the source's
		// infected.
		UseActiveAbility(World.EAbilityType.neurax, disease, new List<Vector3> { MapPosition(from), MapPosition(to) }, new List<Country> { from, to });
		disease.wormBubbleLastDay = DiseaseTurn;
		disease.numWormBubblesWithoutTouch++;
		AddBonusIcon(new BonusIcon(disease, from, BonusIcon.EBonusIconType.DNA));
	}

	/// <summary>
	/// Position of the country's view on the map, or Vector3.zero when there is no interface
	/// manager or view, so the model can run without a UI.
	/// </summary>
	private static Vector3 MapPosition(Country country)
	{
		CountryView view = CInterfaceManager.instance != null ? CInterfaceManager.instance.GetCountryView(country.id) : null;
		return view != null ? view.transform.position : Vector3.zero;
	}


	/// <summary>
	/// targetCountries[0] is the source and targetCountries[1] the destination. A presetInt of 0 or
	/// more replaces the random count with a recorded one. Replay events are recorded only when no
	/// replay is running, so a replay does not record itself again.
	/// </summary>
	public override void UseActiveAbility(World.EAbilityType abilityType, Disease disease, IList<Vector3> positions, IList<Country> targetCountries, int presetInt = -1)
	{
		switch (abilityType)
		{
		case World.EAbilityType.zombie_horde:
			{
				// A country without zombies sends no horde.
				if (presetInt < 0 && targetCountries[0].GetLocalDisease(disease).zombie < 1)
				{
					break;
				}
				// spend evo points
				int cost = CGameManager.GetActiveAbilityCost(abilityType, disease);
				disease.SpendEvoPoints(cost, false);

				Vehicle vehicle = Vehicle.Create();
				vehicle.type = Vehicle.EVehicleType.ZombieHorde;
				vehicle.subType = Vehicle.EVehicleSubType.Normal;
				vehicle.SetRoute(targetCountries[0], targetCountries[1], positions[0], positions[1]);
				
				LocalDisease targetDisease = targetCountries[0].GetLocalDisease(disease);
				int numZoms = 0;
				if (presetInt >= 0)
				{
					numZoms = presetInt;
				}
				else
				{
					// Horde size is hordeSize times a random 0.5 to 2. If that is more than three
					// quarters of the zombies present, it becomes 45% of them, at least 1. For
					// example, hordeSize 100 × 1.5 = 150 against 160 zombies is over 120, so 72
					// are sent.
					float randomFactor = ModelUtils.FloatRand(0.5f, 2.0f);
					float val = disease.hordeSize * randomFactor;
					if (val > targetDisease.zombie * 0.75f)
						val = Mathf.Max(1, targetDisease.zombie * 0.45f);
					numZoms = Mathf.FloorToInt(val);
				}
				
				if (CGameManager.game.IsReplayActive == false)
					CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.ZOMBIE_HORDE, World.instance.DiseaseTurn, World.instance.eventTurn, disease, targetCountries[0].id + ":" + targetCountries[1].id + ":" + numZoms);
			
				vehicle.AddZombies(disease, numZoms);
				AddVehicle(vehicle);
				this.TrackHorde(vehicle);
				break;
			}

		case World.EAbilityType.reanimate:
		{
			// The country's dead of the disease rise as zombies: reanimateSize is their share, as
			// in versus and co-op.
			LocalDisease local = targetCountries[0].GetLocalDisease(disease);
			// The cast to long truncates: 10,000 killed with a reanimateSize of 0.2 raises 2,000
			// zombies.
			long rise = (long)(local.killedPopulation * (double)disease.reanimateSize);
			targetCountries[0].TransferPopulation(rise, Country.EPopulationType.DEAD, disease, Country.EPopulationType.ZOMBIE);
			break;
		}

		case World.EAbilityType.neurax:
		{
				Vehicle vehicle = Vehicle.Create();
				vehicle.type = Vehicle.EVehicleType.Airplane;
				vehicle.subType = Vehicle.EVehicleSubType.Neurax;
				vehicle.SetRoute(targetCountries[0], targetCountries[1], positions[0], positions[1]);

				LocalDisease targetDisease = targetCountries[0].GetLocalDisease(disease);

				int numInfected = 0;
				if (presetInt >= 0)
				{
					numInfected = presetInt;
				}
				else
				{
					// The load is the smaller of infectedPercent × a draw from IntRand(5, 1000) +
					// 4 and a quarter of the source's infected. For example, 0.5 × 200 + 4 = 104
					// against 300 infected gives 75.
					numInfected = Mathf.FloorToInt(Mathf.Min((targetDisease.infectedPercent * ModelUtils.IntRand(5, 1000)) + 4, targetDisease.infectedPopulation / 4));
				}

				vehicle.AddInfected(disease, numInfected);

				if (CGameManager.game.IsReplayActive == false)
					CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.NEURAX_PLANE, World.instance.DiseaseTurn, World.instance.eventTurn, disease, targetCountries[0].id + ":" + targetCountries[1].id + ":" + numInfected);
		
				AddVehicle(vehicle);
		}
				break;

		case World.EAbilityType.move:
		{
				Vehicle vehicle  = Vehicle.Create();

				vehicle.type = Vehicle.EVehicleType.ZombieHorde;
				Country sourceCountry = targetCountries[0];
				Country targetCountry = targetCountries[1];
				AddAchievement(EAchievement.A_thetraveller);

				// A horde leaving a colony ends that colony, and the subtype records whether the
				// horde carries one.
				if (sourceCountry.hasApeColony)
				{
					sourceCountry.ChangeApeColonyStateF(EApeColonyState.APE_COLONY_NONE);
					vehicle.subType = Vehicle.EVehicleSubType.ApeHorde;
				}
				else
				{
					vehicle.subType = Vehicle.EVehicleSubType.ApeHordeNoColony;
				}
				
				vehicle.SetRoute(sourceCountry, targetCountry, positions[0], positions[1]);
				sourceCountry.apeHordeMoving = true;
				LocalDisease ld = sourceCountry.GetLocalDisease(disease);

				ld.apeStatusRampage = 0; // reset rampage status from any of thers that need reseting, has left country;
				ld.apeRampageCounter = 0;


				long numInfected = ld.apeInfectedPopulation;
				long totalAliveAndUnrestCovered = numInfected + ld.apeHealthyPopulation + ld.apeDeadPopulation;

				// Keeps the division below from being by zero: with no apes at all, factor is 0 /
				// 1 = 0.
				if (totalAliveAndUnrestCovered < 1)
					totalAliveAndUnrestCovered = 1;

				// The infected share of the apes counted, from 0 to 1.
				float factor = (float)(numInfected) / totalAliveAndUnrestCovered;
				long moveDead =  ld.apeDeadPopulation; // remove all dead when leaving

				vehicle.AddApes(disease, numInfected, moveDead, factor);
				// The apes leave the country with the horde.
				ld.apeInfectedPopulation -= numInfected;
				ld.apeDeadPopulation -= moveDead;
				AddVehicle(vehicle);
				this.TrackHorde(vehicle);
		}
				break;

		case World.EAbilityType.create_colony:
				targetCountries[0].GetLocalDisease(disease).CreateApeColony(positions[0]);
				break;
		case World.EAbilityType.rampage:
				targetCountries[0].GetLocalDisease(disease).UseApeRampage();
				break;
		
		case World.EAbilityType.bloodrage:
				AddAchievement(EAchievement.A_heartofdarkness);
				targetCountries[0].GetLocalDisease(disease).UseBloodRage();
				break;

		case World.EAbilityType.vampiretravel:
		{
				Country source = targetCountries[0];
				Country target = targetCountries[1];

				// The vampire nearest the tapped position is sent. With none, nothing happens and
				// nothing is recorded.
				Vampire vampire = disease.GetClosestVampire(source, positions[0]);

				if (vampire != null)
				{
					Vehicle vehicle = Vehicle.Create();
					vehicle.type = Vehicle.EVehicleType.ZombieHorde;
					AddAchievement(EAchievement.A_batmobile);
					LocalDisease ld2 = target.GetLocalDisease(disease);
					// The short route is used only when castleReturnSpeed is above 0 and a living
					// castle stands at the destination.
					bool shortRoute = (disease.castleReturnSpeed > 0 && ld2.castleState == ECastleState.CASTLE_ALIVE);
					vehicle.SetRoute(source, target, positions[0], positions[1]);

					LocalDisease ld = source.GetLocalDisease(disease);

					vehicle.subType = (shortRoute == true) ? Vehicle.EVehicleSubType.VampireShort : Vehicle.EVehicleSubType.VampireLong;
					vehicle.actingDisease = disease;
					// The faster flight costs 5 health but never leaves less than 5, so it cannot
					// kill: 8 falls to 3 and is raised back to 5.
					if (disease.vampFlyFasterLoseHealth > 0)
					{
						vampire.vampireHealth -= 5.0f;
						if (vampire.vampireHealth < 5.0f)
							vampire.vampireHealth = 5.0f;
					}

					vehicle.AddVampire(vampire);
					vampire.currentCountry = null;
					source.TransferPopulation(1, Country.EPopulationType.ZOMBIE, disease, Country.EPopulationType.NONE, 0); // leaves zombie behind!
					// Counts vampires in flight; the vampire loss check in DoGameUpdate needs this
					// at 0.
					disease.vampireHordeStash += 1;
					ld.localVampireActivity += 0.1f;

					AddVehicle(vehicle);
					this.TrackHorde(vehicle);
				}
		}
				break;

		case World.EAbilityType.castle:
				targetCountries[0].GetLocalDisease(disease).CreateCastle(positions[0]);
				break;
		// Help and bubble have no effect in this world.
		case World.EAbilityType.help:
				break;
		case World.EAbilityType.bubble:
			break;
		}
	}



	public override void StartSimulation()
	{
		Disease disease = diseases[0];

		if (disease.diseaseType == Disease.EDiseaseType.SIMIAN_FLU)
		{
			Country nexus = disease.nexus;

			LocalDisease localDisease = disease.GetLocalDisease(nexus);
			// The nexus starts with its full ape population healthy.
			localDisease.apeHealthyPopulation = nexus.apeOriginalPopulation;

			// Starting modifiers depend on the nexus and difficulty: a USA start adds 0.15 to
			// wealthy below difficulty 2, 0.05 at difficulty 2 and nothing above that.
			if (nexus.poverty && disease.difficulty > 0)
				disease.wealthy -= 0.1f;

			if (nexus.id == "usa")
			{
				if (disease.difficulty < 2)
					disease.wealthy += 0.15f;
				else if (disease.difficulty < 3)
					disease.wealthy += 0.05f;
			}

			if (nexus.id == "central_africa" && disease.difficulty > 1)
				disease.cold -= 0.1f;


			for (int i = 0; i < countries.Count; ++i)
			{
				countries[i].InitialiseSimian(disease);
			}
		}
		else
		{
			disease.FindSuperCureCountry();
		}

		// These vampire settings are drawn for every disease type. For example, fortDamageBonus is
		// -5 at difficulty 0 and -3 at difficulty 4, and maxVampLabs is 10 + difficulty plus a
		// draw from IntRand(0, 2).
		disease.isVampire = (disease.diseaseType == Disease.EDiseaseType.VAMPIRE);
		disease.shadowDayLength = 5 + ModelUtils.IntRand(1, 10);
		disease.vdayLength = 15 + ModelUtils.IntRand(1, 10);
		disease.fortDamageBonus = -5.0f  + (disease.difficulty * 0.5f);
		disease.maxVampLabs = 10 + disease.difficulty + ModelUtils.IntRand(0, 2);
		disease.unrestVisual = 18 + ModelUtils.IntRand(0, 12);

		// Registers this world so the tutorial system calls the OnTutorial methods below. All
		// triggers start at -1 so nothing is due before a module completes.
		BravoVel.TutorialSystem.RegisterInterface(this);
		turnsToTrigger3B = -1;
		turnsToTrigger5A = -1;
		turnsToTrigger7A = -1;
		turnsToTrigger8A = -1;
		turnsToTrigger9A = -1;
		turnsToTrigger10A = -1;
		turnsToTrigger11A = -1;
		turnsToTrigger19A = -1;
		turnsToTrigger22A = -1;
		turnsToTrigger25A = -1;
		turnsToTrigger27A = -1;
	}


	public void OnTutorialBegin(BravoVel.Tutorial.Module withModule)
	{
		string name = withModule.Name;

	}

	public void OnTutorialComplete(BravoVel.Tutorial.Module completedModule)
	{
		// Completing a module schedules the next one: 2A starts 3A at once with the game paused,
		// and the others set a due turn, so 8A finishing on turn 30 makes 9A due on turn 32.
		switch (completedModule.Name)
		{
			case "2A":
				CGameManager.SetPaused(true, true);
				BravoVel.TutorialSystem.CheckModule(() => { return true; }, "3A", false);
				break;
			case "3A":
				turnsToTrigger3B = DiseaseTurn + 4;
				break;
			case "4B":
				turnsToTrigger5A = DiseaseTurn + 7;
				break;
			case "6A":
				turnsToTrigger7A = DiseaseTurn + 10;
				break;
			case "7B":
				turnsToTrigger8A = DiseaseTurn + 2;
				break;
			case "8A":
				turnsToTrigger9A = DiseaseTurn + 2;
				break;
			case "9A":
				turnsToTrigger10A = DiseaseTurn + 3;
				break;
		}

		// Once both opening sections are done, every module completion sets these four triggers
		// again from the current turn, which pushes them later.
		if (BravoVel.TutorialSystem.IsModuleSectionComplete("Introduction") && BravoVel.TutorialSystem.IsModuleSectionComplete("Getting DNA"))
		{
			turnsToTrigger11A = DiseaseTurn + 9;
			turnsToTrigger19A = DiseaseTurn + 10;
			turnsToTrigger22A = DiseaseTurn + 15;
			turnsToTrigger25A = DiseaseTurn + 15;
		}


		if (BravoVel.TutorialSystem.IsModuleSectionComplete("Introduction") &&
			BravoVel.TutorialSystem.IsModuleSectionComplete("Getting DNA") &&
			BravoVel.TutorialSystem.IsModuleSectionComplete("Evolving a Tech") &&
			BravoVel.TutorialSystem.IsModuleSectionComplete("Controlling Time/Pausing") &&
			BravoVel.TutorialSystem.IsModuleSectionComplete("Infecting New Country") &&
			BravoVel.TutorialSystem.IsModuleSectionComplete("Country Info") &&
			BravoVel.TutorialSystem.IsModuleSectionComplete("ZoomIn/Out") &&
			BravoVel.TutorialSystem.IsModuleSectionComplete("News Screen") &&
			BravoVel.TutorialSystem.IsModuleSectionComplete("World/Cure") &&
			!BravoVel.TutorialSystem.IsModuleSectionComplete("Free Play"))
		{
			// 27A comes three turns after every listed section is done, as long as Free Play is
			// not yet done.
			turnsToTrigger27A = DiseaseTurn + 3;

		}
	}

	public void OnTutorialSkip(BravoVel.Tutorial.Module skippedModule)
	{

	}

	public void OnTutorialModeExit(BravoVel.Tutorial.Module currentModule)
	{
		// Leaving tutorial mode clears every pending trigger, so no scheduled module fires
		// afterwards.
		turnsToTrigger3B = -1;
		turnsToTrigger5A = -1;
		turnsToTrigger7A = -1;
		turnsToTrigger8A = -1;
		turnsToTrigger9A = -1;
		turnsToTrigger10A = -1;
		turnsToTrigger11A = -1;
		turnsToTrigger19A = -1;
		turnsToTrigger22A = -1;
		turnsToTrigger25A = -1;
		turnsToTrigger27A = -1;
	}

	public void OnTutorialSuspend(BravoVel.Tutorial.Module currentModule)
	{
	}

	public void OnTutorialResume(BravoVel.Tutorial.Module currentModule)
	{
	}
}
