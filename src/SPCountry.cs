/// <summary>
/// A country in a single-player game. Every overridden property reads from and writes to the
/// matching field of mData, the record the single-player simulation works on
/// (SPDiseaseExternal.DiseaseCountryUpdate), so a value set here is exactly what the next update
/// reads, and what the update writes is what the game shows.
/// </summary>
public class SPCountry : RecordCountry<SPCountryData>
{
	public override float deadPercent
	{
		get
		{
			return mData.deadPercent;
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
			return mData.infectedPercent;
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
			return mData.zombiePercent;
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
			return mData.healthyPercent;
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
			return mData.totalSeverity;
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
			return mData.publicOrder;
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
			return mData.importance;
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
			return mData.medicalBudget;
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
			return mData.basePopulationDensity;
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
			return mData.closedBorderOpacity;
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
			return mData.govLocalInfectiousness;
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
			return mData.govLocalCorpseTransmission;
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
			return mData.govLocalLethality;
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
			return mData.govLocalSeverity;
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
			return mData.govPublicOrder;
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
			return mData.govLocalApeInfectiousness;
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
			return mData.govLocalApeLethality;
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
			return mData.localHumanCombatStrength;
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
			return mData.localHumanCombatStrengthMax;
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
			return mData.battleVictoryCount;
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
			return mData.labDayCount;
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
			return mData.labCapacity;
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
			return mData.labDailyResearch;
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
			return mData.localDanger;
		}
		set
		{
			mData.localDanger = value;
		}
	}

	/// <summary>
	/// The simulation library decides whether a plane or boat leaving here carries the disease
	/// (SPDiseaseExternal.AirTransfer / SeaTransfer).
	/// </summary>
	protected override bool TravellersInfected(Disease disease, LocalDisease localDisease, Country to, bool air)
	{
		SPLocalDisease destination = to.GetLocalDisease(disease) as SPLocalDisease;
		SPDisease spDisease = disease as SPDisease;
		SPLocalDisease source = localDisease as SPLocalDisease;
		SPCountry spTo = to as SPCountry;
		if (destination == null || spDisease == null || source == null || spTo == null)
		{
			return false;
		}
		if (air)
		{
			return SPDiseaseExternal.AirTransfer(spDisease.diseaseData, source.mData, mData, destination.mData, spTo.mData);
		}
		return SPDiseaseExternal.SeaTransfer(spDisease.diseaseData, source.mData, mData, destination.mData, spTo.mData);
	}
	/// <summary>
	/// The simulation closes airports, ports and borders by clearing their status flags; each
	/// closure is a government action the country has taken (actionsTaken), so the world's
	/// CheckGovernmentActions records it and runs its news story.
	/// </summary>
	public override void GameUpdate()
	{
		base.GameUpdate();
		MarkAction(World.CloseAirportsAction, airport && !airportStatus);
		MarkAction(World.ClosePortsAction, hasPorts && !portStatus);
		MarkAction(World.CloseBordersAction, !borderStatus);
	}

	private void MarkAction(string id, bool taken)
	{
		if (taken && !actionsTaken.Contains(id))
		{
			actionsTaken.Add(id);
		}
		else if (!taken)
		{
			actionsTaken.Remove(id);
		}
	}
}
