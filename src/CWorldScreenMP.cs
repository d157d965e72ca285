/*
 * Fills the world screen for two-player games, switching the country list between three views held
 * in stateToggleState: 1 for the local player's disease, 2 for the other player's, 3 for both
 * combined. Hotkeys and two buttons step that state left or right, wrapping over 1 to 2 in versus
 * games and 1 to 3 in co-op, and each step rebuilds the list through SetCountryList, which also
 * updates the toggle icons and the minimap view. SetChart splits the world population into six pie
 * slices from both diseases' controlled, uncontrolled and killed totals, and writes per-player
 * infected and dead labels.
 */
using UnityEngine;
using System.Collections.Generic;

public class CWorldScreenMP : CWorldScreen
{
    [Header("MP Stats")]
    public UILabel statsInfectedValueP1;
    public UILabel statsDeadValueP1;
    public UILabel statsInfectedValueP2;
    public UILabel statsDeadValueP2;

    /// <summary>
    /// Set in Awake, so it refers to the last instance to wake.
    /// </summary>
    public static CWorldScreenMP InstanceMP;
    
    [Header("Other")]
    public UIButton minimapStateToggle;
    public UIButton stateToggle;
    public GameObject stateToggleP1;
    public GameObject stateToggleP2;
    public GameObject stateToggleBoth;
    public GameObject minimapStateToggleP1;
    public GameObject minimapStateToggleP2;
    public GameObject minimapStateToggleBoth;
    
    /// <summary>
    /// Starts at -1, outside the valid 1..3 range; SetCountryList maps any out-of-range value to a
    /// valid view before using it.
    /// </summary>
    private int stateToggleState = -1;
    
    private bool isIgnoreToggling = false;
    
    [Header("Testing")]
    public bool testMode = false;
    public float debugHealthy;
    public float debugUnknown;
    public float debugD1Infected;
    public float debugD2Infected;
    public float debugSharedInfected;
    public float debugDead;
    
    protected override void Awake()
    {
        InstanceMP = this;
    }
    
    public override void Initialise()
    {
        base.Initialise();

        // The minimap switch hotkey and the right-tab hotkey both step right; only the left-tab
        // hotkey steps back.
        CActionManager.instance.AddListener("INPUT_MINIMAP_SWITCH", HotkeyToggleEnemy, this.gameObject);
        CActionManager.instance.AddListener("SC_INPUT_TAB_LEFT", ToggleCountryListLeftAction, this.gameObject);
        CActionManager.instance.AddListener("SC_INPUT_TAB_RIGHT", ToggleCountryListRightAction, this.gameObject);
        
        EventDelegate.Add(stateToggle.onClick, ToggleCountryListRight);
        EventDelegate.Add(minimapStateToggle.onClick, ToggleCountryListRight);
        
        stateToggle.gameObject.SetActive(true);
        minimapStateToggle.gameObject.SetActive(true);
    }
    
    void HotkeyToggleEnemy(CActionManager.ActionType type)
    {
        if(type == CActionManager.ActionType.ePRESSED)
        {
            ToggleCountryListRight();
        }
    }

    void ToggleCountryListRightAction(CActionManager.ActionType type)
    {
    	if(type == CActionManager.ActionType.ePRESSED)
            ToggleCountryListRight();
    }

    void ToggleCountryListLeftAction(CActionManager.ActionType type)
    {
    	if(type == CActionManager.ActionType.ePRESSED)
            ToggleCountryListLeft();
    }
    
    void ToggleCountryListRight()
    {
        stateToggleState++;
        
        // Wraps past the top to view 1: in versus, 2 steps to 3, which exceeds 2, so it becomes 1.
        // From the initial -1 the first step gives 0, which SetCountryList then normalises.
        if(stateToggleState > (CGameManager.IsCoopMPGame ? 3 : 2))
        {
            stateToggleState = 1;
        }
        
        SetCountryList();
    }

    void ToggleCountryListLeft()
    {
        stateToggleState--;

        // Wraps below 1 to the top view: 3 in co-op, 2 in versus.
        if(stateToggleState < 1)
        {
            stateToggleState = CGameManager.IsCoopMPGame ? 3 : 2;
        }

        SetCountryList();
    }
    
    public override void OnGameStarted()
    {

    	Debug.Log("CWorldScreenMP_____________________________________  OnGameStarted:");
        base.OnGameStarted();
        
        stateToggle.gameObject.SetActive(true);
        minimapStateToggle.gameObject.SetActive(true);
        
        // Co-op opens on the combined view and versus on the local player's view.
        stateToggleState = CGameManager.IsCoopMPGame ? 3 : 1;
        SetCountryList();
    }
    
    public override void SetCountryList()
	{
        Debug.Log("CWorldScreenMP_____________________________________  SetCountryList: - stateToggleState:"+stateToggleState);
        IPlayerInfo localPlayerInfo = CNetworkManager.network.LocalPlayerInfo;
        // Nothing is built until a local player exists.
        if(localPlayerInfo == null)
        {
            return;
        }
        
        Disease custCountryDisease = null;
        
        bool isCoop = CGameManager.IsCoopMPGame;
        
        // Out-of-range states are normalised to the mode's starting view; a state of 3 is kept
        // even in versus.
        if(stateToggleState <= 0 || stateToggleState > (3 ))
        {
            stateToggleState = isCoop ? 3 : 1;
        }
        
        if(stateToggleState == 1)
        {
            custCountryDisease = localPlayerInfo.disease;
            StatusInfectedSprite.spriteName = "Hex_Infected";
        }
        else if(stateToggleState == 2)
        {
            // Picks whichever of diseases[0] and diseases[1] is not the local one.
            custCountryDisease = localPlayerInfo.disease == World.instance.diseases[0] ? World.instance.diseases[1] : World.instance.diseases[0];
            StatusInfectedSprite.spriteName = "Hex_Infected_Yellow";
        }
        else if(stateToggleState == 3)
        {
            // View 3 leaves custCountryDisease null, which makes the loop below use country totals
            // instead of one disease.
            StatusInfectedSprite.spriteName = "Hex_Infected_Both";
        }
        
        stateToggleP1.SetActive(stateToggleState == 1);
        stateToggleP2.SetActive(stateToggleState == 2);
        stateToggleBoth.SetActive(stateToggleState == 3);
        minimapStateToggleP1.SetActive(stateToggleState == 1);
        minimapStateToggleP2.SetActive(stateToggleState == 2);
        minimapStateToggleBoth.SetActive(stateToggleState == 3);

        // The minimap is told the same view number as the list.
        MiniMapController.instance.SetViewState(stateToggleState);

        List<Country> healthyCountries = new List<Country>();
        List<Country> infectedCountries = new List<Country>();
        List<Country> deadCountries = new List<Country>();
        
        for(int i = 0; i < World.instance.countries.Count; i++)
        {
            Country c = World.instance.countries[i];
            
            // Views 1 and 2 classify each country by one disease; countries with no local disease
            // for it are left out of all three lists.
            if(custCountryDisease != null) //stickiness
            {
                LocalDisease ld = c.GetLocalDisease(custCountryDisease);
                
                if(ld != null)
                {
                    // In versus, when viewing the opponent, a country only the opponent has
                    // infected and whose dots the local player cannot see is listed as healthy,
                    // hiding the opponent's spread there.
                    bool enemyCountry = CGameManager.IsVersusMPGame && (custCountryDisease != localPlayerInfo.disease) && ld.infectedPopulation > 0 
                                        && c.GetLocalDisease(localPlayerInfo.disease).infectedPopulation <= 0 && 
                                        !CGameManager.game.CanSeeDots(c);
                    
                    if((ld.infectedPopulation <= 0 && ld.uninfectedPopulation > 0) || enemyCountry)
                    {
                        healthyCountries.Add(c);
                    }
                    else if(ld.infectedPopulation > 0)
                    {
                        infectedCountries.Add(c);
                    }
                    else if(ld.infectedPopulation <= 0 && ld.uninfectedPopulation <= 0)
                    {
                        deadCountries.Add(c);
                    }
                }
            }
            else
            {
                // The combined view uses country totals, so infection by either disease counts.
                if(c.totalInfected <= 0 && c.totalHealthy > 0)
                {
                    healthyCountries.Add(c);
                }
                else if(c.totalInfected > 0)
                {
                    infectedCountries.Add(c);
                }
                else if(c.totalInfected <= 0 && c.totalHealthy <= 0)
                {
                    deadCountries.Add(c);
                }
            }
        }
        
        //Sort
        if(stateToggleState == 1)
        {
            // Sorts descending, so a country at 80% uninfected is listed before one at 40%; each
            // view sorts by its own percentage field.
            infectedCountries.Sort(delegate (Country c1, Country c2)
                {
                    return c2.myUninfectedPercentage.CompareTo(c1.myUninfectedPercentage); 
                }
            );
        }
        else if(stateToggleState == 2)
        {
            infectedCountries.Sort(delegate (Country c1, Country c2)
                {
                    return c2.theirUninfectedPercentage.CompareTo(c1.theirUninfectedPercentage); 
                }
            );
        }
        else if(stateToggleState == 3)
        {
            infectedCountries.Sort(delegate (Country c1, Country c2)
            {
                return c2.healthyPercent.CompareTo(c1.healthyPercent);
            }
            );
        }
        
        SetWorldStatus(healthyCountries, infectedCountries, deadCountries, stateToggleState);
	}
    
    public override void SetChart( Disease disease )
	{
	    // The parameter is not read; the split always uses the local disease and the first other
	    // disease in the world list.
	    Disease localDisease = CGameManager.localPlayerInfo.disease;
	    
	    Disease remoteDisease = null;
	    
	    foreach(Disease d in World.instance.diseases)
	    {
	        if(localDisease != d)
	        {
	            remoteDisease = d;
	            break;
	        }
	    }
	    
	    // Six slices: healthy, a slot fixed at 0 outside test mode, remote controlled less local
	    // uncontrolled, uncontrolled from both, local controlled less remote uncontrolled, and
	    // dead from both.
	    float[] factors = new float[6];
	    factors[0] = World.instance.GetTotalHealthy();
	    factors[1] = 0;
	    factors[2] = remoteDisease.GetCurrentTotalControlledInfected() - localDisease.GetCurrentTotalUncontrolledInfected();
	    factors[3] = localDisease.GetCurrentTotalUncontrolledInfected() + remoteDisease.GetCurrentTotalUncontrolledInfected();
	    factors[4] = localDisease.GetCurrentTotalControlledInfected() - remoteDisease.GetCurrentTotalUncontrolledInfected();
	    factors[5] = localDisease.GetCurrentTotalKilled() + remoteDisease.GetCurrentTotalKilled();
	    
		// Test mode replaces all six slices with the inspector values, with the shared value
		// placed in the middle slot.
		if(testMode)
	    {
	    	factors[0] = debugHealthy;
	    	factors[1] = debugUnknown;
	    	factors[2] = debugD1Infected;
	    	factors[3] = debugSharedInfected;
	    	factors[4] = debugD2Infected;
	    	factors[5] = debugDead;
	    }
	    
	    // The multiplayer pie also gets each player's kill count separately.
	    if(Chart is PieChartMP)
	    {
		    (Chart as PieChartMP).p1Killed = localDisease.GetCurrentTotalKilled();
		    (Chart as PieChartMP).p2Killed = remoteDisease.GetCurrentTotalKilled();
		}
	    
		Chart.SetFactors(factors);
	   	ChartTotal.text = World.instance.totalPopulation.ToString();
	   
	    // Per-player labels use each disease's full infected and killed totals, not the pie's
	    // split values.
	    statsInfectedValueP1.text = FormatPopulation(localDisease.GetCurrentTotalInfected());
	    statsDeadValueP1.text = FormatPopulation(localDisease.GetCurrentTotalKilled());
	    
	    statsInfectedValueP2.text = FormatPopulation(remoteDisease.GetCurrentTotalInfected());
	    statsDeadValueP2.text = FormatPopulation(remoteDisease.GetCurrentTotalKilled());
    }
}
