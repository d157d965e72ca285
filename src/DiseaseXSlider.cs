using UnityEngine;
public class DiseaseXSlider : MonoBehaviour
{
    int simulatorIndex = -1;

    public UISlider slider;
    public UILabel text;
    public UILabel description;

    public TooltipObject tooltip;

    public void SetValue()
    {
        float value = (float)slider.value;
        // clamp it incase people use mousewheel to go out of range.
        value = Mathf.Clamp(value, 0.0f, 1.0f);
        slider.value = value;
        float percentageval = value * 100f; // percentage.
        var simval = CGameManager.game.diseaseSimulator.GetSimulatorValueFromPercentage(simulatorIndex, percentageval);

        float[] dataarray = CGameManager.game.diseaseSimulator.StatValues[simulatorIndex];
        float val = dataarray[0];
        // Label shows the simulator value for this percentage.
        text.text = simval.ToString("N0");
        CGameManager.game.diseaseSimulator.SetSimulatorValuePercentage(simulatorIndex, percentageval);
    }
    public void SetupSlider(string desc, string tooltipDesc, float[] values, int simIndex)
    {
        description.text = CLocalisationManager.GetText(desc, CLocalisationManager.ETextType.EAllText);
        tooltip.LocalisationTag = tooltipDesc;
        tooltip.gameObject.SetActive(true);
        // Must be set before SetValue runs below, since -1 would index StatValues out of range.
        simulatorIndex = simIndex;
        EventDelegate.Set(slider.onChange, SetValue);
        // Position of the default within the range, values[0] to values[2]; 2, 5, 8 gives 0.5.
        float scalefactor = values[1] - values[0]; // get the mid value
        scalefactor *= 100.0f; // percentage
        scalefactor = scalefactor / (values[2] - values[0]); // to get a decimal between 0 and 1. 
        scalefactor /= 100.0f; // percentage
        // at this point, have to round it up due to floating stuff not being accurate.
        scalefactor = (Mathf.Round(scalefactor * 100.0f) / 100.0f);
        slider.value = scalefactor;
        // Pushes the starting value to the label and simulator.
        SetValue();
    }
}
