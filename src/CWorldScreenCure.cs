/*
 * Fills the world screen for a game mode built around vaccine progress and authority. Refresh
 * drives everything: it counts closed and open borders, airports and ports, refreshes minimap
 * filters, then calls the chart, cure status, researcher, priority, stats, country list and
 * authority setters in turn, all from the local player's disease. Initialise wires five map
 * toggles to FilterAdditional and pairs each with a minimap trait in mFilterMap. SetCureStatus
 * picks status texts by vaccine stage, with separate wording when the disease is a nanovirus, and
 * shows a days and date estimate from development onward.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CWorldScreenCure : CWorldScreen
{
	//Authority
	public UILabel authorityHeader;
	public UILabelAutotranslate authorityReason;
	public UILabel[] reasonText;
	/// <summary>
	/// Shows authority as a whole-number percentage, written by SetAuthorityLoss.
	/// </summary>
	public UILabel authorityTotal;
	/// <summary>
	/// Heading over reasonText, hidden when there are no authority-loss reasons.
	/// </summary>
	public GameObject reasonTitle;
	
	/// <summary>
	/// Authority is drawn twice, as a sprite fill and a slider, and both get the same 0..1 value.
	/// </summary>
	public UISprite authorityFill;
	public UISlider authorityBar;

    //Buttons
    [Header("Map")]
	public UIToggle mapAuthority;
	public UIToggle mapCompliance;
	public UIToggle mapDeaths;
	public UIToggle mapInfected;
	public UIToggle mapResearch;
	
	public override void Initialise()
    {
        base.Initialise();

        // Starting text and blank reason lines hold until the first SetAuthorityLoss call replaces
        // them.
        authorityReason.SetInitialText("No new disease discovered", true);
        
        for(int i = 0; i < reasonText.Length; i++)
        {
            reasonText[i].SetText("");
        }
        
        // The fill starts full, so authority reads as complete before the first refresh.
        authorityFill.fillAmount = 1f;
        
        // Every map toggle calls the same handler; mFilterMap below tells it which minimap trait
        // each toggle controls.
        EventDelegate.Add(mapAuthority.onChange, FilterAdditional);
        EventDelegate.Add(mapCompliance.onChange, FilterAdditional);
        EventDelegate.Add(mapDeaths.onChange, FilterAdditional);
        EventDelegate.Add(mapInfected.onChange, FilterAdditional);
        EventDelegate.Add(mapResearch.onChange, FilterAdditional);
        
        // Pairs each toggle with its trait; the order here differs from the listener order above,
        // and only the toggle-to-trait pairing matters.
        mFilterMap.Add(mapAuthority, MiniMapController.Trait.LostAuthority);
        mFilterMap.Add(mapCompliance, MiniMapController.Trait.NonCompliance);
		mFilterMap.Add(mapInfected, MiniMapController.Trait.InfectedPop);
		mFilterMap.Add(mapDeaths, MiniMapController.Trait.DeadPop);
		mFilterMap.Add(mapResearch, MiniMapController.Trait.VaccineDev);
    }
    
    public override void Refresh()
    {
        RefreshSubScreens();
        
        Disease disease = CNetworkManager.network.LocalPlayerInfo.disease;
        
        //Refresh border, airport and port when entering the screen				
        List<Country> countryList = World.instance.countries;
        int countryCount = countryList.Count;
        
        Country c;
        int borderClosed = 0;
        int airportClosed = 0;
        int portClosed = 0;
		
		int borderOpened = 0;
		int airportOpened = 0;
		int portOpened = 0;
        
        for(int i = 0; i < countryCount; i++)
        {
			c = countryList[i];

			// Only countries whose local disease has intel report their real status; airports and
			// ports are counted only where the country has them.
			if(c.GetLocalDisease( disease ).hasIntel)
            {
				if(c.borderStatus)
                {
					borderClosed++;
				}
				else
                {
					borderOpened++;
				}
				
				if(c.hasAirport)
                {
					if(c.airportStatus)
                    {
						airportClosed++;
					}
					else
                    {
						airportOpened++;
					}
				}
				
				if(c.hasPorts)
                {
					if(c.portStatus)
                    {
						portClosed++;
					}
					else
                    {
						portOpened++;
					}
				}
			}
			else
            {//do not know it yet
				// A country without intel counts as closed for border, airport and port alike,
				// even if it has no airport or ports.
				borderClosed++;
				airportClosed++;
				portClosed++;
			}
        }
        
        SetBorderStatus(borderClosed, borderOpened, airportClosed, airportOpened, portClosed, portOpened);
        
        // Filters are refreshed after the counts so the minimap reflects the current state.
        MiniMapController.instance.RefreshFilters();
        
        SetChart(disease);
        SetCureStatus(disease);
        SetKeyResearchers(disease);
        SetResearchPriority(disease);
        
        //Stats
        long totalUninfectedGlobal = World.instance.totalPopulation;
        long totalInfectedGlobal = disease.totalInfectedIntelGUI;
        long totalDeadGlobal = disease.totalDeadIntelGUI;
        long totalRecoveredImmuneGlobal = disease.totalHealthyRecoveredIntelGUI;
        
        // Uninfected is the remainder of world population: 1000 people with 200 infected, 100 dead
        // and 50 recovered leaves 650.
        totalUninfectedGlobal -= totalInfectedGlobal + totalDeadGlobal + totalRecoveredImmuneGlobal;
        
        SetWorldStats(totalUninfectedGlobal, totalInfectedGlobal, totalDeadGlobal, totalRecoveredImmuneGlobal);
        
        // The title is replaced with the world defcon text on every refresh.
        mpTitle.text = CGameManager.GetWorldDefconText();
        
        SetCountryList();

        // Authority runs last, after the country list has been set.
        SetAuthorityLoss(disease);
    }
    
	public override void SetChart(Disease disease)
    {
        // Four slices in order: unknown, infected, dead, immune.
        float[] factors = new float[4];
        
        long totalUnknownGlobal = World.instance.totalPopulation;
        long totalInfectedGlobal = disease.totalInfectedIntelGUI;
        long totalDeadGlobal = disease.totalDeadIntelGUI;
        long totalImmuneGlobal = disease.totalHealthyRecoveredIntelGUI;
        // Same remainder as in Refresh; here the leftover is labelled unknown.
        totalUnknownGlobal -= totalInfectedGlobal + totalDeadGlobal + totalImmuneGlobal;
        
        factors[0] = totalUnknownGlobal;
        factors[1] = totalInfectedGlobal;
        factors[2] = totalDeadGlobal;
        factors[3] = totalImmuneGlobal;
        
        Chart.SetFactors(factors);
       	// The total label shows the full world population.
       	ChartTotal.text = World.instance.totalPopulation.ToString();
    }

    public void SetAuthorityLoss(Disease disease)
    {
        string authCondition;

        // Bands: 0.5 or more reads High, 0.2 or less reads Low, anything between reads Medium;
        // 0.35 gives Medium.
        if(disease.authority >= 0.5)
        {
            authCondition = CLocalisationManager.GetLocalisedText("High");
        }
        else if(disease.authority <= 0.2)
        {
            authCondition = CLocalisationManager.GetLocalisedText("Low");
        }
        else
        {
            authCondition = CLocalisationManager.GetLocalisedText("Medium");
        }

        string authState;

        // A weekly fall reads Falling, zero reads Steady, and a rise passes an empty state into
        // the header.
        if(disease.authorityWeekly < 0)
        {
            authState = CLocalisationManager.GetText("IG_Cure_Authority_Falling");
        }
        else if(disease.authorityWeekly == 0)
        {
            authState = CLocalisationManager.GetText("IG_Cure_Authority_Steady");
        }
        else
        {
            authState = "";
        }
        
        authorityHeader.text = CLocalisationManager.GetLocalisedText("IG_Cure_Authority_Header", new string[]{authCondition, authState});
        
        // Scales to a rounded percentage and floors at zero: 0.734 shows 73, and -0.1 shows 0.
        authorityTotal.text = CLocalisationManager.GetText("IG_Cure_Total_Authority")+" "+Mathf.RoundToInt(Mathf.Max(0, disease.authority*100));
        
        authorityFill.fillAmount = disease.authority;
        authorityBar.value = disease.authority;
        
        authorityReason.SetInitialText(disease.GetAuthorityLossTip(), true);
        // Asks for at most four reasons.
        List<string> authorityLoss = disease.GetTopAuthorityLossReasons(4);

        reasonTitle.SetActive(authorityLoss.Count > 0);

        int i;
        
        // Fills labels in order and stops at the last label if there are more reasons than labels.
        for(i = 0; i < authorityLoss.Count; i++)
        {
	        if(i >= reasonText.Length)
	        {
	            break;
	        }
	        
            reasonText[i].SetText(authorityLoss[i]);
        }
        
        //hide the rest
        for(; i < reasonText.Length; i++)
        {
            reasonText[i].SetText("");
        }
    }

    public override void SetCureStatus(Disease disease)
    {
        // Default bar value from cure completion, clamped to 0..1; the analysis stages below
        // replace it.
        float cureBar = Mathf.Clamp01(disease.cureCompletePercent);
        
        // All four texts are cleared first, so any stage that does not set one leaves it blank.
        StatusDays.text = "";
        cureETATitle.text = "";
        CureETADate.text = "";
        StatusPercent.text = "";
        
        if(disease.isNanovirus)
        {
        	// Nanovirus games use separate status texts for the same stages, and development and
        	// manufacture share one case here.
        	switch(disease.vaccineStage)
            {
                case Disease.EVaccineProgressStage.VACCINE_NONE:
                    StatusValue.text = CLocalisationManager.GetText("No vaccine in progress");
                break;
                
                case Disease.EVaccineProgressStage.VACCINE_KNOWLEDGE:
                    cureBar = Mathf.Clamp01(disease.vaccineKnowledge);
                    
                    StatusValue.text = CLocalisationManager.GetText("Analysing");
                    StatusPercent.text = CLocalisationManager.GetText("IG_Status_Nano-Virus_Analysing");
                break;
                
                case Disease.EVaccineProgressStage.VACCINE_KNOWLEDGE_FULL:
                    cureBar = 1;
                    
                    StatusValue.text = CLocalisationManager.GetText("Analysed");
                    StatusPercent.text = CLocalisationManager.GetText("IG_Status_Nano-Virus_Analysed");
                break;
                
                case Disease.EVaccineProgressStage.VACCINE_DEVELOPMENT:
                case Disease.EVaccineProgressStage.VACCINE_MANUFACTURE:
                    StatusValue.text = CLocalisationManager.GetText("Kill-code");
                    
                    // The kill-code text switches to its finished form once completion reaches 1.
                    if(disease.cureCompletePerc >= 1f)
                        StatusPercent.text = CLocalisationManager.GetText("IG_Status_Nano-Virus_Kill-Code_Finished");
                    else StatusPercent.text = CLocalisationManager.GetText("IG_Status_Nano-Virus_Kill-Code");
                break;
                
                case Disease.EVaccineProgressStage.VACCINE_RELEASE:
                	if(disease.cureCompletePerc >= 1f)
                	{
                		StatusValue.text = CLocalisationManager.GetText("Broadcasted");
                		StatusPercent.text = CLocalisationManager.GetText("IG_Status_Nano-Virus_Broadcasted");
                	}
                	else
                    {
                        StatusValue.text = CLocalisationManager.GetText("IG_Status_Vaccine_Broadcasting");
                        StatusPercent.text = CLocalisationManager.GetText("IG_Status_Nano-Virus_Broadcasting");
                    }
                break;
            }
        }
        else
        {
        	switch(disease.vaccineStage)
            {
                case Disease.EVaccineProgressStage.VACCINE_NONE:
                    StatusValue.text = CLocalisationManager.GetText("No vaccine in progress");
                break;
                
                case Disease.EVaccineProgressStage.VACCINE_KNOWLEDGE:
                    cureBar = Mathf.Clamp01(disease.vaccineKnowledge);
                    
                    StatusValue.text = CLocalisationManager.GetText("Analysing");
                    StatusPercent.text = CLocalisationManager.GetText("IG_Status_Vaccine_Analysis_Desc");
                break;
                
                case Disease.EVaccineProgressStage.VACCINE_KNOWLEDGE_FULL:
                    cureBar = 1;
                    
                    StatusValue.text = CLocalisationManager.GetText("Analysed");
                    StatusPercent.text = CLocalisationManager.GetText("IG_Status_Vaccine_Analysis_Desc");
                break;
                
                case Disease.EVaccineProgressStage.VACCINE_DEVELOPMENT:
                    StatusValue.text = CLocalisationManager.GetText("Research");
                    StatusPercent.text = CLocalisationManager.GetText("IG_Status_Vaccine_Researching_Desc");
                break;
                
                case Disease.EVaccineProgressStage.VACCINE_MANUFACTURE:
                    // Completion up to 0.98 reads as production; above it the text changes to
                    // safety checks.
                    if(disease.cureCompletePerc <= 0.98f)
                    {
                        StatusValue.text = CLocalisationManager.GetText("Production");
                        StatusPercent.text = CLocalisationManager.GetText("IG_Status_Vaccine_Producing_Desc");
                    }
                    else
                    {
                        StatusValue.text = CLocalisationManager.GetText("Safety Checks");
                        StatusPercent.text = CLocalisationManager.GetText("IG_Status_Vaccine_Safety_Checks_Desc");
                    }
                break;

                case Disease.EVaccineProgressStage.VACCINE_RELEASE:
                	// A finished release sets only the status word, so the description stays blank
                	// from the clearing above.
                	if(disease.cureCompletePerc >= 1f)
                	{
                		StatusValue.text = CLocalisationManager.GetText("Released");
                	}
                	else
                    {
                        StatusValue.text = CLocalisationManager.GetText("IG_Status_Vaccine_Releasing");
                        StatusPercent.text = CLocalisationManager.GetText("IG_Status_Vaccine_Distributing_Desc");
                    }
                break;
            }
        }
        
        
        // Compares the enum's underlying values, so the stages that get an ETA depend on the order
        // the stages are declared in.
        if(disease.vaccineStage >= Disease.EVaccineProgressStage.VACCINE_DEVELOPMENT)
        {
            float certainityAdjustedResearchThisTurn = (disease.cureRequirements - disease.globalCureResearch) /
                                                        (disease.globalCureResearchThisTurn - (disease.globalCureResearchThisTurn * disease.researchInefficiencyMultiplier));
            certainityAdjustedResearchThisTurn = Mathf.Max(0f, certainityAdjustedResearchThisTurn);
        	
            // With zero or fewer days left, the date reads Released in the release stage and
            // Unknown in any other stage.
            if(disease.CureDaysRemaining <= 0)
            {
                StatusDays.text = "";
                
                if(disease.vaccineStage == Disease.EVaccineProgressStage.VACCINE_RELEASE)
                {
                    CureETADate.text = CLocalisationManager.GetText("Released");
                }
                else
                {
                    CureETADate.text = CLocalisationManager.GetText("Unknown");
                }
            }
            else
            {
                // Splits days into whole years and leftover days: 800 days gives 2 years and 70
                // days with the plural text, 400 gives 1 year and 35 days with the singular text,
                // and 200 uses the days-only text.
                int years = disease.CureDaysRemaining / 365;
                
                if(years > 0)
                {
                    if(years > 1)
                    {
                        StatusDays.text = CLocalisationManager.GetText("IG_Days_Until_Completion")
                                            .Replace("%days", (disease.CureDaysRemaining % 365).ToString()).Replace("%years", years.ToString());
                    }
                    else
                    {
                        // The singular text uses a %year placeholder, so it is replaced after
                        // %days.
                        StatusDays.text = CLocalisationManager.GetText("IG_Days_Until_Completion_Singular")
                                            .Replace("%days", (disease.CureDaysRemaining % 365).ToString()).Replace("%year", years.ToString());
                    }
                }
                else
                {
                    StatusDays.text = CLocalisationManager.GetText("IG_Days_Until_Completion_Days_Only")
                                        .Replace("%days", (disease.CureDaysRemaining % 365).ToString());
                }
                
                // The ETA is the current game date plus the remaining days, written as
                // day-month-year with no zero padding.
                System.DateTime date = CGameManager.currentGameDate;
                date = date.AddDays(disease.CureDaysRemaining);
                CureETADate.text = date.Day.ToString() + "-" + date.Month.ToString() + "-" + date.Year.ToString();
            }
            
            cureETATitle.text = CLocalisationManager.GetText("IG_Cure_World_Vaccine_ETA");
        }
        
        // Bar and flask share the final value chosen above.
        StatusCureBar.value = cureBar;
        StatusCureFlask.fillAmount = cureBar;
    }
}
