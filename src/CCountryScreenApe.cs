/*
 * Runs the ape view of the country panel on top of the base country screen. It switches between
 * the human chart and the ape pie chart, their population labels and their stats groups. Refresh
 * shows the ape controls only once the local disease's apeEscapeFlag is above zero. Tab changes
 * come from toggle callbacks, the INPUT_APE_TOGGLE action or the previous/next methods. Each of
 * these routes ends in the currentTab index, which ToggleTab turns into visible objects.
 */
using UnityEngine;

// apes view in the country panel tabs.
public class CCountryScreenApe : CCountryScreen
{
	public PieChart apePieChart;
    public UILabel apeChartPopulation;
    public UILabel apeStatsDeadValue;
    public UILabel apeStatsInfectedValue;
    public UILabel apeStatsHealthyValue;
    public UIToggle[] humanAndApeToggle;
    /// <summary>
    /// Index into humanAndApeToggle: 0 is the human view and 1 is the ape view; it is kept while
    /// the screen is hidden, so SetActive(true) reopens the last tab.
    /// </summary>
    private int currentTab;
    public GameObject apeStatsParent;
    /// <summary>
    /// Remembers the state last applied, so SetApeUIVisible only touches objects when that state
    /// changes.
    /// </summary>
    protected bool apeUIVisible;
    public GameObject[] humanAndApeStats;
    public GameObject apeToggleParent;

    public override void Initialise()
    {
        base.Initialise();

        // pressing this sets us into a human / ape state that flips between views on graphs.
        foreach (var toggle in humanAndApeToggle)
        {
            EventDelegate.Set(toggle.onChange, ToggleTab);
        }

        CActionManager.instance.AddListener("INPUT_APE_TOGGLE", SetHumanApeToggle, this.gameObject, 0);
    }

    // ape specific element activation.
    public override void Setup()
    {
        base.Setup();

        // force is needed because apeUIVisible already starts false, and an unforced call with
        // false would skip hiding the ape objects.
        SetApeUIVisible(false, true);
    }

    public override void SetActive(bool b)
    {
        base.SetActive(b);

        if (b == true)
        {
            humanAndApeToggle[currentTab].value = true;

            // Called directly, so UIToggle.current is usually null here and the stored currentTab
            // decides which view is shown.
            ToggleTab();
        }
    }

    public void SetApeUIVisible(bool b, bool force = false)
    {
        if ((b != apeUIVisible) || force)
        {
            apeUIVisible = b;

            // Only hiding resets the view to the human chart; when showing, the choice of chart is
            // left to ToggleTab.
            if (b == false)
            {
                apePieChart.gameObject.SetActive(b);
                apeChartPopulation.gameObject.SetActive(false);
                chartPopulation.gameObject.SetActive(true);
                Chart.gameObject.SetActive(true);

            }

            if (apeToggleParent != null)
            {
                NGUITools.SetActive(apeToggleParent, b);
            }

            apeStatsParent.gameObject.SetActive(b);
        }
    }

    public override void Refresh()
    {
        // check UI state.
        SetApeUIVisible(mpLocalDisease.disease.apeEscapeFlag > 0);

        base.Refresh();
    }

    public override void SetStats()
    {
        base.SetStats();

        // update the ape figures.
        apeStatsHealthyValue.text = FormatPopulation(mpLocalDisease.apeHealthyPopulation);
        apeStatsInfectedValue.text = FormatPopulation(mpLocalDisease.apeInfectedPopulation);
        apeStatsDeadValue.text = FormatPopulation(mpLocalDisease.apeDeadPopulation);
    }

    public override void SetChart()
    {
        base.SetChart();

        // applying the apes pie chart.
        float[] f = new float[4];
        f[0] = mpLocalDisease.apeHealthyPopulation;
        f[1] = mpLocalDisease.apeInfectedPopulation;
        f[2] = mpLocalDisease.apeDeadPopulation;

        apePieChart.SetFactors(f);

        // update the ape population total.
        float total = mpLocalDisease.apeHealthyPopulation + mpLocalDisease.apeInfectedPopulation + mpLocalDisease.apeDeadPopulation;
        apeChartPopulation.text = total.ToString();
    }

    public void HumanTab()
    {
        humanAndApeToggle[0].value = true;
    }

    public void ApeTab()
    {
        humanAndApeToggle[1].value = true;
    }

    private void SetHumanApeToggle(CActionManager.ActionType type)
    {
        Disease CurrentDisease = CNetworkManager.network.LocalPlayerInfo.disease;

        // Ignores non-PRESS input, and does nothing until apes have escaped; the view flips by
        // reading the ape toggle's current value.
        if ((type == CActionManager.ActionType.PRESS) && (CurrentDisease.apeEscapeFlag > 0))
        {
            if (humanAndApeToggle[1].value) { HumanTab(); }
            else ApeTab();
        }
    }

    public void PreviousTab(CActionManager.ActionType actionType)
    {
        if (actionType == CActionManager.ActionType.PRESS)
        {
            currentTab--;

            // Wraps backwards: with two toggles, tab 0 goes to -1 and becomes 1.
            if (currentTab < 0) { currentTab = humanAndApeToggle.Length-1; }

            humanAndApeToggle[currentTab].value = true;
        }
    }

    public void NextTab(CActionManager.ActionType actionType)
    {
        if (actionType == CActionManager.ActionType.PRESS)
        {
            currentTab++;

            // Wraps forwards: with two toggles, tab 1 goes to 2 and becomes 0.
            if (currentTab >= humanAndApeToggle.Length) { currentTab = 0; }

            humanAndApeToggle[currentTab].value = true;
        }
    }

    public void ToggleTab()
    {
        // NGUI sets UIToggle.current only while a toggle's onChange runs; otherwise the stored
        // currentTab is used unchanged.
        if (UIToggle.current != null)
        {
            switch (UIToggle.current.name)
            {
                case "Button_Graph_Toggle_Infected":
                    currentTab = 0;
                    break;
                case "Button_Graph_Toggle_Apes":
                    currentTab = 1;
                    break;
                // Any toggle with another name falls back to the human view.
                default:
                    currentTab = 0;
                    break;
            }
        }

        // A currentTab outside 0 and 1 matches neither case, so nothing is changed.
        switch (currentTab)
        {
            case 0:
                apePieChart.gameObject.SetActive(false);
                Chart.gameObject.SetActive(true);
                chartPopulation.gameObject.SetActive(true);
                apeChartPopulation.gameObject.SetActive(false);

                humanAndApeStats[0].SetActive(true);
                humanAndApeStats[1].SetActive(false);
                break;

            case 1:
                apePieChart.gameObject.SetActive(true);
                Chart.gameObject.SetActive(false);
                chartPopulation.gameObject.SetActive(false);
                apeChartPopulation.gameObject.SetActive(true);

                humanAndApeStats[0].SetActive(false);
                humanAndApeStats[1].SetActive(true);
                break;
        }
    }
}
