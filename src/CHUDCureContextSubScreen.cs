/*
 * Fills a Cure-mode HUD context panel with infected, dead, non-compliance and mortality figures
 * and weekly change rates, either for one selected country or for the whole world. Setup must run
 * first: it caches the Cure text object and the bar, and both refresh paths stop with an error
 * while that cache is null. Each refresh path formats raw disease numbers through
 * CUtils.FormatValueToDisplay, puts "???" where intel is lacking, and passes the results to
 * SetHudContextValues, which writes the labels and tints the change rates. DisplayCountryImages
 * switches between the country render texture and a no-intel blocker to match the same intel
 * checks.
 */
using UnityEngine;

public class CHUDCureContextSubScreen : CHUDContextSubScreen {

  [Header("Cure specific references")]
  public GameObject TransportStatus;

  /// <summary>
  /// SetHudContextValues picks one of these tints from the sign of the rounded weekly change:
  /// positive, negative, or neutral when it rounds to zero.
  /// </summary>
  public Color changeRatePositiveColor;
  public Color changeRateNegativeColor;
  public Color changeRateNeutralColor;

  //Cure Only
  [SerializeField]
  private UITexture countryRenderTexture;

  /// <summary>
  /// Shown in place of the country render texture whenever DisplayCountryImages gets false.
  /// </summary>
  [SerializeField]
  private GameObject noIntelCountryBlocker;
  /// <summary>
  /// Cached in Setup from the base humanText; both refresh methods return early with an error while
  /// it is null.
  /// </summary>
  protected HudTextObjectCure currentHumanText_Cure;
	public UISprite barRecovered;

    public override void Setup() {
      currentHumanText_Cure = (HudTextObjectCure)humanText;
      if (currentHumanText_Cure == null)
      {
        Debug.LogError("ERROR: Coundn't cast currentHumanText to HudTextObjectCure");
      }

      currentHumanBar = humanBar;
      // Caches every EAbilityType value and empties the active list, so each Setup starts with no
      // active abilities.
      allAbilities = (EAbilityType[])System.Enum.GetValues(typeof(EAbilityType));
      activeAbilities.Clear();
    }
    protected override void SetBar() {
      Population population = CreatePopulation(Population.Type.Cure);
      currentHumanBar.Population = population;
    }

    protected override void RefreshContextCountry() {


      if (currentHumanText_Cure == null)
      {
        Debug.LogError("ERROR: CurrentHumanText_Cure was null");
        return;
      }

      //Check whether we have intel for this country
      if (mpLocalDisease.hasIntel) {
        
        //TRANSPORT
        TransportStatus.SetActive(true);

        float rawInfectedValue = mpLocalDisease.infectedPopulation;
        float rawDeadValue = mpLocalDisease.killedPopulation;
        // Compliance is a 0–1 fraction turned into a clamped non-compliance percentage: compliance
        // 0.25 gives (1 − 0.25) × 100 = 75, and any compliance above 1 clamps to 0.
        float rawNonComplianceValue = Mathf.Clamp((1f - mpLocalDisease.compliance) * 100, 0, 100);
        // The death-rate fraction is scaled the same way, so 0.034 becomes 3.4 before formatting.
        float rawMortalityRateValue = mpLocalDisease.localEstimatedDeathRate * 100;
        float rawInfectedChangeRateValue = mpLocalDisease.infectedWeekly;
        float rawDeadChangeRateValue = mpLocalDisease.deadWeekly;

        // The flags passed to FormatValueToDisplay differ by field: false, false for the head
        // counts, true, false for the two percentages, true, true for the weekly changes. The raw
        // change values go in too, so the colour is chosen from the number and not from the
        // string.
        SetHudContextValues(
          CUtils.FormatValueToDisplay(rawInfectedValue, false, false),
          CUtils.FormatValueToDisplay(rawDeadValue, false, false),
          CUtils.FormatValueToDisplay(rawNonComplianceValue, true, false),
          CUtils.FormatValueToDisplay(rawMortalityRateValue, true, false),
          CUtils.FormatValueToDisplay(rawInfectedChangeRateValue, true, true),
          CUtils.FormatValueToDisplay(rawDeadChangeRateValue, true, true),
          rawInfectedChangeRateValue,
          rawDeadChangeRateValue
        );

        DisplayCountryImages(true);
        currentHumanBar.gameObject.SetActive(true);
        currentHumanText_Cure.DisplayChangeOfRate_Infected(true);
        currentHumanText_Cure.DisplayChangeOfRate_Dead(true);
        
      } else {
        // Only the four numbers are blanked here; the change-rate strings keep their old text and
        // are hidden by the two calls below.
        currentHumanText_Cure.SetInfectedNumber("???");
        currentHumanText_Cure.SetDeadNumber("???");
        currentHumanText_Cure.SetNonComplianceNumber("???");
        currentHumanText_Cure.SetMortalityRateNumber("???");
        currentHumanText_Cure.DisplayChangeOfRate_Infected(false);
        currentHumanText_Cure.DisplayChangeOfRate_Dead(false);
        
        //EXCHANGE
        TransportStatus.SetActive(false);

        DisplayCountryImages(false);
				currentHumanBar.gameObject.SetActive(false);
      }

        // Borders refresh in both branches, after the intel decision, so their state follows the
        // current intel.
        foreach (CountryBorder border in borderIcons)
          border.Refresh();
      //now we do this throughout - borders get disabled when intels removes and we cant recalculate them all the time.
      //border only accurate if we have some intel.
    }
    protected override void RefreshContextWorld() {
      if (currentHumanText_Cure == null) {
        Debug.LogError("ERROR: CurrentHumanText_Cure was null");
        return;
      }

			TransportStatus.SetActive(false);

      DisplayCountryImages(true);
      currentHumanBar.gameObject.SetActive(true);

      // True only when the player has intel on every country; then a zero total is shown as a real
      // zero and not as "???".
      bool alwaysIntel = mpDisease.numCountriesIntel == World.instance.countries.Count;

      float rawInfectedChangeRateValue = mpDisease.infectedWeekly;
      float rawDeadChangeRateValue = mpDisease.deadWeekly;

      string infectedValueStr = CUtils.FormatValueToDisplay(mpDisease.totalInfectedIntelGUI, false, false);
      string deadValueStr = CUtils.FormatValueToDisplay(mpDisease.totalDeadIntelGUI, false, false);
      // Truncated to an int, unlike the country view, before the zero check below. A global
      // compliance of 0.996 gives 0.4, which truncates to 0 and shows "???" unless alwaysIntel is
      // true.
      int rawNonComplianceValue = (int)Mathf.Clamp((1f - mpDisease.globalAvgCompliance) * 100, 0, 100);
      string nonComplianceValueStr = CUtils.FormatValueToDisplay(rawNonComplianceValue, true, false);
      string mortalityRateValueStr = CUtils.FormatValueToDisplay(mpDisease.estimatedDeathRate * 100, true, false);
      string infectedChangeRateStr = CUtils.FormatValueToDisplay(rawInfectedChangeRateValue, true, true);
      string deadChangeRateStr = CUtils.FormatValueToDisplay(rawDeadChangeRateValue, true, true);
      
      // With no infected intel, the infected count, its change and the mortality rate are masked,
      // and the raw change is zeroed so SetHudContextValues picks the neutral colour.
      if ((mpDisease.totalInfectedIntelGUI == 0) && !(alwaysIntel)) {
        infectedValueStr = "???";
        infectedChangeRateStr = "???";
        mortalityRateValueStr = "???";
        rawInfectedChangeRateValue = 0;
        currentHumanText_Cure.DisplayChangeOfRate_Infected(false);
      }
      else
      {
        currentHumanText_Cure.DisplayChangeOfRate_Infected(true);
      }

      // Applies the same masking to the dead figures; mortality is not touched here because it
      // depends only on the infected check above.
      if ((mpDisease.totalDeadIntelGUI == 0) && !(alwaysIntel)) {
        deadValueStr = "???";
        deadChangeRateStr = "???";
        rawDeadChangeRateValue = 0;
        currentHumanText_Cure.DisplayChangeOfRate_Dead(false);
      }
      else
      {
        currentHumanText_Cure.DisplayChangeOfRate_Dead(true);
      }

      if ((rawNonComplianceValue == 0) && !(alwaysIntel))
      {
        nonComplianceValueStr = "???";
      }
      SetHudContextValues(
        infectedValueStr,
        deadValueStr,
        nonComplianceValueStr,
        mortalityRateValueStr,
        infectedChangeRateStr,
        deadChangeRateStr,
        rawInfectedChangeRateValue,
        rawDeadChangeRateValue
      );
    }

    //Reset relevant things for the context menu to work
    public override void SetContextWorld()
    {
      base.SetContextWorld();
      CInterfaceManager.instance.UpdateCountryState();

    }

	//rounding
    public void SetHudContextValues(string infectedValue, string deadValue, string nonComplianceValue, string mortalityRateValue, string infectedChangeRateStr, string deadChangeRateStr, float infectedChangeRateValue, float deadChangeRateValue)
    {
      currentHumanText_Cure.SetInfectedNumber(infectedValue);
      currentHumanText_Cure.SetDeadNumber(deadValue);
      currentHumanText_Cure.SetNonComplianceNumber(nonComplianceValue);
      currentHumanText_Cure.SetMortalityRateNumber(mortalityRateValue);
      currentHumanText_Cure.SetInfectedChangeRate(infectedChangeRateStr);
      currentHumanText_Cure.SetDeadChangeRate(deadChangeRateStr);

      //Update strings to handle colours of the change labels
      if (Mathf.RoundToInt(infectedChangeRateValue) > 0)
      {
        currentHumanText_Cure.SetInfectedChangeRateColor(changeRatePositiveColor);
      }
      else if (Mathf.RoundToInt(infectedChangeRateValue) < 0)
      {
        currentHumanText_Cure.SetInfectedChangeRateColor(changeRateNegativeColor);
      }
      else
      {
        currentHumanText_Cure.SetInfectedChangeRateColor(changeRateNeutralColor);
      }

      if (Mathf.RoundToInt(deadChangeRateValue) > 0)
      {
        currentHumanText_Cure.SetDeadChangeRateColor(changeRatePositiveColor);
      }
      else if (Mathf.RoundToInt(deadChangeRateValue) < 0)
      {
        currentHumanText_Cure.SetDeadChangeRateColor(changeRateNegativeColor);
      }
      else
      {
        currentHumanText_Cure.SetDeadChangeRateColor(changeRateNeutralColor);
      }
    }

    //Cure Only
    protected void DisplayCountryImages(bool show)
    {
      // The render texture and the blocker are always set opposite to each other.
      countryRenderTexture.enabled = show;
      noIntelCountryBlocker.SetActive(!show);
    }

    public override void SetContextCountry(Country country)
    {
      base.SetContextCountry(country);
      // After the base switch, the image is shown or hidden from the selected country's local
      // intel, before any refresh runs.
      DisplayCountryImages(country.GetLocalDisease(mpDisease).hasIntel);
    }

    public override void SetCountryTitleText(Country country)
    {
      // Countries flagged by CheckUsesContinentTag get their localised continent tag after a dash;
      // other countries use the localised name alone, with null replaced by an empty string.
      if (!global::Country.CheckUsesContinentTag(country.id))
      {
        contextTitleText.text = CLocalisationManager.GetText(country.name, CLocalisationManager.ETextType.EAllText) ?? "";
      }
      else
      {
        string tag = CLocalisationManager.GetText(global::Country.GetContinentTag(country.continentType), CLocalisationManager.ETextType.EAllText);
        contextTitleText.text = CLocalisationManager.GetText(country.name, CLocalisationManager.ETextType.EAllText) + " – " + tag;
      }
    }
}
