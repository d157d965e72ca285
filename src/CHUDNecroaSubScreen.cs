/*
 * Necroa-mode context panel that shows a zombie count in the infected field once the disease
 * reaches zday or is done. The world view reads totals from the disease, while the country view
 * runs the base refresh and then overwrites the infected and dead values with local figures.
 * mbZombie records which label and sprite are showing, so they change only when that state flips.
 * SetBar also scales a second bar by the combined zombie and dead share.
 */
using UnityEngine;
using System.Collections.Generic;

public class CHUDNecroaSubScreen : CHUDContextSubScreen {

  [Header("Necroa Specific UI")]
  public GameObject actionsZombie;
  public UISprite barZombie;

  private bool mbZombie;

  /// <summary>
  /// Skips the base Initialise; it only caches the HUD screen and wires both context buttons to
  /// open the context screen.
  /// </summary>
  public override void Initialise() {
    hudScreen = (CHUDScreen)gameScreen;
    EventDelegate.Set(buttonContext.onClick, OpenContextScreen);
    EventDelegate.Set(buttonContextBox.onClick, OpenContextScreen);
  }

  protected override void RefreshContextWorld() {
    
    long infectedValue = mpDisease.GetCurrentTotalInfected();
    long deadValue = mpDisease.GetCurrentTotalKilled();

    currentHumanText.SetDeadNumber(deadValue.ToString());
    if (mpDisease.zdayOrDone) {
      if (!mbZombie) {
        mbZombie = true;
        currentHumanText.SetInfectedSprite("Necroa_Small");
        currentHumanText.SetInfectedText("IG_Zombies");
      }
      long zombieValue = mpDisease.GetCurrentTotalZombie();
      currentHumanText.SetInfectedNumber(zombieValue.ToString());
    } else {
      if (mbZombie) {
        mbZombie = false;
        currentHumanText.SetInfectedSprite("Infected");
        currentHumanText.SetInfectedText("IG_Infected");
      }
      currentHumanText.SetInfectedNumber(infectedValue.ToString());
    }
  }


  protected override void RefreshContextCountry() {
    base.RefreshContextCountry();

    // Runs after the base refresh, so these values replace what the base wrote for infected and
    // dead.
    if (mpDisease.zdayOrDone) {
      if (!mbZombie) {
        mbZombie = true;
        currentHumanText.SetInfectedSprite("Necroa_Small");
        currentHumanText.SetInfectedText("IG_Zombies");
      }
      currentHumanText.SetInfectedNumber(mpLocalDisease.zombie.ToString());
    } else {
      if (mbZombie) {
        mbZombie = false;
        currentHumanText.SetInfectedSprite("Infected");
        currentHumanText.SetInfectedText("IG_Infected");
      }
      currentHumanText.SetInfectedNumber(mpLocalDisease.infectedPopulation.ToString());
    }

    currentHumanText.SetDeadNumber(mpLocalDisease.killedPopulation.ToString());
  }

  protected override void SetBar() {
    Population currentPop = CreatePopulation(Population.Type.Necroa);
    currentHumanBar.Population = currentPop;
    Dictionary<Population.Demographic, float> percents = currentPop.FudgedPercentages(Population.DefaultMinimumShare);
    float z = percents[Population.Demographic.Zombie];
    float d = percents[Population.Demographic.Dead];
    // The bar width is the sum of the two adjusted shares: with zombies at 0.2 and dead at 0.1,
    // the x scale is 0.3.
    barZombie.transform.localScale = new Vector3(z + d, 1f, 1f);
  }
}
