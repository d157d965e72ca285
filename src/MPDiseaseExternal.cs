/*
 * Mirrors a disease's simulation state in a managed class whose fields sit in declaration order,
 * so a native library can read and write the same memory, and wraps that library's entry points.
 * MPDiseaseData holds the raw values. It exposes int-backed flags as bool properties and sends
 * evo-point and turn writes through native setters. MPDiseaseExternal pins arrays of disease,
 * country and local-disease objects with GCHandles, keeps their addresses in static arrays, and
 * passes those arrays to the native side. SetDiseases, SetCountries and SetLocalDiseases must be
 * called before the per-object calls that look up registered pointers, and Cleanup unpins
 * everything.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Sequential layout with Pack = 8 fixes each field's offset by declaration order. Inserting,
/// removing, reordering or retyping any field below changes what the native code reads at each
/// offset. Every field is a primitive or an enum, which keeps the class blittable. GCHandle.Alloc
/// with GCHandleType.Pinned throws ArgumentException for non-blittable objects, so a bool, string
/// or reference-type field would break every pin in MPDiseaseExternal. Properties take no space in
/// the layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
public class MPDiseaseData
{
    /// <summary>
    /// Reads come straight from _evoPoints, but the setter never assigns it in managed code. It
    /// records a replay log entry with the disease id and the new value, then hands the value to
    /// the native SetEvoPoints. The stored value therefore changes only through what that function
    /// writes at this object's address.
    /// </summary>
    public int evoPoints
    {
        get
        {
            return _evoPoints;
        }
        set
        {
            // The entry is tagged with World.instance's disease turn and event turn, so
            // CGameManager.game and World.instance must both exist whenever this setter runs.
            CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE,
                World.instance.DiseaseTurn, 
                World.instance.eventTurn, 
                null, 
                "----MPDisease[" + id + "].ext SET EVO:" + value);
            // SetEvoPoints falls back to a temporary pin when this disease is not registered, so
            // this setter also works before SetDiseases.
            MPDiseaseExternal.SetEvoPoints(this, value);
        }
    }

    /// <summary>
    /// Flag properties like this one store 0 or 1 in an int field rather than a bool, which keeps
    /// the class pinnable. The getter treats any nonzero value, including one written by native
    /// code, as true. The setter always writes exactly 1 for true.
    /// </summary>
    public bool closedBordersSpreadEnhance
    {
        get
        {
            return _closedBordersSpreadEnhance != 0;
        }
        set
        {
            _closedBordersSpreadEnhance = value ? 1 : 0;
        }
    }

    public bool nexusBonus
    {
        get
        {
            return _nexusBonus != 0;
        }
        set
        {
            _nexusBonus = value ? 1 : 0;
        }
    }

    /// <summary>
    /// Unlike evoPoints, this setter has no fallback for an unregistered disease. If this id has no
    /// registered pointer, GetPointer logs an error and IntPtr.Zero is passed to the native
    /// SetTurn. _turnNumber is never assigned here.
    /// </summary>
    public int turnNumber
	{
		get
		{
            return _turnNumber;
		}
		set
		{
			MPDiseaseExternal.SetTurn(this, value);
		}
	}

    public bool symptomCostIncrease
    {
        get
        {
            return _symptomCostIncrease != 0;
        }
        set
        {
            _symptomCostIncrease = value ? 1 : 0;
        }
    }

    public bool abilityCostIncrease
    {
        get
        {
            return _abilityCostIncrease != 0;
        }
        set
        {
            _abilityCostIncrease = value ? 1 : 0;
        }
    }
    
    public bool transmissionCostIncrease
    {
        get
        {
            return _transmissionCostIncrease != 0;
        }
        set
        {
            _transmissionCostIncrease = value ? 1 : 0;
        }
    }

    public bool blueBubbleBonusDNA
    {
        get
        {
            return _blueBubbleBonusDNA != 0;
        }
        set
        {
            _blueBubbleBonusDNA = value ? 1 : 0;
        }
    }

    public bool bubbleAutopress
    {
        get
        {
            return _bubbleAutopress != 0;
        }
        set
        {
            _bubbleAutopress = value ? 1 : 0;
        }
    }

    public bool dnaBubbleShowing
    {
        get
        {
            return _dnaBubbleShowing != 0;
        }
        set
        {
            _dnaBubbleShowing = value ? 1 : 0;
        }
    }

    public bool cureFlag
    {
        get
        {
            return _cureFlag != 0;
        }
        set
        {
            _cureFlag = value ? 1 : 0;
        }
    }

    public bool cureFlagOverride
    {
        get
        {
            return _cureFlagOverride != 0;
        }
        set
        {
            _cureFlagOverride = value ? 1 : 0;
        }
    }

    public bool diseaseNoticed
    {
        get
        {
            return _diseaseNoticed != 0;
        }
        set
        {
            _diseaseNoticed = value ? 1 : 0;
        }
    }

    public bool transmissionRandomMutations
    {
        get
        {
            return _transmissionRandomMutations != 0;
        }
        set
        {
            _transmissionRandomMutations = value ? 1 : 0;
        }
    }

    public bool abilityRandomMutations
    {
        get
        {
            return _abilityRandomMutations != 0;
        }
        set
        {
            _abilityRandomMutations = value ? 1 : 0;
        }
    }

    public bool mutatedThisTurn
    {
        get
        {
            return _mutatedThisTurn != 0;
        }
        set
        {
            _mutatedThisTurn = value ? 1 : 0;
        }
    }

    public bool zday
    {
        get
        {
            return _zday != 0;
        }
        set
        {
            _zday = value ? 1 : 0;
        }
    }

    public bool zdayDone
    {
        get
        {
            return _zdayDone != 0;
        }
        set
        {
            _zdayDone = value ? 1 : 0;
        }
    }

    public bool firstFortSelected
    {
        get
        {
            return _firstFortSelected != 0;
        }
        set
        {
            _firstFortSelected = value ? 1 : 0;
        }
    }

    public bool hotDecayFlag
    {
        get
        {
            return _hotDecayFlag != 0;
        }
        set
        {
            _hotDecayFlag = value ? 1 : 0;
        }
    }

    public bool zombieWin
    {
        get
        {
            return _zombieWin != 0;
        }
        set
        {
            _zombieWin = value ? 1 : 0;
        }
    }

    public bool zombieLoss
    {
        get
        {
            return _zombieLoss != 0;
        }
        set
        {
            _zombieLoss = value ? 1 : 0;
        }
    }

    public bool isSpeedRun
    {
        get
        {
            return _isSpeedRun != 0;
        }
        set
        {
            _isSpeedRun = value ? 1 : 0;
        }
    }

    public bool showExtraPopups
    {
        get
        {
            return _showExtraPopups != 0;
        }
        set
        {
            _showExtraPopups = value ? 1 : 0;
        }
    }

    /// <summary>
    /// Derived only, with no backing field, so it adds nothing to the native layout; true while
    /// zday is set or once zdayDone is set.
    /// </summary>
    public bool zdayOrDone
    {
        get
        {
            return zday || zdayDone;
        }
    }

    public bool isScenario
    {
        get
        {
            return _isScenario != 0;
        }
        set
        {
            _isScenario = value ? 1 : 0;
        }
    }

    /// <summary>
    /// GetPointer uses this as the index into diseasePointers. It must equal this object's position
    /// in the array last passed to SetDiseases, or native calls made through GetPointer act on
    /// another disease's memory.
    /// </summary>
    public int id;

    /// <summary>
    /// Assigning _evoPoints or _turnNumber directly skips the native setter their properties call,
    /// and for _evoPoints it also skips the replay log entry.
    /// </summary>
    public int _evoPoints;
    public int _closedBordersSpreadEnhance;
    public int _nexusBonus;
    public double globalInfectiousness;
    public double globalInfectiousnessMax;
    public double globalSeverity;
    public double globalSeverityMax;
    public double globalLethality;
    public double globalLethalityMax;
    public double cureRequirements;
    public double cureRequirementBase;
    public double cureBaseMultiplier;
    public double researchInefficiencyMultiplier;
    public double researchInefficiency;
    public double globalCureResearch;
    public double globalCureResearchThisTurn;
    public double cureCompletePercent;
    public double globalAirRate;
    public double globalSeaRate;
    public double globalLandRate;
    public double globalInfectedPercent;
    public double globalZombiePercent;
    public double infectedPointsPotAll;
    public double infectedPointsPot;
    public int dnaPointsGained;
    public double globalSeverityPlusLethality;
    public int natCatCounter;
    public int _turnNumber;
    public double uncontrolledAttackBias;
    public int evoPointsSpent;
    public int evoPointsPrevTurn;
    public int numTurnsWithoutEvoChange;
    public int evoBoost;
    public int symptomExtraCost;
    public int abilityExtraCost;
    public int transmissionExtraCost;
    public int _symptomCostIncrease;
    public int _abilityCostIncrease;
    public int _transmissionCostIncrease;
    public double geneticDrift;
    public double geneticDriftMax;
    public int numDNABubbles;
    public int numDNABubblesWithoutTouch;
    public int numCureBubblesWithoutTouch;
    public int numInfectBubblesWithoutTouch;
    public int orangeBubbleMult;
    public int redBubbleMult;
    public int _blueBubbleBonusDNA;
    public int _bubbleAutopress;
    public int _dnaBubbleShowing;
    public int symptomDevolveCost;
    public int symptomDevolveCostIncrease;
    public int transmissionDevolveCost;
    public int transmissionDevolveCostIncrease;
    public int abilityDevolveCost;
    public int abilityDevolveCostIncrease;
    public int _cureFlag;
    public int _cureFlagOverride;
    public int _diseaseNoticed;
    public double wealthy;
    public double poverty;
    public double urban;
    public double rural;
    public double hot;
    public double cold;
    public double humid;
    public double arid;
    public double landTransmission;
    public double seaTransmission;
    public double airTransmission;
    public double corpseTransmission;
    public double mutation;
    public double mutationCounter;
    public double mutationTrigger;
    public int _transmissionRandomMutations;
    public int _abilityRandomMutations;
    public int _mutatedThisTurn;
    public double nexusMinInfect;
    public double nexusBonusGene;
    public double globalInfectiousnessTopMultipler;
    public double globalInfectiousnessBottomValue;
    public double globalSeverityTopMultipler;
    public double globalSeverityBottomValue;
    public double globalLethalityTopMultipler;
    public double globalLethalityBottomValue;
    public double cureRequirementBaseMultipler;
    public double infectedPointsPotChange;
    public int difficulty;
    public double difficultyVariable;
    public int _zday;
    public int _zdayDone;
    public int _firstFortSelected;
    public int zdayCounter;
    public int zombieDecreaseTurnCount;
    public int zdayLength;
    public int daysUntilMinifortPlaneSpawn;
    public int fortSelectionDay;
    public int numAliveForts;
    public double zdayDead;
    public double zdayInfected;
    public double zombieConversionMod;
    public double zombieCombatStrength;
    public double humanCombatStrength;
    public double zombieDecay;
    public double zombieInfect;
    public double zombieDecayTechMultiplier;
    public double globalZombieDecayMultiplier;
    public double hiZombifiedPopulation;
    public double fortDifficultyModifier;
    public double globalDecayChance;
    public double globalBattleVictoryCount;
    public int _hotDecayFlag;
    public int _ep2;
    public double hordeSpeed;
    public double hordeSize;
    public double reanimateSize;
    public double hordeWaterSpeed;
    public double reanimateZombieCombatStrengthMod;
    public double wimpFlag;
    public int aaCostModifier;
    public int _zombieWin;
    public int _zombieLoss;
    public int _isSpeedRun;
    public int _showExtraPopups;
    public double wormPlaneChance;
    public int wormBubbleLastDay;
    public int numWormBubblesWithoutTouch;
    public int daysToGameWin;
    public int wormBubbleHiddenStatus;
    /// <summary>
    /// These totals are 64-bit, matching the long populations passed to DiseaseUpdate and
    /// DiseasePostLocalUpdate. With Pack = 8 an int just before a long can leave padding, and the
    /// native struct must match it.
    /// </summary>
    public long totalInfected;
    public long totalControlledInfected;
    public long totalDead;
    public long totalKilled;
    public long totalZombie;
    public long totalHealthy;
    public long totalUninfected;
    public long infectedThisTurn;
    public long deadThisTurn;
    public long zombiesThisTurn;
    public long infectedApesThisTurn;
    public double averageInfected;
    public double averageDead;
    public double globalPriority;
    public double globalAwareness;
    public double cureResearchAllocationAverage;
    public double publicOrderAverage;
    public double bonusPriority;
    public int priorityCounter;
    public int recentEventCounter;
    public double globalDeadPercent;
    public double globalHealthyPercent;
    public double globalUninfectedPercent;
    public double globalKilledPercent;
    public int infectedCountryCount;
    public int uninfectedCountryCount;
    public int lethalityDelayTurns;
    public int turnsUntilGameEnd;
    public int totalFlaskBroken;
    public int totalFlaskResearched;
    public int totalFlaskEmpty;
    /// <summary>
    /// An enum field is stored as its underlying integer type, so changing that underlying type
    /// changes the layout of every field after it.
    /// </summary>
    public Disease.EDiseaseType diseaseType;
    public double zombieTechMummy;
    public int _t2;
    public int _isScenario;
    public int numCheats;
    public int cheatFlags;
    public int countryOrigin;
    public double populationImmunity;
    public double apeTotalHealthy;
    public double apeTotalInfected;
    public double apeTotalDead;
    public double apeTotalAliveGlobal;
    public double apeTotalHealthyPercent;
    public double apeTotalInfectedPercent;
    public double apeTotalDeadPercent;
    public double apeXSpeciesInfectiousness;
    public double apeInfectiousness;
    public double apeRescueAbility;
    public double apeStrength;
    public double apeLethality;
    public double apeIntelligence;
    public double apeSurvival;
    public double apeSpeed;
    public double changeToHumanImmunity;
    public long apeHordeStash;
    public double apeHordeSpeed;
    public int daysSinceGlobalDrone;
    public double apePriorityLevelGlobal;
    public double migrationCountryDistanceMax;
    public double migrationDistanceWaterMod;
    public double migrationDistanceLandMod;
    public int apeNoticed;
    public int intelligentApeNoticed;
    public int apeTotalLabs;
    public int apeMaxLabs;
    public int apeTotalColonies;
    public int apeMaxColonies;
    public int apeDaysSinceLastColonyBubble;
    public int apeColonyChance;
    public int apeNumCreateColonyAAUsed;
    public double labBaseResearch;
    public int labCounter;
    public int labSpawnThreshold;
    public double apeBonusPriorityGlobal;
    public int labDayCounter;
    public int apeTotalDestroyedLabs;
    public int apeEscapeFlag;
    public int genSysWorking;
    public int simianNarrativePath;
    public double colonyDNABoost;
    public double colonyInfectionBoost;
    public int droneAttackFlag;
    public int apeHumanResponse;
    public int apeColonyBonusPoints;
    public int apeSlowDeathFlag;
    public int apeInfectiousnessBonusFlag;
    public int labDestroyDnaFlag;
    public int reducedLabResearchFlag;
    public int droneThreshold;
    public long apeTotalPopulation;
    public int noIdeaFlag;
    public double sporeCounter;
    public double decayPercentReduction;
    public double geneCompressionCounter;
    public double nucleicAcidFlag;
    public double replicationOverloadFlag;
    public double interceptorOverloadFlag;
    public double apeIntelligenceFlag;
    public double recomputePathsFlag;
    public int transcendenceFlag;
    /// <summary>
    /// Both start at -1 through the constructor's field initialisers, while every other field
    /// defaults to zero. -1 cannot be used as an index into countryPointers.
    /// </summary>
    public int nexusCountryNumber = -1;
    public int superCureCountryNumber = -1;
    public int trojanInfectiousness;
    public int trojanLethality;
    public int trojanPublicOrder;
    public int trojanDna;
    public int trojanInfected;
    public int migrationCounter;
    public double incomeRemainder;
    public double infectedIncome;
    public double infectedIncomeTurnDNA;
    public double corpseIncome;
    public double corpseIncomeTurnDNA;
    public double corpseIncomeMultiplier;
    public double globalDeadPriority;
    public double researchFocusPriority;
    public double researchFocusMod;
}

/// <summary>
/// Static state shared by every caller. Each handle array keeps its objects pinned so the matching
/// pointer array stays valid, and the pointer arrays are what the native library receives. The
/// three registries are separate, except that local-disease lookups use countryPointers.Length as a
/// stride.
/// </summary>
public class MPDiseaseExternal
{
    public static GCHandle[] diseaseHandles;
    public static IntPtr[] diseasePointers;
    public static GCHandle[] countryHandles;
    public static IntPtr[] countryPointers;
    public static GCHandle[] localDiseaseHandles;
    public static IntPtr[] localDiseasePointers;

    /// <summary>
    /// Raw entry points that take addresses of pinned objects. The managed overloads below with the
    /// same names choose which address to pass.
    /// </summary>
    [DllImport("PlagueExternalMP")]
    public static extern void DiseaseTest(IntPtr d);
    [DllImport("PlagueExternalMP")]
    public static extern void SetDiseases(IntPtr[] d, int num);
    [DllImport("PlagueExternalMP")]
    public static extern void SetCountries(IntPtr[] c, int num);
    [DllImport("PlagueExternalMP")]
    public static extern void SetLocalDiseases(IntPtr[] c, int num);
    [DllImport("PlagueExternalMP")]
    public static extern void DiseaseUpdate(IntPtr d, long totalPop);
    [DllImport("PlagueExternalMP")]
    public static extern void DiseasePostLocalUpdate(IntPtr d, long totalPop, long infectedPop);
    [DllImport("PlagueExternalMP")]
    public static extern void DiseaseInitialise(IntPtr d);
    [DllImport("PlagueExternalMP")]
    public static extern int GetGeneticDriftCost(IntPtr d, int cost);
    [DllImport("PlagueExternalMP")]
    public static extern int CheckEvo(IntPtr d);
    [DllImport("PlagueExternalMP")]
    public static extern void SetEvoPoints(IntPtr d, int points);
    [DllImport("PlagueExternalMP")]
    public static extern int CheckTurn(IntPtr d);
    [DllImport("PlagueExternalMP")]
    public static extern void SetTurn(IntPtr d, int turn);

    /// <summary>
    /// Pins only for the length of the call and frees the handle right after. The address given to
    /// native code is valid only inside this call, because the GC may move the object once it is
    /// unpinned.
    /// </summary>
    public static void DiseaseTest(MPDiseaseData d)
	{
        GCHandle h = GCHandle.Alloc(d, GCHandleType.Pinned);
        IntPtr p = h.AddrOfPinnedObject();
        DiseaseTest(p);
        h.Free();
	}

    /// <summary>
    /// Looks up the pointer that SetDiseases stored at index d.id. It returns IntPtr.Zero when d is
    /// null, nothing is registered, or the id is past the end, and logs an error unless ignoreError
    /// is true. For example, with three diseases registered, id 2 returns the third pointer and id
    /// 3 returns IntPtr.Zero. A null d is logged as id -1.
    /// </summary>
    public static IntPtr GetPointer(MPDiseaseData d, bool ignoreError = false)
    {
        if (d != null && diseasePointers != null && d.id < diseasePointers.Length)
        {
            return diseasePointers[d.id];
        }
        if (!ignoreError)
        {
            Debug.LogError("Unable to get pointer for: " + (d == null ? -1 : d.id));
        }
        return IntPtr.Zero;
    }

    /// <summary>
    /// Local-disease pointers form a flat, disease-major grid with one entry per country: index =
    /// diseaseID × country count + countryNumber. With 4 countries registered, diseaseID 1 and
    /// countryNumber 2 give index 6. There are no null or range checks, so an unset array throws
    /// NullReferenceException and an out-of-range index throws IndexOutOfRangeException.
    /// </summary>
    public static IntPtr GetPointer(MPLocalDiseaseData ld)
    {
        return localDiseasePointers[(ld.diseaseID * countryPointers.Length) + ld.countryNumber];
    }

    /// <summary>
    /// Indexes by countryNumber with no checks, so countries must be registered in countryNumber
    /// order starting at zero.
    /// </summary>
    public static IntPtr GetPointer(MPCountryData c)
    {
        return countryPointers[c.countryNumber];
    }

    /// <summary>
    /// Replaces the whole registration. Old handles are freed first, so pointers from an earlier
    /// call can stop being valid once the GC moves those objects. Each element is then pinned and
    /// its handle kept in diseaseHandles, so it stays pinned until the next SetDiseases or Cleanup.
    /// Its address goes in diseasePointers at the same index, which GetPointer reads by id.
    /// </summary>
    public static void SetDiseases(MPDiseaseData[] d)
	{
        if (diseaseHandles != null)
		{
            foreach (GCHandle h in diseaseHandles)
            {
                // The IsAllocated check matters because GCHandle.Free throws
                // InvalidOperationException on a handle that was never allocated or was already
                // freed.
                if (h.IsAllocated)
				{
                    h.Free();
				}
			}
		}

        diseaseHandles = new GCHandle[d.Length];
        diseasePointers = new IntPtr[d.Length];

        for (int i = 0; i < d.Length; i++)
		{
            GCHandle h = GCHandle.Alloc(d[i], GCHandleType.Pinned);
            diseaseHandles[i] = h;
            diseasePointers[i] = h.AddrOfPinnedObject();
		}

        // The native library receives the pointer array and count only after every element has
        // been pinned.
        SetDiseases(diseasePointers, d.Length);
    }

    /// <summary>
    /// Same pattern as SetDiseases, for country data. The length of countryPointers set here is
    /// also the stride for local-disease lookups, so registering a different number of countries
    /// changes where existing local-disease indexes land.
    /// </summary>
    public static void SetCountries(MPCountryData[] c)
    {
        if (countryHandles != null)
        {
            foreach (GCHandle h in countryHandles)
            {
                if (h.IsAllocated)
                {
                    h.Free();
                }
            }
        }

        countryHandles = new GCHandle[c.Length];
        countryPointers = new IntPtr[c.Length];

        for (int i = 0; i < c.Length; i++)
        {
            GCHandle h = GCHandle.Alloc(c[i], GCHandleType.Pinned);
            countryHandles[i] = h;
            countryPointers[i] = h.AddrOfPinnedObject();
        }

        SetCountries(countryPointers, c.Length);
    }

    /// <summary>
    /// Same pattern again. The array must be ordered disease-major, with one entry per registered
    /// country, for the index arithmetic in GetPointer(MPLocalDiseaseData) to reach the right
    /// element.
    /// </summary>
    public static void SetLocalDiseases(MPLocalDiseaseData[] ld)
    {
        if (localDiseaseHandles != null)
        {
            foreach (GCHandle h in localDiseaseHandles)
            {
                if (h.IsAllocated)
                {
                    h.Free();
                }
            }
        }

        localDiseaseHandles = new GCHandle[ld.Length];
        localDiseasePointers = new IntPtr[ld.Length];

        for (int i = 0; i < ld.Length; i++)
        {
            GCHandle h = GCHandle.Alloc(ld[i], GCHandleType.Pinned);
            localDiseaseHandles[i] = h;
            localDiseasePointers[i] = h.AddrOfPinnedObject();
        }

        SetLocalDiseases(localDiseasePointers, ld.Length);
    }

    /// <summary>
    /// Uses the registered pointer, so SetDiseases must have included d. Otherwise an error is
    /// logged and IntPtr.Zero is passed through to native code.
    /// </summary>
    public static void DiseaseUpdate(MPDiseaseData d, long totalPop)
	{
        DiseaseUpdate(GetPointer(d), totalPop);
    }

    public static void DiseasePostLocalUpdate(MPDiseaseData dat, long totalPop, long infectedPop)
    {
        DiseasePostLocalUpdate(GetPointer(dat), totalPop, infectedPop);
    }

    /// <summary>
    /// Pins temporarily, like DiseaseTest, instead of using the registry, so it can run on a
    /// disease that SetDiseases has not registered yet.
    /// </summary>
    public static void DiseaseInitialise(MPDiseaseData d)
	{
        GCHandle h = GCHandle.Alloc(d, GCHandleType.Pinned);
        DiseaseInitialise(h.AddrOfPinnedObject());
        h.Free();
	}

    /// <summary>
    /// If no pointer is registered, it logs an error and returns the input cost unchanged without
    /// calling native code. For example, an unregistered disease asked about cost 10 gets 10 back.
    /// </summary>
    public static int GetGeneticDriftCost(MPDiseaseData d, int cost)
    {
        IntPtr p = GetPointer(d);
        
        if (p == IntPtr.Zero)
        {
            Debug.LogError("NULL ERROR IN GENETIC DRIFT - NO POINTER FOR " + d + " (ID: " + (d == null ? -1 : d.id));
            return cost;
        }

        return GetGeneticDriftCost(p, cost);
	}

    /// <summary>
    /// The native result counts as true only when it is positive; zero and negative values both
    /// give false. An unregistered disease logs an error and passes IntPtr.Zero.
    /// </summary>
    public static bool CheckEvo(MPDiseaseData d)
    {
        return CheckEvo(GetPointer(d)) > 0;
    }

    /// <summary>
    /// Passes ignoreError so an unregistered disease is not logged as an error. Such a disease is
    /// instead pinned just for the call, as in DiseaseInitialise. This is the path the evoPoints
    /// setter takes.
    /// </summary>
    public static void SetEvoPoints(MPDiseaseData d, int points)
	{
        IntPtr p = GetPointer(d, true);
        if (p == IntPtr.Zero)
		{
            GCHandle h = GCHandle.Alloc(d, GCHandleType.Pinned);
            SetEvoPoints(h.AddrOfPinnedObject(), points);
            h.Free();
        }
        else
		{
            SetEvoPoints(p, points);
        }
    }

    /// <summary>
    /// Same positive-means-true rule as CheckEvo, applied to the native turn check.
    /// </summary>
    public static bool CheckTurn(MPDiseaseData d)
    {
        return CheckTurn(GetPointer(d)) > 0;
    }

    /// <summary>
    /// There is no temporary-pin fallback here, so an unregistered disease logs an error and
    /// IntPtr.Zero reaches the native SetTurn.
    /// </summary>
    public static void SetTurn(MPDiseaseData d, int turn)
    {
        SetTurn(GetPointer(d), turn);
    }

    /// <summary>
    /// Frees every pinned handle in all three registries and sets both arrays of each to null.
    /// After this, GetPointer(MPDiseaseData) returns IntPtr.Zero, while the country and
    /// local-disease overloads throw on the null arrays. Only managed state changes here; no native
    /// function is called.
    /// </summary>
    public static void Cleanup()
    {
        if (diseaseHandles != null)
        {
            foreach (GCHandle h in diseaseHandles)
            {
                if (h.IsAllocated)
                {
                    h.Free();
                }
            }
        }

        diseaseHandles = null;
        diseasePointers = null;
        

        if (countryHandles != null)
        {
            foreach (GCHandle h in countryHandles)
            {
                if (h.IsAllocated)
                {
                    h.Free();
                }
            }
        }

        countryHandles = null;
        countryPointers = null;


        if (localDiseaseHandles != null)
        {
            foreach (GCHandle h in localDiseaseHandles)
            {
                if (h.IsAllocated)
                {
                    h.Free();
                }
            }
        }

        localDiseaseHandles = null;
        localDiseasePointers = null;
    }

}
