/*
 * Models one country in the two-player co-op game. Its state lives in a CoopCountryData record
 * that the overridden properties read and write, so the record can be passed whole to the
 * CoopCountryExternal and CoopLocalDiseaseExternal routines. People move between healthy,
 * infected, dead and outside-the-world pools through TransferPopulation, which picks a
 * single-infection or a multiple-infection path. In the multiple-infection path each disease keeps
 * controlled and uncontrolled infected counts, and one disease's uncontrolled count is kept within
 * the other's controlled count. Abilities such as lethal attack, immune shock, benign mimic, nuke
 * strikes and arriving vehicles become calls on these transfer methods. GameUpdate handles the
 * nexus, refreshes fractions and public order, launches planes and boats, and recounts totals.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CoopCountry : Country
{
	/// <summary>
	/// Backing record for nearly all country state, created in the constructor. The properties
	/// below only forward to it, so whatever is assigned through them is what the external routines
	/// see.
	/// </summary>
	public CoopCountryData mData;

	/// <summary>
	/// Gem effects currently applied to this country; in this class only AddGem and RemoveGem
	/// change it.
	/// </summary>
	public List<GemEffect> activeGemEffects = new List<GemEffect>();

	/// <summary>
	/// Countdown to the next nexus DNA bubble, decremented once per GameUpdate while a nexus
	/// exists. It starts at zero, so the first update takes it to -1, skips the spawn and rolls a
	/// 20 to 40 wait.
	/// </summary>
	private int ticksToNexusDnaSpawnTime;

	/// <summary>
	/// Set once the nexus disease has been seen with infected people here. After that, dropping
	/// back to zero infected smashes the nexus. Initialise clears it.
	/// </summary>
	private bool nexusInfectionStarted;

	private Vehicle landedVehicle;

	/// <summary>
	/// Each overridden property from here to id forwards straight to the matching mData field with
	/// no extra logic. Float properties convert the stored value to float on read.
	/// </summary>
	public override int countryNumber
	{
		get
		{
			return mData.countryNumber;
		}
		set
		{
			mData.countryNumber = value;
		}
	}

	public override float closedBorderOpacity
	{
		get
		{
			return (float)mData.closedBorderOpacity;
		}
		set
		{
			mData.closedBorderOpacity = value;
		}
	}

	public override bool airport
	{
		get
		{
			return mData.airport;
		}
		set
		{
			mData.airport = value;
		}
	}

	public override int startCountryEvoBonus
	{
		get
		{
			return mData.startCountryEvoBonus;
		}
		set
		{
			mData.startCountryEvoBonus = value;
		}
	}

	public override long currentPopulation
	{
		get
		{
			return mData.currentPopulation;
		}
		set
		{
			mData.currentPopulation = value;
		}
	}

	public override long originalPopulation
	{
		get
		{
			return mData.originalPopulation;
		}
		set
		{
			mData.originalPopulation = value;
		}
	}

	public override long healthyPopulation
	{
		get
		{
			return mData.healthyPopulation;
		}
		set
		{
			mData.healthyPopulation = value;
		}
	}

	public override long deadPopulation
	{
		get
		{
			return mData.deadPopulation;
		}
		set
		{
			mData.deadPopulation = value;
		}
	}

	public override float publicOrder
	{
		get
		{
			return (float)mData.publicOrder;
		}
		set
		{
			mData.publicOrder = value;
		}
	}

	public override float importance
	{
		get
		{
			return (float)mData.importance;
		}
		set
		{
			mData.importance = value;
		}
	}

	public override float medicalBudget
	{
		get
		{
			return (float)mData.medicalBudget;
		}
		set
		{
			mData.medicalBudget = value;
		}
	}

	public override float basePopulationDensity
	{
		get
		{
			return (float)mData.basePopulationDensity;
		}
		set
		{
			mData.basePopulationDensity = value;
		}
	}

	public override bool isDestroyed
	{
		get
		{
			return mData.isDestroyed;
		}
		set
		{
			mData.isDestroyed = value;
		}
	}

	public override bool wealthy
	{
		get
		{
			return mData.wealthy;
		}
		set
		{
			mData.wealthy = value;
		}
	}

	public override bool poverty
	{
		get
		{
			return mData.poverty;
		}
		set
		{
			mData.poverty = value;
		}
	}

	public override bool urban
	{
		get
		{
			return mData.urban;
		}
		set
		{
			mData.urban = value;
		}
	}

	public override bool rural
	{
		get
		{
			return mData.rural;
		}
		set
		{
			mData.rural = value;
		}
	}

	public override bool hot
	{
		get
		{
			return mData.hot;
		}
		set
		{
			mData.hot = value;
		}
	}

	public override bool cold
	{
		get
		{
			return mData.cold;
		}
		set
		{
			mData.cold = value;
		}
	}

	public override bool humid
	{
		get
		{
			return mData.humid;
		}
		set
		{
			mData.humid = value;
		}
	}

	public override bool arid
	{
		get
		{
			return mData.arid;
		}
		set
		{
			mData.arid = value;
		}
	}

	public override float localHumanCombatStrength
	{
		get
		{
			return (float)mData.localHumanCombatStrength;
		}
		set
		{
			mData.localHumanCombatStrength = value;
		}
	}

	public override float localHumanCombatStrengthMax
	{
		get
		{
			return (float)mData.localHumanCombatStrengthMax;
		}
		set
		{
			mData.localHumanCombatStrengthMax = value;
		}
	}

	public override float battleVictoryCount
	{
		get
		{
			return (float)mData.battleVictoryCount;
		}
		set
		{
			mData.battleVictoryCount = value;
		}
	}

	public override bool fortWasDestroyed
	{
		get
		{
			return mData.fortWasDestroyed;
		}
		set
		{
			mData.fortWasDestroyed = value;
		}
	}

	public override bool fortPlaneSpawned
	{
		get
		{
			return mData.fortPlaneSpawned;
		}
		set
		{
			mData.fortPlaneSpawned = value;
		}
	}

	public override EFortState fortState
	{
		get
		{
			return mData.fortState;
		}
		set
		{
			mData.fortState = value;
		}
	}

	public override float govLocalInfectiousness
	{
		get
		{
			return (float)mData.govLocalInfectiousness;
		}
		set
		{
			mData.govLocalInfectiousness = value;
		}
	}

	public override float govLocalCorpseTransmission
	{
		get
		{
			return (float)mData.govLocalCorpseTransmission;
		}
		set
		{
			mData.govLocalCorpseTransmission = value;
		}
	}

	public override float govLocalLethality
	{
		get
		{
			return (float)mData.govLocalLethality;
		}
		set
		{
			mData.govLocalLethality = value;
		}
	}

	public override float govLocalSeverity
	{
		get
		{
			return (float)mData.govLocalSeverity;
		}
		set
		{
			mData.govLocalSeverity = value;
		}
	}

	public override float govPublicOrder
	{
		get
		{
			return (float)mData.govPublicOrder;
		}
		set
		{
			mData.govPublicOrder = value;
		}
	}

	public override bool borderStatus
	{
		get
		{
			return mData.borderStatus;
		}
		set
		{
			mData.borderStatus = value;
		}
	}

	public override bool airportStatus
	{
		get
		{
			return mData.airportStatus;
		}
		set
		{
			mData.airportStatus = value;
		}
	}

	public override bool portStatus
	{
		get
		{
			return mData.portStatus;
		}
		set
		{
			mData.portStatus = value;
		}
	}

	public override bool govActionsAllowed
	{
		get
		{
			return mData.govActionsAllowed;
		}
		set
		{
			mData.govActionsAllowed = value;
		}
	}

	/// <summary>
	/// The four *Percent values are fractions of originalPopulation from 0 to 1, not percentages,
	/// and GameUpdate recomputes them.
	/// </summary>
	public override float deadPercent
	{
		get
		{
			return (float)mData.deadPercent;
		}
		set
		{
			mData.deadPercent = value;
		}
	}

	public override float infectedPercent
	{
		get
		{
			return (float)mData.infectedPercent;
		}
		set
		{
			mData.infectedPercent = value;
		}
	}

	public override float zombiePercent
	{
		get
		{
			return (float)mData.zombiePercent;
		}
		set
		{
			mData.zombiePercent = value;
		}
	}

	public override float healthyPercent
	{
		get
		{
			return (float)mData.healthyPercent;
		}
		set
		{
			mData.healthyPercent = value;
		}
	}

	public override bool hasPorts
	{
		get
		{
			return mData.hasPorts;
		}
		set
		{
			mData.hasPorts = value;
		}
	}

	public override long totalZombie
	{
		get
		{
			return mData.totalZombie;
		}
		set
		{
			mData.totalZombie = value;
		}
	}

	public override long totalInfected
	{
		get
		{
			return mData.totalInfected;
		}
		set
		{
			mData.totalInfected = value;
		}
	}

	public override long healthyPopulationSusceptible
	{
		get
		{
			return mData.healthyPopulationSusceptible;
		}
		set
		{
			mData.healthyPopulationSusceptible = value;
		}
	}

	public override long healthyPopulationImmune
	{
		get
		{
			return mData.healthyPopulationImmune;
		}
		set
		{
			mData.healthyPopulationImmune = value;
		}
	}

	public override long apeOriginalPopulation
	{
		get
		{
			return mData.apeOriginalPopulation;
		}
		set
		{
			mData.apeOriginalPopulation = value;
		}
	}

	public override EApeLabState apeLabStatus
	{
		get
		{
			return mData.apeLabStatus;
		}
		set
		{
			mData.apeLabStatus = value;
		}
	}

	public override EApeColonyState apeColonyStatus
	{
		get
		{
			return mData.apeColonyStatus;
		}
		set
		{
			mData.apeColonyStatus = value;
		}
	}

	public override int apeNumDestroyedLabs
	{
		get
		{
			return mData.apeNumDestroyedLabs;
		}
		set
		{
			mData.apeNumDestroyedLabs = value;
		}
	}

	public override int apeNumDestroyedColonies
	{
		get
		{
			return mData.apeNumDestroyedColonies;
		}
		set
		{
			mData.apeNumDestroyedColonies = value;
		}
	}

	public override bool apeHordeMoving
	{
		get
		{
			return mData.apeHordeMoving;
		}
		set
		{
			mData.apeHordeMoving = value;
		}
	}

	public override float labDayCount
	{
		get
		{
			return (float)mData.labDayCount;
		}
		set
		{
			mData.labDayCount = value;
		}
	}

	public override float labCapacity
	{
		get
		{
			return (float)mData.labCapacity;
		}
		set
		{
			mData.labCapacity = value;
		}
	}

	public override float labDailyResearch
	{
		get
		{
			return (float)mData.labDailyResearch;
		}
		set
		{
			mData.labDailyResearch = value;
		}
	}

	public override float govLocalApeInfectiousness
	{
		get
		{
			return (float)mData.govLocalApeInfectiousness;
		}
		set
		{
			mData.govLocalApeInfectiousness = value;
		}
	}

	public override float govLocalApeLethality
	{
		get
		{
			return (float)mData.govLocalApeLethality;
		}
		set
		{
			mData.govLocalApeLethality = value;
		}
	}

	public override float localDanger
	{
		get
		{
			return (float)mData.localDanger;
		}
		set
		{
			mData.localDanger = value;
		}
	}

	public override int infectBoostCount
	{
		get
		{
			return mData.infectBoostCount;
		}
		set
		{
			mData.infectBoostCount = value;
		}
	}

	public override int lethalBoostCount
	{
		get
		{
			return mData.lethalBoostCount;
		}
		set
		{
			mData.lethalBoostCount = value;
		}
	}

	public override bool doubleInfected
	{
		get
		{
			return mData.doubleInfected;
		}
		set
		{
			mData.doubleInfected = value;
		}
	}

	public override ECoopLabState coopLabStatus
	{
		get
		{
			return mData.coopLabStatus;
		}
		set
		{
			mData.coopLabStatus = value;
		}
	}

	public override int coopLabDiseaseId
	{
		get
		{
			return mData.coopLabDiseaseId;
		}
		set
		{
			mData.coopLabDiseaseId = value;
		}
	}

	public override bool isNuclear
	{
		get
		{
			return mData.isNuclear;
		}
		set
		{
			mData.isNuclear = value;
		}
	}

	public override string id
	{
		get
		{
			return mData.id;
		}
		set
		{
			mData.id = value;
		}
	}

	/// <summary>
	/// True whenever a nexus disease is set for this country.
	/// </summary>
	public bool isAnyNexus
	{
		get
		{
			return diseaseNexus != null;
		}
		set
		{
		}
	}

	/// <summary>
	/// A fresh data record makes every property usable before Initialise runs.
	/// </summary>
	public CoopCountry()
	{
		mData = new CoopCountryData();
	}

	/// <summary>
	/// Resets per-game state after the base reset. Every local disease entry is dropped, the whole
	/// original population becomes healthy, public order is full, airport, port and border are
	/// open, and government actions are allowed.
	/// </summary>
	public override void Initialise()
	{
		base.Initialise();
		localDiseases.Clear();
		mData.healthyPopulation = mData.originalPopulation;
		mData.publicOrder = 1.0;
		mData.govActionsAllowed = true;
		mData.airportStatus = (mData.portStatus = true);
		mData.borderStatus = true;
		mData.doubleInfected = false;
		nexusInfectionStarted = false;
	}

	public void AddGem(GemEffect effect)
	{
		activeGemEffects.Add(effect);
	}

	public void RemoveGem(GemEffect effect)
	{
		activeGemEffects.Remove(effect);
	}

	/// <summary>
	/// Merges the acting disease's infections into the target. Acting's controlled people become
	/// target's controlled. Target's uncontrolled count is zeroed because, under the pairing rule,
	/// those were acting's controlled people and are now counted as target's own. Acting's
	/// uncontrolled people were already target's controlled, so acting is simply emptied.
	/// </summary>
	public void TransferAllInfected(Disease acting, Disease target)
	{
		LocalDisease localDisease = GetLocalDisease(acting);
		LocalDisease localDisease2 = GetLocalDisease(target);
		localDisease2.controlledInfected += localDisease.controlledInfected;
		localDisease2.uncontrolledInfected = 0L;
		localDisease.controlledInfected = 0L;
		localDisease.uncontrolledInfected = 0L;
	}

	/// <summary>
	/// Routes to the multiple-infection model when the co-op world allows more than one disease per
	/// person, and to the single-infection model otherwise. Both return the part of the request the
	/// source pool could not supply.
	/// </summary>
	public override double TransferPopulation(double number, EPopulationType PT_from, Disease acting, EPopulationType PT_to, double defenderKillAttribution = 0.0)
	{
		if (((CoopWorld)World.instance).allowMultipleInfections)
		{
			return TransferPopulationMultipleInfection(number, PT_from, acting, PT_to, defenderKillAttribution);
		}
		return TransferPopulationSingleInfection(number, PT_from, acting, PT_to);
	}

	/// <summary>
	/// Moves whole people between pools for one disease. Fractional amounts build up in a per-route
	/// PopulationPipe, so small per-update rates still add up over time.
	/// </summary>
	public double TransferPopulationSingleInfection(double number, EPopulationType PT_from, Disease acting, EPopulationType PT_to)
	{
		long amount = (long)number;
		// A negative number reverses the direction, so callers can move people back with the same
		// route.
		if (number < 0.0)
		{
			EPopulationType ePopulationType = PT_from;
			PT_from = PT_to;
			PT_to = ePopulationType;
			number = 0.0 - number;
		}
		LocalDisease localDisease = null;
		if (acting != null)
		{
			localDisease = acting.GetLocalDisease(this);
		}
		// Logs the first infection of this country by the acting disease.
		if (PT_to == EPopulationType.INFECTED && localDisease.allInfected == 0L && number > 0.0)
		{
			Debug.Log(acting.name + " just transferred: " + number + " in " + id);
		}
		// The pipe keeps the fractional remainder. If it holds 0.4 and 1.8 is added, it holds 2.2,
		// so 2 people move now and 0.2 carries over. A total below one moves nobody.
		PopulationPipe pipe = GetPipe(acting, PT_from, PT_to);
		pipe.Add(number);
		amount = (long)pipe.val;
		if (amount > 0)
		{
			pipe.Add(-amount);
		}
		else
		{
			amount = 0L;
		}
		// excess is the part of amount the source pool could not supply; the move itself is
		// clamped to what the pool holds.
		long excess = 0L;
		if (amount != 0L)
		{
			// NONE means outside the world: drawing from it grows originalPopulation and sending
			// to it shrinks it, with no error logged.
			if (PT_from == EPopulationType.NONE)
			{
				mData.originalPopulation += amount;
			}
			if (PT_from == EPopulationType.HEALTHY)
			{
				if (amount > mData.healthyPopulation)
				{
					excess = amount - mData.healthyPopulation;
					amount = mData.healthyPopulation;
				}
				mData.healthyPopulation -= amount;
			}
			else if (PT_from == EPopulationType.DEAD)
			{
				if (amount > mData.deadPopulation)
				{
					excess = amount - mData.deadPopulation;
					amount = mData.deadPopulation;
				}
				mData.deadPopulation -= amount;
				// Removing dead people also removes them from this disease's kill count, which is
				// floored at zero.
				if (amount > localDisease.killedPopulation)
				{
					localDisease.killedPopulation = 0L;
				}
				else
				{
					localDisease.killedPopulation -= amount;
				}
			}
			else if (PT_from == EPopulationType.INFECTED)
			{
				if (amount > localDisease.controlledInfected)
				{
					excess = amount - localDisease.controlledInfected;
					amount = localDisease.controlledInfected;
				}
				localDisease.controlledInfected -= amount;
			}
			else if (PT_from != EPopulationType.NONE)
			{
				Debug.LogError("UNHANDLED 'from' POP TYPE: " + PT_from);
			}
			if (PT_to == EPopulationType.HEALTHY)
			{
				mData.healthyPopulation += amount;
			}
			else if (PT_to == EPopulationType.DEAD)
			{
				mData.deadPopulation += amount;
				localDisease.killedPopulation += amount;
			}
			else if (PT_to == EPopulationType.INFECTED)
			{
				localDisease.controlledInfected += amount;
			}
			else if (PT_to == EPopulationType.NONE)
			{
				mData.originalPopulation -= amount;
			}
			else
			{
				Debug.LogError("UNHANDLED 'to' POP TYPE: " + PT_to);
			}
		}
		return excess;
	}

	/// <summary>
	/// Two-disease model. Each disease's local entry has controlledInfected, the people it holds,
	/// and uncontrolledInfected, people it also infects but the other disease holds. A change in
	/// one disease's columns is mirrored in the paired columns of the other. The return value is
	/// the part of the request that could not be supplied.
	/// </summary>
	public double TransferPopulationMultipleInfection(double number, EPopulationType PT_from, Disease acting, EPopulationType PT_to, double defenderKillAttribution = 0.0)
	{
		if (number < 0.0)
		{
			EPopulationType ePopulationType = PT_from;
			PT_from = PT_to;
			PT_to = ePopulationType;
			number = 0.0 - number;
		}
		// Expects acting to be a CoopDisease with a CoopLocalDisease entry in this country.
		CoopDisease coopDisease = acting as CoopDisease;
		CoopLocalDisease coopLocalDisease = (CoopLocalDisease)GetLocalDisease(coopDisease);
		PopulationPipe pipe = GetPipe(acting, PT_from, PT_to);
		pipe.Add(number);
		long amount = (long)pipe.val;
		if (amount > 0)
		{
			pipe.Add(-amount);
		}
		else
		{
			amount = 0L;
		}
		// Returns before any branch when the pipe releases nobody.
		if (amount == 0L)
		{
			return 0.0;
		}
		long excess = 0L;
		// uncontrolledChange and controlledChange are amounts in the acting disease's two columns.
		// healthyOrDeadChange counts people coming from or going to healthy or dead. sharedChange
		// is taken from the other disease's uncontrolled count.
		long uncontrolledChange = 0L;
		long controlledChange = 0L;
		long sharedChange = 0L;
		long healthyOrDeadChange = 0L;
		if (PT_from == EPopulationType.NONE)
		{
			originalPopulation += amount;
		}
		if (PT_from == EPopulationType.HEALTHY)
		{
			// An active immune shock makes new infections four times larger. This happens before
			// the cap to uninfected people.
			if (PT_to == EPopulationType.INFECTED && coopLocalDisease.immuneShockCounter > 0)
			{
				amount *= 4;
			}
			if (amount > coopLocalDisease.uninfectedPopulation)
			{
				amount = coopLocalDisease.uninfectedPopulation;
			}
			if (PT_to == EPopulationType.INFECTED)
			{
				// Splits new infections by where they come from. healthyShare is healthy people
				// over those the acting disease has not yet infected. For example, with 600
				// healthy, 1,000 uninfected and 100 new infections, 60 come from healthy into
				// controlled and 40 are people the other disease holds, who become uncontrolled.
				double healthyShare = 0.0;
				if (coopLocalDisease.uninfectedPopulation > 0)
				{
					healthyShare = (double)healthyPopulation / (double)coopLocalDisease.uninfectedPopulation;
					if (healthyShare > 1.0)
					{
						healthyShare = 1.0;
					}
					if (healthyShare < 0.0)
					{
						healthyShare = 0.0;
					}
				}
				healthyOrDeadChange = ModelUtils.RoundToLong((double)amount * healthyShare);
				if (healthyOrDeadChange > amount)
				{
					healthyOrDeadChange = amount;
				}
				if (healthyOrDeadChange > healthyPopulation)
				{
					excess = healthyOrDeadChange - healthyPopulation;
					healthyOrDeadChange = healthyPopulation;
				}
				uncontrolledChange = amount - healthyOrDeadChange;
				if (uncontrolledChange > 0)
				{
					// Find returns the first disease that is not acting, so a second disease must
					// exist.
					CoopDisease coopDisease2 = World.instance.diseases.Find((Disease a) => a != acting) as CoopDisease;
					// Room for uncontrolled growth is the other disease's controlled count minus
					// what acting already has as uncontrolled. With 500 and 480 the room is 20, so
					// a request of 40 is cut to 20 and 20 becomes excess.
					long uncontrolledRoom = ((CoopLocalDisease)GetLocalDisease(coopDisease2)).controlledInfected - coopLocalDisease.uncontrolledInfected;
					if (uncontrolledRoom < 0)
					{
						uncontrolledRoom = 0L;
					}
					if (uncontrolledChange > uncontrolledRoom)
					{
						excess = uncontrolledChange - uncontrolledRoom;
						uncontrolledChange = uncontrolledRoom;
					}
					// The multiplier is NonControlInfectMod plus the attack margin, with a
					// positive margin counted twice, clamped to 0.01 to 10. Mod 1 with margin 0.5
					// gives 2, and margin -0.3 gives 0.7. The result is capped to the room again
					// below.
					float attackMargin = coopDisease.NonControlInfectAttack + coopLocalDisease.LocalNonControlInfectAttack - coopDisease2.ControlInfectDefence;
					uncontrolledChange = ModelUtils.RoundToLong((double)uncontrolledChange * Mathf.Clamp(coopDisease.NonControlInfectMod + ((attackMargin > 0f) ? 2f : 1f) * attackMargin, 0.01f, 10f));
					if (uncontrolledChange < 0)
					{
						Debug.LogError(name + " negative uncontrolled change: " + uncontrolledChange + " after attack");
						uncontrolledChange = 0L;
					}
					if (uncontrolledChange > uncontrolledRoom)
					{
						uncontrolledChange = uncontrolledRoom;
					}
				}
				if (healthyPopulation - healthyOrDeadChange < 0)
				{
					Debug.LogError(name + " NEGATIVE UNINFECTED?");
				}
				healthyPopulation -= healthyOrDeadChange;
			}
			else
			{
				// For healthy to dead, healthy or outside, every person comes from healthy,
				// clamped to what is there.
				healthyOrDeadChange = amount;
				if (healthyOrDeadChange > healthyPopulation)
				{
					excess = healthyOrDeadChange - healthyPopulation;
					healthyOrDeadChange = healthyPopulation;
				}
				if (healthyPopulation - healthyOrDeadChange < 0)
				{
					Debug.LogError(name + " NEGATIVE UNINFECTED?");
					healthyPopulation = 0L;
				}
				else
				{
					healthyPopulation -= healthyOrDeadChange;
				}
			}
		}
		else if (PT_from == EPopulationType.INFECTED)
		{
			// Removes infected people in proportion to the acting disease's two columns. With 30
			// uncontrolled and 70 controlled, removing 50 takes 15 uncontrolled and 35 controlled.
			if (amount > coopLocalDisease.uncontrolledInfected + coopLocalDisease.controlledInfected)
			{
				amount = coopLocalDisease.uncontrolledInfected + coopLocalDisease.controlledInfected;
			}
			double uncontrolledShare = 0.0;
			if (coopLocalDisease.uncontrolledInfected + coopLocalDisease.controlledInfected > 0)
			{
				uncontrolledShare = (double)coopLocalDisease.uncontrolledInfected / (double)(coopLocalDisease.uncontrolledInfected + coopLocalDisease.controlledInfected);
				if (uncontrolledShare > 1.0)
				{
					uncontrolledShare = 1.0;
				}
				if (uncontrolledShare < 0.0)
				{
					uncontrolledShare = 0.0;
				}
			}
			uncontrolledChange = ModelUtils.RoundToLong((double)amount * uncontrolledShare);
			controlledChange = amount - uncontrolledChange;
			excess = 0L;
			if (uncontrolledChange > coopLocalDisease.uncontrolledInfected)
			{
				excess = uncontrolledChange - coopLocalDisease.uncontrolledInfected;
				uncontrolledChange = coopLocalDisease.uncontrolledInfected;
			}
			if (controlledChange > coopLocalDisease.controlledInfected)
			{
				controlledChange = coopLocalDisease.controlledInfected;
			}
			if (controlledChange + sharedChange > coopLocalDisease.controlledInfected)
			{
				sharedChange = coopLocalDisease.controlledInfected - controlledChange;
			}
			// amount is zeroed so it adds nothing further. The amounts taken from this branch are
			// carried in uncontrolledChange and controlledChange.
			amount = 0L;
		}
		else if (PT_from == EPopulationType.INFECTED_SHARED)
		{
			// A shared removal draws from the uncontrolled counts of both diseases, in proportion
			// to their sizes. uncontrolledChange comes from acting's uncontrolled.
			// controlledChange is asked of the other's uncontrolled, which pairs with acting's
			// controlled. With acting at 20 and the other at 60, removing 40 gives 10 and 30.
			CoopDisease coopDisease3 = World.instance.diseases.Find((Disease a) => a != acting) as CoopDisease;
			CoopLocalDisease otherLocalDisease = (CoopLocalDisease)GetLocalDisease(coopDisease3);
			if (amount > coopLocalDisease.uncontrolledInfected + coopLocalDisease.controlledInfected)
			{
				amount = coopLocalDisease.uncontrolledInfected + coopLocalDisease.controlledInfected;
			}
			long sharedPool = coopLocalDisease.uncontrolledInfected + otherLocalDisease.uncontrolledInfected;
			if (amount > sharedPool)
			{
				amount = sharedPool;
			}
			long otherUncontrolled = otherLocalDisease.uncontrolledInfected;
			double actingShare = 1.0;
			if (sharedPool > 0)
			{
				actingShare = (double)coopLocalDisease.uncontrolledInfected / (double)sharedPool;
			}
			uncontrolledChange = ModelUtils.RoundToLong((double)amount * actingShare);
			if (uncontrolledChange > coopLocalDisease.uncontrolledInfected)
			{
				uncontrolledChange = coopLocalDisease.uncontrolledInfected;
			}
			long askedOfOther = (controlledChange = amount - uncontrolledChange);
			// Whatever the other disease cannot supply is shifted back onto acting's uncontrolled.
			// Only what neither can supply is returned as excess. Asking 30 when the other holds
			// 25 moves 5 onto uncontrolledChange.
			if (controlledChange > otherUncontrolled)
			{
				excess = askedOfOther - otherUncontrolled;
				controlledChange = otherUncontrolled;
			}
			uncontrolledChange += excess;
			excess = 0L;
			if (uncontrolledChange > coopLocalDisease.uncontrolledInfected)
			{
				excess = uncontrolledChange - coopLocalDisease.uncontrolledInfected;
				uncontrolledChange = coopLocalDisease.uncontrolledInfected;
			}
			amount = 0L;
		}
		else if (PT_from == EPopulationType.DEAD)
		{
			// Removing dead people lowers deaths and this disease's kill count. The kill-count cap
			// can make healthyOrDeadChange smaller than the number of dead removed.
			if (amount > deadPopulation)
			{
				excess = amount - deadPopulation;
				amount = deadPopulation;
			}
			deadPopulation -= amount;
			if (amount > coopLocalDisease.killedPopulation)
			{
				amount = coopLocalDisease.killedPopulation;
			}
			coopLocalDisease.killedPopulation -= amount;
			healthyOrDeadChange = amount;
		}
		else if (PT_from != EPopulationType.NONE)
		{
			Debug.LogError("UNHANDLED 'from' POP TYPE: " + PT_from);
		}
		// Total people arriving at the destination, summed over every column.
		long totalChange = healthyOrDeadChange + controlledChange + uncontrolledChange;
		if (PT_to == EPopulationType.HEALTHY)
		{
			if (PT_from == EPopulationType.INFECTED || PT_from == EPopulationType.INFECTED_SHARED)
			{
				long curedRemainder = controlledChange;
				if (controlledChange > 0 && coopLocalDisease.controlledInfected > 0)
				{
					// Curing the acting disease's controlled infections hands those people to any
					// other disease that had them as uncontrolled. Only the remainder, curedRemainder,
					// returns to healthy, so nobody is counted twice.
					for (int i = 0; i < localDiseases.Count; i++)
					{
						LocalDisease localDisease = localDiseases[i];
						if (localDisease != coopLocalDisease)
						{
							long handedOver = curedRemainder;
							if (handedOver > localDisease.uncontrolledInfected)
							{
								handedOver = localDisease.uncontrolledInfected;
							}
							localDisease.controlledInfected += handedOver;
							localDisease.uncontrolledInfected -= handedOver;
							curedRemainder -= handedOver;
						}
					}
				}
				// Uncontrolled removals are not added to healthy, because those people remain in
				// the other disease's controlled count.
				coopLocalDisease.controlledInfected -= controlledChange;
				coopLocalDisease.uncontrolledInfected -= uncontrolledChange;
				if (curedRemainder > 0)
				{
					healthyPopulation += curedRemainder;
				}
			}
		}
		else if (PT_to == EPopulationType.DEAD)
		{
			if (PT_from == EPopulationType.INFECTED || PT_from == EPopulationType.INFECTED_SHARED)
			{
				if (totalChange > 0)
				{
					if (World.instance.diseases.Count > 2)
					{
						Debug.LogError("ERROR! Control/Uncontrolled infection population transfer not supported for >2 players. Refactor!");
					}
					// Saved before removal because the proportional scaling below compares against
					// it.
					long controlledBefore = coopLocalDisease.controlledInfected;
					coopLocalDisease.controlledInfected -= controlledChange;
					coopLocalDisease.uncontrolledInfected -= uncontrolledChange;
					long otherControlledLoss = 0L;
					long otherUncontrolledLoss = 0L;
					if (localDiseases.Count > 1)
					{
						CoopDisease coopDisease4 = World.instance.diseases.Find((Disease a) => a != acting) as CoopDisease;
						CoopLocalDisease coopLocalDisease2 = (CoopLocalDisease)GetLocalDisease(coopDisease4);
						if (sharedChange > coopLocalDisease2.uncontrolledInfected)
						{
							sharedChange = coopLocalDisease2.uncontrolledInfected;
						}
						coopLocalDisease2.uncontrolledInfected -= sharedChange;
						// Mirrors the acting disease's removals on the other disease. Acting's
						// uncontrolled people were the other's controlled, and acting's controlled
						// people may be the other's uncontrolled.
						otherControlledLoss = uncontrolledChange;
						if (otherControlledLoss > coopLocalDisease2.controlledInfected)
						{
							otherControlledLoss = coopLocalDisease2.controlledInfected;
						}
						coopLocalDisease2.controlledInfected -= otherControlledLoss;
						otherUncontrolledLoss = controlledChange;
						// Outside shared transfers, the other disease loses uncontrolled
						// infections in proportion to how many it holds compared with the
						// attacker's controlled count before removal. For example, 40 uncontrolled
						// against 100 controlled removes 40% of controlledChange.
						if (coopLocalDisease2.uncontrolledInfected < controlledBefore && PT_from != EPopulationType.INFECTED_SHARED)
						{
							otherUncontrolledLoss = (long)((double)(otherUncontrolledLoss * coopLocalDisease2.uncontrolledInfected) * 1.0 / (double)controlledBefore);
						}
						if (otherUncontrolledLoss > coopLocalDisease2.uncontrolledInfected)
						{
							Debug.LogError("Wanted to remove " + otherUncontrolledLoss + " uncontrolled from " + coopLocalDisease2.diseaseID + " but only " + coopLocalDisease2.uncontrolledInfected + " left");
							otherUncontrolledLoss = coopLocalDisease2.uncontrolledInfected;
						}
						coopLocalDisease2.uncontrolledInfected -= otherUncontrolledLoss;
						// defenderKillAttribution is the fraction of these deaths credited to the
						// other disease; the acting disease gets the rest further down. An
						// attribution of 0.5 on 100 deaths credits 50 to each.
						long defenderKills = (long)(defenderKillAttribution * (double)totalChange);
						if (defenderKillAttribution > 0.0)
						{
							coopLocalDisease2.killedPopulation += defenderKills;
						}
						// Checks the pairing rule after the change and only logs if it no longer
						// holds.
						if (coopLocalDisease2.uncontrolledInfected > coopLocalDisease.controlledInfected)
						{
							Debug.LogError(name + " defender has more uncontrolled than attacker has controlled: " + coopLocalDisease2.uncontrolledInfected + " UC " + coopLocalDisease.controlledInfected + " transferring :" + PT_from + " to " + PT_to + " num: " + number + " attacker: " + coopLocalDisease.disease.name);
						}
					}
				}
			}
			if (totalChange < 0)
			{
				Debug.LogError("NEGATIVE ALL CHANGED FOR DEAD? " + totalChange + " controlled: " + controlledChange + " shared: " + sharedChange + " uncontrolled: " + uncontrolledChange + " FROM: " + PT_from + " to " + PT_to + " number: " + number);
			}
			deadPopulation += totalChange;
			long defenderKillShare = (long)(defenderKillAttribution * (double)totalChange);
			coopLocalDisease.killedPopulation += totalChange - defenderKillShare;
		}
		else if (PT_to == EPopulationType.INFECTED)
		{
			if (uncontrolledChange < 0)
			{
				Debug.LogError(name + " uncontrolled change < 0 attacker: " + coopLocalDisease.disease.name + " fROM: " + PT_from + " to " + PT_to + " number:" + number);
			}
			// New infections from healthy go to controlled. Those taken from people the other
			// disease holds go to uncontrolled.
			coopLocalDisease.controlledInfected += healthyOrDeadChange;
			coopLocalDisease.uncontrolledInfected += uncontrolledChange;
		}
		else if (PT_to == EPopulationType.NONE)
		{
			// Sending to NONE removes everyone moved from the world's original population.
			originalPopulation -= totalChange;
		}
		else
		{
			Debug.LogError("UNHANDLED 'to' POP TYPE: " + PT_to);
		}
		return excess;
	}

	/// <summary>
	/// Seeds infected people brought by a vehicle. It follows the healthy-to-infected path of
	/// TransferPopulationMultipleInfection but has no immune shock or attack multiplier. It uses
	/// the same PopulationPipe, so fractional arrivals carry over between calls. It returns
	/// arrivals beyond the uninfected population.
	/// </summary>
	public double TransferInfected(double number, Disease acting)
	{
		long amount = (long)number;
		CoopDisease coopDisease = acting as CoopDisease;
		CoopLocalDisease coopLocalDisease = (CoopLocalDisease)GetLocalDisease(coopDisease);
		PopulationPipe pipe = GetPipe(acting, EPopulationType.HEALTHY, EPopulationType.INFECTED);
		pipe.Add(number);
		amount = (long)pipe.val;
		if (amount > 0)
		{
			pipe.Add(-amount);
		}
		else
		{
			amount = 0L;
		}
		long excess = 0L;
		if (amount > coopLocalDisease.uninfectedPopulation)
		{
			excess = amount - coopLocalDisease.uninfectedPopulation;
			amount = coopLocalDisease.uninfectedPopulation;
		}
		double healthyShare = 0.0;
		if (coopLocalDisease.uninfectedPopulation > 0)
		{
			healthyShare = (double)healthyPopulation / (double)coopLocalDisease.uninfectedPopulation;
			if (healthyShare > 1.0)
			{
				healthyShare = 1.0;
			}
			if (healthyShare < 0.0)
			{
				healthyShare = 0.0;
			}
		}
		// Split example: 300 healthy out of 400 uninfected, with 8 arriving, gives 6 controlled
		// and 2 uncontrolled.
		long controlledGain = ModelUtils.RoundToLong(healthyShare * (double)amount);
		if (controlledGain > amount)
		{
			controlledGain = amount;
		}
		long uncontrolledGain = amount - controlledGain;
		if (healthyPopulation - controlledGain < 0)
		{
			Debug.Log("Blah");
			healthyPopulation = 0L;
		}
		else
		{
			healthyPopulation -= controlledGain;
		}
		// The uncontrolled gain is capped so acting's uncontrolled count does not pass the other
		// disease's controlled count. With no other local disease there is nobody to share with,
		// so the gain is zero.
		CoopDisease coopDisease2 = World.instance.diseases.Find((Disease a) => a != acting) as CoopDisease;
		CoopLocalDisease coopLocalDisease2 = (CoopLocalDisease)GetLocalDisease(coopDisease2);
		if (coopLocalDisease2 != null)
		{
			if (uncontrolledGain + coopLocalDisease.uncontrolledInfected > coopLocalDisease2.controlledInfected)
			{
				uncontrolledGain = coopLocalDisease2.controlledInfected - coopLocalDisease.uncontrolledInfected;
			}
		}
		else
		{
			uncontrolledGain = 0L;
		}
		coopLocalDisease.controlledInfected += controlledGain;
		coopLocalDisease.uncontrolledInfected += uncontrolledGain;
		return excess;
	}

	/// <summary>
	/// Kills people whom both diseases infect. The shared fraction of all infected scales the
	/// requested deaths. The same clamped attack multiplier as for infection is then applied, using
	/// lethal attack and defence. With 100 killed and 200 shared out of 1,000 infected, 20 die; mod
	/// 1 and margin 0 leave it at 20, moved from the shared pool to dead.
	/// </summary>
	public void CountryLethalAttack(double killed, Disease acting)
	{
		CoopDisease coopDisease = acting as CoopDisease;
		CoopLocalDisease coopLocalDisease = (CoopLocalDisease)GetLocalDisease(coopDisease);
		// Picks whichever of the first two diseases is not acting.
		CoopDisease coopDisease2 = (CoopDisease)((World.instance.GetDisease(0) == acting) ? World.instance.GetDisease(1) : World.instance.GetDisease(0));
		long sharedInfected = coopLocalDisease.uncontrolledInfected + ((CoopLocalDisease)GetLocalDisease(coopDisease2)).uncontrolledInfected;
		double sharedFraction = 0.0;
		if (totalInfected > 0)
		{
			sharedFraction = (double)sharedInfected / (double)totalInfected;
		}
		long sharedKilled = (long)(killed * sharedFraction);
		float attackMargin = coopDisease.NonControlLethalAttack - coopDisease2.ControlLethalDefence;
		long attackKilled = ModelUtils.RoundToLong((double)sharedKilled * Mathf.Clamp(coopDisease.NonControlLethalMod + ((attackMargin > 0f) ? 2f : 1f) * attackMargin, 0.01f, 10f));
		if (attackKilled > 0)
		{
			TransferPopulationMultipleInfection(attackKilled, EPopulationType.INFECTED_SHARED, acting, EPopulationType.DEAD);
		}
	}

	/// <summary>
	/// Immune shock deaths grow with the cube of the counter. Counter 2 with globalLethalityMax at
	/// most 1 gives 10*8*0.25 = 20, times a random 0.9 to 1.1. Between 45 and 55 percent of the
	/// kills are credited to the other disease.
	/// </summary>
	public void CountryImmuneShock(Disease acting)
	{
		CoopLocalDisease coopLocalDisease = (CoopLocalDisease)GetLocalDisease(acting);
		float deaths = 10f * Mathf.Pow(coopLocalDisease.immuneShockCounter, 3f) * 0.25f * Mathf.Max(1f, Mathf.Pow(acting.globalLethalityMax, 2f)) * ModelUtils.FloatRand(0.9f, 1.1f);
		if (deaths > 0f)
		{
			float attackerKillAttribution = ModelUtils.FloatRand(0.45f, 0.55f);
			TransferPopulationMultipleInfection(deaths, EPopulationType.INFECTED_SHARED, acting, EPopulationType.DEAD, attackerKillAttribution);
		}
	}

	/// <summary>
	/// While the acting disease's own mimic is active, its local cure research stays at zero.
	/// Otherwise, while anyone is alive, the first other disease with an active mimic drives cure
	/// research for the acting disease here.
	/// </summary>
	public void CountryBenignMimic(Disease acting)
	{
		CoopLocalDisease coopLocalDisease = (CoopLocalDisease)GetLocalDisease(acting);
		if (coopLocalDisease.benignMimicCounter > 0)
		{
			coopLocalDisease.localCureResearch = 0f;
		}
		else
		{
			if (!(deadPercent < 1f))
			{
				return;
			}
			for (int i = 0; i < localDiseases.Count; i++)
			{
				CoopLocalDisease coopLocalDisease2 = (CoopLocalDisease)localDiseases[i];
				if (coopLocalDisease != coopLocalDisease2 && coopLocalDisease2.benignMimicCounter > 0)
				{
					// leadShare is how far the mimicking disease's controlled count exceeds
					// acting's uncontrolled count, as a fraction of the original population, with
					// a floor of 0.1. With 5,000 minus 1,000 in 100,000 it is 0.04, so 0.1 is
					// used.
					float leadShare = (float)(coopLocalDisease2.controlledInfected - coopLocalDisease.uncontrolledInfected) / (float)originalPopulation;
					coopLocalDisease.localCureResearch += medicalBudget * ModelUtils.FloatRand(4.5f, 6f) * Mathf.Max(leadShare, 0.1f) * Mathf.Max(govPublicOrder, 0.2f);
					return;
				}
			}
		}
	}

	/// <summary>
	/// Starts a benign mimic. Every disease here gets 0.1 more cure allocation, and every other
	/// disease gets +1 local non-control infect attack, which feeds the attack margin in
	/// TransferPopulationMultipleInfection.
	/// </summary>
	public void BenignMimic(CoopLocalDisease actingLD)
	{
		for (int i = 0; i < localDiseases.Count; i++)
		{
			localDiseases[i].cureResearchAllocation += 0.1f;
			if (localDiseases[i] != actingLD)
			{
				((CoopLocalDisease)localDiseases[i]).LocalNonControlInfectAttack += 1f;
			}
		}
	}

	/// <summary>
	/// Removes only the +1 attack that BenignMimic added for the same actingLD, so call it once for
	/// each BenignMimic.
	/// </summary>
	public void BenignMimicEnd(CoopLocalDisease actingLD)
	{
		for (int i = 0; i < localDiseases.Count; i++)
		{
			if (localDiseases[i] != actingLD)
			{
				((CoopLocalDisease)localDiseases[i]).LocalNonControlInfectAttack -= 1f;
			}
		}
	}

	/// <summary>
	/// Per-update step. Fractions are derived before the double-infection check and before travel,
	/// and the population recount comes last.
	/// </summary>
	public override void GameUpdate()
	{
		if (diseaseNexus != null)
		{
			LocalDisease localDisease = GetLocalDisease(diseaseNexus);
			if (!nexusInfectionStarted && localDisease.infectedPercent > 0f)
			{
				nexusInfectionStarted = true;
			}
			// Once infection has appeared, falling to zero infected smashes the nexus and sets a
			// flag on its disease.
			if (nexusInfectionStarted && localDisease.infectedPercent <= 0f)
			{
				CInterfaceManager.instance.DestroyNexus(this);
				((CoopDisease)diseaseNexus).NexusSmashedFlag = 1f;
			}
			// A bubble spawns only when the countdown lands exactly on zero. Any value at or below
			// zero rolls a new wait of 20 to 40.
			ticksToNexusDnaSpawnTime--;
			if (ticksToNexusDnaSpawnTime <= 0)
			{
				if (ticksToNexusDnaSpawnTime == 0)
				{
					((CoopWorld)World.instance).TryCreateNexusDNABubble(diseaseNexus, this);
				}
				ticksToNexusDnaSpawnTime = ModelUtils.IntRand(20, 40);
			}
		}
		deadPercent = 1f * (float)totalDead / (float)originalPopulation;
		infectedPercent = 1f * (float)totalInfected / (float)originalPopulation;
		zombiePercent = 1f * (float)totalZombie / (float)originalPopulation;
		healthyPercent = 1f * (float)totalHealthy / (float)originalPopulation;
		// Fires once per game, when both local diseases have each reached every living person,
		// meaning infectedPercent is at least 1 minus deadPercent. Each of the first two diseases
		// then gets a DNA bonus icon. With 0.2 dead, both need 0.8 infected.
		if (!doubleInfected && deadPercent < 1f && localDiseases.Where((LocalDisease ld) => ld.infectedPercent >= 1f - deadPercent).Count() == 2)
		{
			doubleInfected = true;
			World.instance.AddBonusIcon(new BonusIcon(World.instance.diseases[0], this, BonusIcon.EBonusIconType.DOUBLE_INFECTED_DNA));
			World.instance.AddBonusIcon(new BonusIcon(World.instance.diseases[1], this, BonusIcon.EBonusIconType.DOUBLE_INFECTED_DNA));
		}
		// Only positive public order effects are summed. A NEURAX disease anywhere here also slows
		// travel below.
		double publicOrderEffect = 0.0;
		bool neuraxPresent = false;
		for (int i = 0; i < localDiseases.Count; i++)
		{
			LocalDisease localDisease2 = localDiseases[i];
			publicOrderEffect += ModelUtils.Max(0.0, localDisease2.GetPublicOrderEffect());
			if (localDisease2.disease.diseaseType == Disease.EDiseaseType.NEURAX)
			{
				neuraxPresent = true;
			}
		}
		CoopCountryExternal.UpdatePublicOrder(mData, publicOrderEffect, World.instance.diseases[0].difficultyVariable);
		// On first use a route's timer starts at a random value from -1 to 1 and its direction is
		// random. Each update has about an 80 percent chance to flip direction. Both ends need
		// open airports.
		if (airRoutes.Count > 0 && airportStatus)
		{
			for (int j = 0; j < airRoutes.Count; j++)
			{
				TravelRoute travelRoute = (TravelRoute)airRoutes[j];
				if (!travelRoute.initialised)
				{
					travelRoute.currentTime = ModelUtils.FloatRand(-1f, 1f);
					travelRoute.forward = ModelUtils.IntRand(0, 10) > 5;
					travelRoute.initialised = true;
				}
				if (ModelUtils.IntRand(0, 100) < 80)
				{
					travelRoute.forward = !travelRoute.forward;
				}
				Country country = (travelRoute.forward ? travelRoute.source : travelRoute.destination);
				Country country2 = (travelRoute.forward ? travelRoute.destination : travelRoute.source);
				if (!(country == null) && !(country2 == null) && country.airportStatus && country2.airportStatus)
				{
					// The timer grows by frequency times the share of population still present,
					// reduced by severity/100 when NEURAX is present. With frequency 0.2, 80
					// percent of the population left and no NEURAX, it gains 0.16 per update,
					// about one flight every six to seven updates.
					float airTravel = travelRoute.frequency * country.currentPopulation / country.originalPopulation * (neuraxPresent ? (1f - country.totalSeverity / 100f) : 1f);
					travelRoute.currentTime += airTravel;
					if (!(travelRoute.currentTime >= 1f))
					{
						continue;
					}
					travelRoute.currentTime -= 1f;
					// Each disease decides through AirTransfer whether it rides this flight, and
					// every rider gets 1 to 10 infected aboard. The plane launches even with no
					// riders.
					List<Disease> airDiseases = new List<Disease>();
					for (int k = 0; k < World.instance.diseases.Count; k++)
					{
						CoopDisease coopDisease = (CoopDisease)World.instance.diseases[k];
						CoopLocalDisease coopLocalDisease = (CoopLocalDisease)country.GetLocalDisease(coopDisease);
						CoopLocalDisease coopLocalDisease2 = (CoopLocalDisease)coopDisease.GetLocalDisease(country2);
						if (CoopLocalDiseaseExternal.AirTransfer(coopDisease.mData, coopLocalDisease.mData, ((CoopCountry)country).mData, coopLocalDisease2.mData, ((CoopCountry)country2).mData))
						{
							airDiseases.Add(coopLocalDisease.disease);
						}
					}
					Vehicle vehicle = Vehicle.Create();
					vehicle.type = Vehicle.EVehicleType.Airplane;
					vehicle.subType = Vehicle.EVehicleSubType.Normal;
					vehicle.SetRoute(country, country2);
					if (airDiseases != null)
					{
						foreach (Disease airDisease in airDiseases)
						{
							vehicle.AddInfected(airDisease, ModelUtils.IntRand(1, 10));
						}
					}
					World.instance.AddVehicle(vehicle);
				}
			}
		}
		// Sea routes follow the same timer and direction rules, using ports and boats.
		if (seaRoutes.Count > 0 && portStatus)
		{
			for (int l = 0; l < seaRoutes.Count; l++)
			{
				TravelRoute travelRoute2 = (TravelRoute)seaRoutes[l];
				if (!travelRoute2.initialised)
				{
					travelRoute2.currentTime = ModelUtils.FloatRand(-1f, 1f);
					travelRoute2.forward = ModelUtils.IntRand(0, 10) > 5;
					travelRoute2.initialised = true;
				}
				if (ModelUtils.IntRand(0, 100) < 80)
				{
					travelRoute2.forward = !travelRoute2.forward;
				}
				Country country3 = (travelRoute2.forward ? travelRoute2.source : travelRoute2.destination);
				Country country4 = (travelRoute2.forward ? travelRoute2.destination : travelRoute2.source);
				if (!country3.portStatus || !country4.portStatus)
				{
					continue;
				}
				float seaTravel = travelRoute2.frequency * country3.currentPopulation / country3.originalPopulation * (neuraxPresent ? (1f - country3.totalSeverity / 100f) : 1f);
				travelRoute2.currentTime += seaTravel;
				if (!(travelRoute2.currentTime >= 1f))
				{
					continue;
				}
				travelRoute2.currentTime -= 1f;
				List<Disease> seaDiseases = new List<Disease>();
				for (int m = 0; m < World.instance.diseases.Count; m++)
				{
					CoopDisease coopDisease2 = (CoopDisease)World.instance.diseases[m];
					CoopLocalDisease coopLocalDisease3 = (CoopLocalDisease)country3.GetLocalDisease(coopDisease2);
					CoopLocalDisease coopLocalDisease4 = (CoopLocalDisease)coopDisease2.GetLocalDisease(country4);
					if (CoopLocalDiseaseExternal.SeaTransfer(coopDisease2.mData, coopLocalDisease3.mData, ((CoopCountry)country3).mData, coopLocalDisease4.mData, ((CoopCountry)country4).mData))
					{
						seaDiseases.Add(coopLocalDisease3.disease);
					}
				}
				Vehicle vehicle2 = Vehicle.Create();
				vehicle2.type = Vehicle.EVehicleType.Boat;
				vehicle2.subType = Vehicle.EVehicleSubType.Normal;
				vehicle2.SetRoute(country3, country4);
				if (seaDiseases != null)
				{
					foreach (Disease seaDisease in seaDiseases)
					{
						vehicle2.AddInfected(seaDisease, ModelUtils.IntRand(1, 10));
					}
				}
				World.instance.AddVehicle(vehicle2);
			}
		}
		// currentPopulation and isDestroyed use totalInfected and totalZombie as they were before
		// the recount below.
		currentPopulation = totalInfected + totalZombie + totalHealthy;
		// Destruction only goes one way: once dead plus zombie fractions reach 1, the flag stays
		// set here.
		if (!isDestroyed && deadPercent + zombiePercent >= 1f)
		{
			isDestroyed = true;
		}
		// totalInfected sums controlled counts only, so a person infected by both diseases is
		// counted once, under the disease that holds them.
		long sum = 0L;
		for (int n = 0; n < localDiseases.Count; n++)
		{
			sum += localDiseases[n].controlledInfected;
		}
		totalInfected = sum;
		sum = 0L;
		for (int index = 0; index < localDiseases.Count; index++)
		{
			sum += localDiseases[index].zombie;
		}
		totalZombie = sum;
		// Uninfected figures are kept from the local player's point of view, set against the other
		// of the first two diseases.
		Disease disease = CNetworkManager.network.LocalPlayerInfo.disease;
		Disease disease2 = (World.instance.diseases[0] == disease) ? World.instance.diseases[1] : World.instance.diseases[0];
		LocalDisease localDisease3 = GetLocalDisease(disease);
		LocalDisease localDisease4 = GetLocalDisease(disease2);
		myUninfected = localDisease3.uninfectedPopulation;
		myUninfectedPercentage = (float)((double)localDisease3.uninfectedPopulation / (double)originalPopulation);
		theirUninfected = localDisease4.uninfectedPopulation;
		theirUninfectedPercentage = (float)((double)localDisease4.uninfectedPopulation / (double)originalPopulation);
	}

	/// <summary>
	/// Handles an arriving vehicle. A cure plane landing anywhere except its disease's super-cure
	/// country sends a new cure plane on there, and a cure icon spawns in either case. Other
	/// vehicles carry one infected count per index into World.instance.diseases, and each count is
	/// passed to TransferInfected.
	/// </summary>
	public override void VehicleArrived(Vehicle vehicle, int presetInt = -1)
	{
		if (vehicle.subType == Vehicle.EVehicleSubType.Cure)
		{
			if (vehicle.actingDisease.superCureCountry != this)
			{
				Vehicle vehicle2 = Vehicle.Create();
				vehicle2.type = Vehicle.EVehicleType.Airplane;
				vehicle2.subType = Vehicle.EVehicleSubType.Cure;
				vehicle2.actingDisease = vehicle.actingDisease;
				vehicle2.SetRoute(this, vehicle2.actingDisease.superCureCountry);
				World.instance.AddVehicle(vehicle2);
			}
			SpawnCureIcon(vehicle.actingDisease);
			return;
		}
		if (vehicle.infected != null)
		{
			CoopLocalDisease coopLocalDisease = (CoopLocalDisease)GetLocalDisease(vehicle.actingDisease);
			for (int i = 0; i < vehicle.infected.Length; i++)
			{
				if (vehicle.infected[i] <= 0)
				{
					continue;
				}
				Disease disease = World.instance.diseases[i];
				int arrivals = vehicle.infected[i];
				// An active unscheduled flight adds the counter times 10, at least 1, for the
				// acting disease; a counter of 3 adds 30.
				if (vehicle.actingDisease == disease && coopLocalDisease != null && coopLocalDisease.unscheduledFlightCounter > 0)
				{
					arrivals += Mathf.Max(1, (int)((float)coopLocalDisease.unscheduledFlightCounter * 10f));
				}
				if (vehicle.subType == Vehicle.EVehicleSubType.Unscheduled)
				{
					Debug.Log(World.instance.diseases[i].name + " Unscheduled Infected: " + arrivals);
				}
				TransferInfected(arrivals, disease);
			}
			// UnscheduledFlight runs after all arrivals have been transferred.
			if (vehicle.subType == Vehicle.EVehicleSubType.Unscheduled)
			{
				coopLocalDisease.UnscheduledFlight();
			}
		}
	}

	/// <summary>
	/// Drones are not part of co-op, so this logs and returns -1.
	/// </summary>
	public override float DroneAttack(Disease d, bool colonyDestroyed, float presetFloat = -1f)
	{
		Debug.LogError("Drones not supported in MP");
		return -1f;
	}

	/// <summary>
	/// Opens a co-op lab owned by d. The world is told, public order rises by 0.2, d's cure
	/// allocation here rises by 0.5, and both lab counters go up. RemoveCoopLab reverses these.
	/// </summary>
	public void SpawnCoopLab(CoopDisease d)
	{
		Debug.Log("CoopCountry[" + name + "].SpawnCoopLab - d:" + d.name);
		coopLabStatus = ECoopLabState.COOP_LAB_ACTIVE;
		coopLabDiseaseId = d.id;
		World.instance.UpdateCoopLab(this);
		publicOrder += 0.2f;
		CoopLocalDisease coopLocalDisease = GetLocalDisease(d) as CoopLocalDisease;
		coopLocalDisease.cureResearchAllocation += 0.5f;
		coopLocalDisease.coopLabLocalCounter++;
		d.coopLabCounter++;
	}

	/// <summary>
	/// Closes or destroys the lab. The owning disease is found from coopLabDiseaseId, so that id
	/// must still hold the disease set by SpawnCoopLab. The local lab counter is set to zero rather
	/// than decremented.
	/// </summary>
	public void RemoveCoopLab(bool destroy = false)
	{
		coopLabStatus = (destroy ? ECoopLabState.COOP_LAB_DESTROYED : ECoopLabState.COOP_LAB_INACTIVE);
		World.instance.UpdateCoopLab(this);
		CoopDisease labDisease = World.instance.GetDisease(coopLabDiseaseId) as CoopDisease;
		CoopLocalDisease coopLocalDisease = labDisease.GetLocalDisease(this) as CoopLocalDisease;
		labDisease.coopLabCounter--;
		if (destroy)
		{
			labDisease.coopLabsDestroyed++;
		}
		coopLocalDisease.cureResearchAllocation -= 0.5f;
		coopLocalDisease.coopLabLocalCounter = 0;
	}

	/// <summary>
	/// Kills everyone here in four passes: the sender's infected, the shared pool, the other
	/// disease's infected with all kills credited to the sender through attribution 1.0, and then
	/// the healthy. Each pass asks for totalInfected as last stored, since transfers do not update
	/// it. The transfers clamp to what each pool holds.
	/// </summary>
	public void NukeStrike(Disease sender)
	{
		TransferPopulation(totalInfected, EPopulationType.INFECTED, sender, EPopulationType.DEAD);
		TransferPopulation(totalInfected, EPopulationType.INFECTED_SHARED, sender, EPopulationType.DEAD);
		TransferPopulation(totalInfected, EPopulationType.INFECTED, World.instance.diseases.Find((Disease a) => a != sender), EPopulationType.DEAD, 1.0);
		TransferPopulation(healthyPopulation, EPopulationType.HEALTHY, sender, EPopulationType.DEAD);
		// Records the name of the sender's nuclear country as the one that nuked this country.
		nukedBy = sender.nuclearCountry.name;
		nuked = true;
	}

	/// <summary>
	/// Self-check for the external data routines. Two records get the same starting values, and the
	/// second is given by hand the changes CountryTest is expected to make. CountryTest then runs
	/// on the first, and each pair of fields is compared with a success or warning log.
	/// </summary>
	public static void TestLibrary()
	{
		CoopCountryData mData = new CoopCountryData();
		CoopCountryData mData2 = new CoopCountryData();
		mData2.id = (mData.id = "wibble");
		mData2.totalZombie = (mData.totalZombie = 9912318237L);
		mData2.battleVictoryCount = (mData.battleVictoryCount = 0.5);
		mData2.urban = (mData.urban = true);
		mData2.publicOrder = (mData.publicOrder = 0.699999988079071);
		mData2.airport = (mData.airport = false);
		mData2.apeColonyStatus = (mData.apeColonyStatus = EApeColonyState.APE_COLONY_ACTIVE);
		mData2.labDailyResearch = (mData.labDailyResearch = 124.0);
		mData2.localDanger = (mData.localDanger = 20.0);
		mData2.totalZombie /= 10L;
		mData2.battleVictoryCount += 0.10000000149011612;
		mData2.urban = false;
		mData2.publicOrder -= 0.069990001618862152;
		mData2.airport = true;
		mData2.apeColonyStatus = EApeColonyState.APE_COLONY_DESTROYED;
		mData2.labDailyResearch += 19.0;
		mData2.localDanger -= 2.0;
		CoopCountryExternal.CountryTest(mData);
		if (mData2.totalZombie != mData.totalZombie)
		{
			Debug.LogWarning("COUNTRY TEST 1 FAIL: " + mData2.totalZombie + " != " + mData.totalZombie);
		}
		else
		{
			Debug.Log("COUNTRY TEST 1 SUCCESS");
		}
		if (mData2.battleVictoryCount != mData.battleVictoryCount)
		{
			Debug.LogWarning("COUNTRY TEST 2 FAIL");
		}
		else
		{
			Debug.Log("COUNTRY TEST 2 SUCCESS");
		}
		if (mData.urban != mData2.urban)
		{
			Debug.LogWarning("COUNTRY TEST 3 FAIL");
		}
		else
		{
			Debug.Log("COUNTRY TEST 3 SUCCESS");
		}
		if (mData.publicOrder != mData2.publicOrder)
		{
			Debug.LogWarning("COUNTRY TEST 4 FAIL");
		}
		else
		{
			Debug.Log("COUNTRY TEST 4 SUCCESS");
		}
		if (mData.airport != mData2.airport)
		{
			Debug.LogWarning("COUNTRY TEST 5 FAIL");
		}
		else
		{
			Debug.Log("COUNTRY TEST 5 SUCCESS");
		}
		if (mData.labDailyResearch != mData2.labDailyResearch)
		{
			Debug.LogWarning("COUNTRY TEST 6 FAIL");
		}
		else
		{
			Debug.Log("COUNTRY TEST 6 SUCCESS");
		}
		if (mData.apeColonyStatus != mData2.apeColonyStatus)
		{
			Debug.LogWarning("COUNTRY TEST 7 FAIL");
		}
		else
		{
			Debug.Log("COUNTRY TEST 7 SUCCESS");
		}
		if (mData.localDanger != mData2.localDanger)
		{
			Debug.LogWarning("COUNTRY TEST 8 FAIL");
		}
		else
		{
			Debug.Log("COUNTRY TEST 8 SUCCESS");
		}
	}
}
