/*
 * Extends the world screen with a second tab for ape populations beside the human one. Setup hides
 * the ape parts and selects tab 0. SetActive builds one ape status row per country the first time
 * it runs while a World exists. Refresh shows the ape tab switch only once the local disease's
 * apeEscapeFlag is positive, then splits ape totals and countries into healthy, infected and dead.
 * ToggleTab swaps which chart, stats, icons and country container are shown, and currentTab is the
 * state that the hotkey, the toggles and SetActive all read or write.
 */
using UnityEngine;
using System.Collections.Generic;

public class CWorldScreenApe : CWorldScreen
{
    public PieChart humanPieChart;
    public GameObject humanCountryContainer;
    public PieChart apePieChart;
    /// <summary>
    /// One toggle per tab; the index of each toggle is the tab id that ToggleTab receives, so slot
    /// 0 must be the human tab and slot 1 the ape tab.
    /// </summary>
    public UIToggle[] humanAndApeToggle;
    
    /// <summary>
    /// Index of the shown tab; 0 is human and 1 is ape, and it also indexes humanAndApeToggle.
    /// </summary>
    public int currentTab;
    
    public UILabel apeChartTotal;
    public GameObject apeCountryContainer;
    public GameObject apeStatusContents;
    public UIScrollBar apeStatusScroll;
    public UIGrid apeStatusGrid;
    public UILabel apeStatsDeadValue;
    public UILabel apeStatsInfectedValue;
    public UILabel apeStatsHealthyValue;
    public GameObject apeToggleParent;

    /// <summary>
    /// Two-element pairs indexed as 0 for human and 1 for ape; ToggleTab turns exactly one of each
    /// pair on.
    /// </summary>
    public GameObject[] humanAndApeStats;
    public GameObject[] humanAndApeCountryStateIcons;

    /// <summary>
    /// Row labels for the ape country list, created once in SetActive and reused by every
    /// SetWorldApeStatus call.
    /// </summary>
    List<StatusLabel> apeStatusBuffer;
    /// <summary>
    /// Last visibility applied by SetApeUIVisible, so repeated Refresh calls with the same flag do
    /// nothing.
    /// </summary>
    bool apeUIVisible;

	public override void Initialise()
    {
        base.Initialise();

        for(int i = 0; i < humanAndApeToggle.Length; i++)
        {
            // Copies the loop index so each delegate keeps its own tab id; a C# for loop shares
            // one variable, so capturing i directly would hand every toggle the final value.
            int toggleID = i;
            EventDelegate.Set(humanAndApeToggle[i].onChange, delegate { ToggleTab(toggleID); });
        }

        // The hotkey goes through SetHumanApeToggle, which cycles tabs only when apes have
        // escaped.
        CActionManager.instance.AddListener("INPUT_APE_TOGGLE", SetHumanApeToggle, this.gameObject);
    }

    public override void Setup()
    {
    	base.Setup();
    	
        // Forced because apeUIVisible already starts false, so an unforced call would skip the
        // work and leave the ape chart and container in their scene state.
        SetApeUIVisible(false, true);

        ToggleTab(0);
    }
    
    public override void SetActive(bool b)
    {
        if(World.instance != null)
        {
            // Scrolls the ape list back to the top whenever the screen is toggled.
            apeStatusScroll.value = 0f;
            
            // Built once: one row per country is enough because Refresh puts each country in
            // exactly one of the three columns, so no column can need more rows than there are
            // countries.
            if(apeStatusBuffer == null)
            {
                apeStatusBuffer = new List<StatusLabel>();
                Transform apeStatusTransform = apeStatusGrid.transform;

                StatusLabel newStatusLabel;

                int countries = World.instance.countries.Count;
                
                UIPanel apeStatusPanel = StatusContents.GetComponent<UIPanel>();

                for(int i = 0; i < countries; i++)
                {
                    newStatusLabel = Instantiate(statusTemplate);
                    newStatusLabel.transform.parent = apeStatusTransform;
                    newStatusLabel.transform.localScale = Vector3.one;
                    newStatusLabel.transform.localPosition = Vector3.zero;
                    
                    for(int j = 0; j < newStatusLabel.cursorAnchors.Length; j++)
                    {
                        // Points each row's cursor anchors at the panel taken from StatusContents.
                        newStatusLabel.cursorAnchors[j].panel = apeStatusPanel;
                    }
                    
                    apeStatusBuffer.Add(newStatusLabel);
                }
            }
        }
        
        base.SetActive(b);
        
        // On showing, re-selects the toggle of the stored tab so the screen opens on the tab that
        // was last chosen.
        if(b) humanAndApeToggle[currentTab].value = true;
    }
    
    void SetHumanApeToggle(CActionManager.ActionType type)
    {
        if(type == CActionManager.ActionType.ePRESSED)
        {
            Disease playerDisease = CNetworkManager.network.LocalPlayerInfo.disease;

            // The tab only cycles after apes have escaped; before that, the hotkey does nothing.
            if(playerDisease.apeEscapeFlag > 0)
            {
                currentTab++;

                // Wraps to the first tab; with two toggles the sequence is 0, 1, 0, 1.
                if(currentTab >= humanAndApeToggle.Length)
                {
                    currentTab = 0;
                }

                humanAndApeToggle[currentTab].value = true;
            }
        }
    }

    public void ToggleTab(int id)
    {
        // While NGUI runs a toggle's onChange it sets UIToggle.current; the toggle being switched
        // off also fires, and this return ignores it so only the newly selected toggle changes the
        // tab. Direct calls such as the one in Setup pass through when no toggle event is running.
        if(UIToggle.current != null && !UIToggle.current.value)
        {
            return;
        }

        currentTab = id;

        switch(currentTab)
        {
            case 0:
            {
                // Chart is the base class's active chart; switching it makes base drawing code
                // target the human pie.
                Chart = humanPieChart;

                apePieChart.gameObject.SetActive(false);
                humanPieChart.gameObject.SetActive(true);
                ChartTotal.gameObject.SetActive(true);
                apeChartTotal.gameObject.SetActive(false);

                humanCountryContainer.gameObject.SetActive(true);
                apeCountryContainer.gameObject.SetActive(false);

                humanAndApeStats[0].SetActive(true);
                humanAndApeStats[1].SetActive(false);

                humanAndApeCountryStateIcons[0].SetActive(true);
                humanAndApeCountryStateIcons[1].SetActive(false);

                // Forces the human scroll and grid to lay out again after their container becomes
                // visible.
                StatusScroll.ForceUpdate();
                StatusGrid.Reposition();
                break;
            }
            case 1:
            {
                // From here the base class's Chart refers to the ape pie.
                Chart = apePieChart;

                apePieChart.gameObject.SetActive(true);
                humanPieChart.gameObject.SetActive(false);
                ChartTotal.gameObject.SetActive(false);
                apeChartTotal.gameObject.SetActive(true);

                humanCountryContainer.gameObject.SetActive(false);
                apeCountryContainer.gameObject.SetActive(true);

                humanAndApeStats[0].SetActive(false);
                humanAndApeStats[1].SetActive(true);

                humanAndApeCountryStateIcons[0].SetActive(false);
                humanAndApeCountryStateIcons[1].SetActive(true);

                apeStatusScroll.ForceUpdate();
                apeStatusGrid.Reposition();
                break;
            }
        }

        // Minimap filters are only refreshed while the screen object is active; ids other than 0
        // and 1 change currentTab but no visibility.
        if(this.gameObject.activeSelf) MiniMapController.instance.RefreshFilters();
    }

    public void SetApeUIVisible(bool b, bool force = false)
    {
        // Acts only on a real change, unless forced; Refresh calls this every time with the
        // current flag.
        if(b != apeUIVisible || force)
        {
            apeUIVisible = b;

            // Hiding restores the human chart, total and container, but it leaves currentTab and
            // the toggle states unchanged.
            if(!b)
            {
                apePieChart.gameObject.SetActive(false);
                apeChartTotal.gameObject.SetActive(false);

                humanPieChart.gameObject.SetActive(true);
                ChartTotal.gameObject.SetActive(true);

                NGUITools.SetActive(humanCountryContainer, true);
                NGUITools.SetActive(apeCountryContainer, false);
            }

            // Showing only reveals the tab switch; the ape chart stays hidden until tab 1 is
            // picked.
            NGUITools.SetActive(apeToggleParent, b);
        }
    }

    public override void Refresh()
    {
        base.Refresh();

        Disease localDisease = CNetworkManager.network.LocalPlayerInfo.disease;
        
        SetApeUIVisible(localDisease.apeEscapeFlag > 0);

        // Healthy apes are whatever is left of the world ape total: with 1000 apes, 300 infected
        // and 100 dead, 600 are shown as healthy.
        long wildUnknownGlobal = World.instance.apeTotalPopulation;

        //Ape infection
        long intelligentInfectedGlobal = localDisease.GetCurrentTotalInfectedApes();
        

        //Ape deaths
        long deadApeGlobal = localDisease.GetCurrentTotalDeadApes();

        wildUnknownGlobal -= intelligentInfectedGlobal;
        wildUnknownGlobal -= deadApeGlobal;

        SetApeStats(wildUnknownGlobal, intelligentInfectedGlobal, deadApeGlobal);

        List<Country> wildApeCountries = new List<Country>();
        List<Country> intelligentApeCountries = new List<Country>();
        List<Country> deadApeCountries = new List<Country>();

        List<Country> countryList = World.instance.countries;
        int countryCount = countryList.Count;

        LocalDisease ld;
        for(int i = 0; i < countryCount; i++)
        {
            ld = countryList[i].GetLocalDisease(localDisease);

            // Countries go to infected first, then healthy, else dead, so each lands in exactly
            // one list. ld is checked for null in both branches.
            if(ld != null && ld.apeInfectedPopulation > 0)
            {
                intelligentApeCountries.Add(countryList[i]);
            }
            else if(ld != null && ld.apeHealthyPopulation > 0)
            {
                wildApeCountries.Add(countryList[i]);
            }
            else
            {
                deadApeCountries.Add(countryList[i]);
            }
        }

        // Passes the healthy list first, matching the parameter order of SetWorldApeStatus.
        SetWorldApeStatus(wildApeCountries, intelligentApeCountries, deadApeCountries);
    }

    public override void GraphExpandClick()
	{
		CUIManager.instance.OpenGraphScreen("Population");
	}
	
	public override void SetChart(Disease disease)
    {
    	base.SetChart(disease);
    	
        // Slice order is healthy, infected, dead.
        float[] factors = new float[3];
        factors[0] = disease.apeTotalHealthy;
        factors[1] = disease.apeTotalInfected;
        factors[2] = disease.apeTotalDead;
        
        apePieChart.SetFactors(factors);
        // The total label shows the world ape population, not the sum of the three factors.
        apeChartTotal.text = World.instance.apeTotalPopulation.ToString();
    }

    public void SetApeStats(long wildApeGlobal, long intelligentApeGlobal, long deadApeGlobal)
    {
        apeStatsHealthyValue.text = wildApeGlobal.ToString();
        apeStatsInfectedValue.text = intelligentApeGlobal.ToString();
        apeStatsDeadValue.text = deadApeGlobal.ToString();
    }

	public void SetWorldApeStatus(List<Country> healthyCountries, List<Country> infectedCountries, List<Country> deadCountries)
	{
        // The row count is the largest of the three column counts: with 5 healthy, 12 infected and
        // 3 dead countries, 12 rows show. Row 7 then gets infected[7] and leaves the other two
        // cells null.
        int rowCount = healthyCountries.Count > infectedCountries.Count ? healthyCountries.Count : infectedCountries.Count;

        if(deadCountries.Count > rowCount)
        {
            rowCount = deadCountries.Count;
        }

        int statusCount = apeStatusBuffer.Count;

        StatusLabel st;
        Country hc, ic, dc;

        Vector3 statusPos = Vector3.zero;

        for(int i = 0; i < statusCount; i++)
        {
            st = apeStatusBuffer[i];

            if(i >= rowCount)
            {
                // Surplus buffered rows are hidden rather than destroyed, so later refreshes can
                // reuse them.
                st.gameObject.SetActive(false);
            }
            else
            {
                st.gameObject.SetActive(true);

                if(i < healthyCountries.Count)
                {
                    hc = healthyCountries[i];
                }
                else
                {
                    hc = null;
                }

                if(i < infectedCountries.Count)
                {
                    ic = infectedCountries[i];
                }
                else
                {
                    ic = null;
                }

                if(i < deadCountries.Count)
                {
                    dc = deadCountries[i];
                }
                else
                {
                    dc = null;
                }

                // The fourth argument alternates per row (true on even rows).
                st.SetCountries(hc, ic, dc, (i % 2 == 0), true);

                // Rows stack downward 34 units apart, so row 3 sits at y = -102.
                statusPos.y = i * -34;
                st.transform.localPosition = statusPos;
            }
        }

        // Refreshes scroll bounds and grid layout after rows were shown, hidden or moved.
        apeStatusScroll.ForceUpdate();
        apeStatusGrid.Reposition();
	}
}
