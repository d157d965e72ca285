/*
 * Shows the title of a chosen scenario on a report sub-screen through SetInformation.
 */
using UnityEngine;

public class CScenarioReportSubScreen : CMainSubScreen
{
    public UIButton ReportButton;

    public UIInput ReasonField;

    public UILabel scenarioName;

    string ReportedScenario;

    string ReportedText;

    void Initalise()
    {

    }

    public void SetInformation(ScenarioInformation selectedScenario)
    {
        scenarioName.text = selectedScenario.scenTitle;
    }
}
