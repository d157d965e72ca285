using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A country in a versus game. Every overridden property reads from and writes to the matching
/// field of mData, the record the native versus plugin works on, so a value set here is exactly
/// what the next update reads. Two diseases share the people here: an infected person is
/// controlled by one disease and may be an uncontrolled (shared) infection of the other.
/// </summary>
public class MPCountry : RecordCountry<MPCountryData>
{
	/// <summary>
	/// Gem effects placed on this country; MPLocalDisease.GameUpdate turns them into local bonuses.
	/// </summary>
	public List<GemEffect> activeGemEffects = new List<GemEffect>();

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

	public override float totalSeverity
	{
		get
		{
			return (float)mData.totalSeverity;
		}
		set
		{
			mData.totalSeverity = value;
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

	/// <summary>
	/// Resets the running state for a new game (see Country.Initialise); the local diseases are
	/// made again for the new game.
	/// </summary>
	public override void Initialise()
	{
		base.Initialise();
		localDiseases.Clear();
		activeGemEffects.Clear();
	}

	/// <summary>
	/// Infects number healthy-or-uninfected people with the acting disease (fractions wait in the
	/// pipe). The new infections split by the share of the disease's uninfected pool that is still
	/// healthy: that part becomes controlled, the rest are people the other disease already
	/// controls, who become uncontrolled infections of this one (never more than the other disease
	/// controls). Returns the part that found nobody to infect.
	/// </summary>
	public double TransferInfected(double number, Disease acting)
	{
		LocalDisease localDisease = GetLocalDisease(acting);
		if (localDisease == null)
		{
			return number;
		}
		PopulationPipe pipe = GetPipe(acting, EPopulationType.HEALTHY, EPopulationType.INFECTED);
		pipe.Add(number);
		long num = (long)pipe.val;
		if (num <= 0L)
		{
			return 0.0;
		}
		pipe.Add(-num);
		long missing = 0L;
		if (num > localDisease.uninfectedPopulation)
		{
			missing = num - localDisease.uninfectedPopulation;
			num = localDisease.uninfectedPopulation;
		}
		double healthyShare = 0.0;
		if (localDisease.uninfectedPopulation > 0L)
		{
			healthyShare = Mathf.Clamp01((float)((double)healthyPopulation / (double)localDisease.uninfectedPopulation));
		}
		long controlled = System.Math.Min(num, ModelUtils.RoundToLong(healthyShare * num));
		controlled = System.Math.Min(controlled, healthyPopulation);
		long uncontrolled = num - controlled;
		LocalDisease other = GetOtherLocalDisease(acting);
		if (other != null)
		{
			uncontrolled = System.Math.Max(0L, System.Math.Min(uncontrolled, other.controlledInfected - localDisease.uncontrolledInfected));
		}
		else
		{
			uncontrolled = 0L;
		}
		healthyPopulation -= controlled;
		totalInfected += controlled;
		localDisease.controlledInfected += controlled;
		localDisease.uncontrolledInfected += uncontrolled;
		return missing;
	}

	/// <summary>
	/// As Country.TransferPopulation; people taken from the acting disease's shared infections are
	/// the other disease's own (it controls them), so they leave its count too.
	/// </summary>
	public override double TransferPopulation(double number, EPopulationType PT_from, Disease acting, EPopulationType PT_to, double defenderKillAttribution = 0.0)
	{
		LocalDisease localDisease = (acting != null) ? GetLocalDisease(acting) : null;
		if (PT_from != EPopulationType.INFECTED_SHARED || number <= 0.0 || localDisease == null)
		{
			return base.TransferPopulation(number, PT_from, acting, PT_to, defenderKillAttribution);
		}
		long before = localDisease.uncontrolledInfected;
		double missing = base.TransferPopulation(number, PT_from, acting, PT_to, defenderKillAttribution);
		LocalDisease other = GetOtherLocalDisease(acting);
		if (other != null)
		{
			long moved = before - localDisease.uncontrolledInfected;
			other.controlledInfected -= moved;
			totalInfected -= moved;
		}
		return missing;
	}

	/// <summary>
	/// The acting disease's lethal attack: of the killed asked for, only the share of all infected
	/// that are shared infections dies (those the acting disease does not control).
	/// </summary>
	public void CountryLethalAttack(double killed, Disease acting)
	{
		LocalDisease localDisease = GetLocalDisease(acting);
		LocalDisease other = GetOtherLocalDisease(acting);
		if (localDisease == null || totalInfected <= 0L)
		{
			return;
		}
		long shared = localDisease.uncontrolledInfected + ((other != null) ? other.uncontrolledInfected : 0L);
		long kills = (long)(killed * ((double)shared / (double)totalInfected));
		if (kills > 0L)
		{
			TransferPopulation(kills, EPopulationType.INFECTED_SHARED, acting, EPopulationType.DEAD);
		}
	}

	/// <summary>
	/// Immune shock kills shared infections: 10 × counter³ × 0.25, at least once more for a
	/// lethality cap above 1 (squared), with ±10% noise. A counter of 2 gives about 20.
	/// </summary>
	public void CountryImmuneShock(Disease acting)
	{
		MPLocalDisease localDisease = GetLocalDisease(acting) as MPLocalDisease;
		if (localDisease == null)
		{
			return;
		}
		float kills = 10f * Mathf.Pow(localDisease.immuneShockCounter, 3f) * 0.25f * Mathf.Max(1f, Mathf.Pow(acting.globalLethalityMax, 2f)) * ModelUtils.FloatRand(0.9f, 1.1f);
		if (kills > 0f)
		{
			TransferPopulation(kills, EPopulationType.INFECTED_SHARED, acting, EPopulationType.DEAD);
		}
	}

	/// <summary>
	/// While the acting disease mimics a benign disease its local cure research here is held at 0.
	/// Otherwise, while the other disease mimics and the country is not all dead, research against
	/// the acting disease grows with the other disease's lead in infections.
	/// </summary>
	public void CountryBenignMimic(Disease acting)
	{
		MPLocalDisease localDisease = GetLocalDisease(acting) as MPLocalDisease;
		if (localDisease == null)
		{
			return;
		}
		if (localDisease.benignMimicCounter > 0)
		{
			localDisease.localCureResearch = 0f;
			return;
		}
		if (!(deadPercent < 1f) || originalPopulation <= 0L)
		{
			return;
		}
		for (int i = 0; i < localDiseases.Count; i++)
		{
			MPLocalDisease other = localDiseases[i] as MPLocalDisease;
			if (other != null && other != localDisease && other.benignMimicCounter > 0)
			{
				float lead = (float)(other.controlledInfected - localDisease.uncontrolledInfected) / (float)originalPopulation;
				localDisease.localCureResearch += medicalBudget * ModelUtils.FloatRand(4.5f, 6f) * Mathf.Max(lead, 0.1f) * Mathf.Max(govPublicOrder, 0.2f);
				return;
			}
		}
	}

	/// <summary>
	/// Every disease here gets extra cure allocation and every other disease +1 non-control infect
	/// attack. BenignMimicEnd takes the attack back, not the allocation.
	/// </summary>
	public void BenignMimic(MPLocalDisease actingLD)
	{
		for (int i = 0; i < localDiseases.Count; i++)
		{
			localDiseases[i].cureResearchAllocation += 0.1f;
			MPLocalDisease other = localDiseases[i] as MPLocalDisease;
			if (other != null && other != actingLD)
			{
				other.LocalNonControlInfectAttack += 1f;
			}
		}
	}

	public void BenignMimicEnd(MPLocalDisease actingLD)
	{
		for (int i = 0; i < localDiseases.Count; i++)
		{
			MPLocalDisease other = localDiseases[i] as MPLocalDisease;
			if (other != null && other != actingLD)
			{
				other.LocalNonControlInfectAttack -= 1f;
			}
		}
	}

	/// <summary>
	/// One turn (see Country.GameUpdate), then public order from the diseases' effects through the
	/// plugin, the double-infection bonus and the uninfected figures of the local player and the
	/// opponent.
	/// </summary>
	public override void GameUpdate()
	{
		base.GameUpdate();
		if (!doubleInfected && localDiseases.Count == 2 && deadPercent < 1f)
		{
			int full = 0;
			for (int i = 0; i < localDiseases.Count; i++)
			{
				if (localDiseases[i].infectedPercent >= 1f - deadPercent)
				{
					full++;
				}
			}
			// Granted once, when both diseases have infected everyone still alive.
			if (full == 2)
			{
				doubleInfected = true;
				for (int i = 0; i < localDiseases.Count; i++)
				{
					World.instance.AddBonusIcon(new BonusIcon(localDiseases[i].disease, this, BonusIcon.EBonusIconType.DOUBLE_INFECTED_DNA));
				}
			}
		}
		double publicOrderEffect = 0.0;
		for (int i = 0; i < localDiseases.Count; i++)
		{
			publicOrderEffect += ModelUtils.Max(0.0, localDiseases[i].GetPublicOrderEffect());
		}
		if (World.instance.diseases.Count > 0)
		{
			MPCountryExternal.UpdatePublicOrder(mData, publicOrderEffect, World.instance.diseases[0].difficultyVariable);
		}
		if (CGameManager.game == null || originalPopulation <= 0L)
		{
			return;
		}
		LocalDisease mine = GetLocalDisease(CGameManager.game.GetMyDisease());
		LocalDisease theirs = GetLocalDisease(CGameManager.game.GetTheirDisease());
		if (mine != null)
		{
			myUninfected = mine.uninfectedPopulation;
			myUninfectedPercentage = (float)((double)mine.uninfectedPopulation / (double)originalPopulation);
		}
		if (theirs != null)
		{
			theirUninfected = theirs.uninfectedPopulation;
			theirUninfectedPercentage = (float)((double)theirs.uninfectedPopulation / (double)originalPopulation);
		}
	}

	/// <summary>
	/// A cure plane is handled as in Country.VehicleArrived. Infected passengers infect through
	/// TransferInfected; while the acting disease's unscheduled-flight counter runs, its arrivals
	/// grow by ten per counter point (at least one), and an unscheduled flight restarts the counter.
	/// A non-negative presetInt replaces the number of infected of the acting disease.
	/// </summary>
	public override void VehicleArrived(Vehicle vehicle, int presetInt = -1)
	{
		if (vehicle.subType == Vehicle.EVehicleSubType.Cure || vehicle.infected == null)
		{
			base.VehicleArrived(vehicle, presetInt);
			return;
		}
		MPLocalDisease actingLocal = (vehicle.actingDisease != null) ? GetLocalDisease(vehicle.actingDisease) as MPLocalDisease : null;
		for (int i = 0; i < vehicle.infected.Length && i < World.instance.diseases.Count; i++)
		{
			Disease disease = World.instance.diseases[i];
			int count = vehicle.infected[i];
			if (disease == vehicle.actingDisease)
			{
				if (presetInt >= 0)
				{
					count = presetInt;
				}
				if (count > 0 && actingLocal != null && actingLocal.unscheduledFlightCounter > 0)
				{
					count += Mathf.Max(1, actingLocal.unscheduledFlightCounter * 10);
				}
			}
			if (count > 0)
			{
				TransferInfected(count, disease);
			}
		}
		if (vehicle.subType == Vehicle.EVehicleSubType.Unscheduled && actingLocal != null)
		{
			actingLocal.UnscheduledFlight();
		}
	}

	private LocalDisease GetOtherLocalDisease(Disease acting)
	{
		for (int i = 0; i < localDiseases.Count; i++)
		{
			if (localDiseases[i].disease != acting)
			{
				return localDiseases[i];
			}
		}
		return null;
	}
}
