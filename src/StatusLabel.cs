/*
 * Shows a healthy, an infected and a dead country in a status panel, and tints the infected
 * entry's background by how far one or both diseases have spread there. SetCountries picks a tint
 * set for simian, multiplayer or single-player games. It then compares infected counts with the
 * population that is neither dead nor zombie, for the view chosen by coopToggleState.
 */
using System;
using UnityEngine;

public class StatusLabel : MonoBehaviour
{
    /// <summary>
    /// Six tints per game mode: partial and full infection for the local disease, for the other
    /// disease, and for both together.
    /// </summary>
    [Serializable]
    public class CountryListColourTints
    {
        public Color p1PartialInfectedTint;
        public Color p2PartialInfectedTint;
        public Color jointPartialInfectedTint;
        public Color p1FullyInfectedTint;
        public Color p2FullyInfectedTint;
        public Color jointFullyInfectedTint;
    }

    public CountryLabel HealthyCountry;
    public CountryLabel InfectedCountry;
    public CountryLabel DeadCountry;
    public UISprite infectedBackground;
    public GameObject statusDetail;
    public CControllerCursorAnchor[] cursorAnchors;

    public CountryListColourTints spColourTints;
    public CountryListColourTints apeColourTints;
    public CountryListColourTints mpColourTints;

    private CountryListColourTints colourTints;

    /// <summary>
    /// Background colour captured in Awake and restored whenever no tint applies.
    /// </summary>
    private Color startingInfectedBackgroundColour;

    private void Awake()
    {
        startingInfectedBackgroundColour = infectedBackground.color;
    }

    public void SetCountries(Country healthy, Country infected, Country dead, bool showDetail, bool apes = false, int coopToggleState = 1)
    {
        HealthyCountry.Country = healthy;
        InfectedCountry.Country = infected;
        DeadCountry.Country = dead;

        HealthyCountry.tooltip.Apes = apes;
        InfectedCountry.tooltip.Apes = apes;
        DeadCountry.tooltip.Apes = apes;

        statusDetail.SetActive(showDetail);

        // With no infected country the background is reset and no disease is read.
        if (infected == null)
        {
            infectedBackground.color = startingInfectedBackgroundColour;
            return;
        }

        Disease localDisease = CNetworkManager.network.LocalPlayerInfo.disease;
        LocalDisease p1Disease = infected.GetLocalDisease(localDisease);
        // The second disease is whichever of the first two in the world list is not the local one
        // by reference; with a single disease it stays null.
        LocalDisease p2Disease = World.instance.diseases.Count > 1 ? infected.GetLocalDisease(( ((object)localDisease) == ((object)World.instance.diseases[0])) ? World.instance.diseases[1] : World.instance.diseases[0]) : null;

        if(localDisease.diseaseType == Disease.EDiseaseType.SIMIAN_FLU)
        {
            colourTints = apeColourTints;
        }
        else if(CGameManager.IsMultiplayerGame)
        {
            colourTints = mpColourTints;
        }
        else
        {
            colourTints = spColourTints;
        }

        // State 1 shows the local disease, 2 the other one, 3 both; any other value leaves the
        // background unchanged. Full infection means allInfected reaches original population minus
        // dead and zombies: 1000 original with 100 dead and 50 zombies needs 850.
        if(coopToggleState == 1)
        {
            if(p1Disease.allInfected >= (infected.originalPopulation - (infected.totalDead + infected.totalZombie)))
            {
                infectedBackground.color = colourTints.p1FullyInfectedTint;
            }
            else if(p1Disease.allInfected > 0)
            {
                infectedBackground.color = colourTints.p1PartialInfectedTint;
            }
            else
            {
                infectedBackground.color = startingInfectedBackgroundColour;
            }
        }
        else if(coopToggleState == 2)
        {
            if(p2Disease.allInfected >= (infected.originalPopulation - (infected.totalDead + infected.totalZombie)))
            {
                infectedBackground.color = colourTints.p2FullyInfectedTint;
            }
            else if(p2Disease.allInfected > 0)
            {
                infectedBackground.color = colourTints.p2PartialInfectedTint;
            }
            else
            {
                infectedBackground.color = startingInfectedBackgroundColour;
            }
        }
        else if(coopToggleState == 3)
        {
            // In the joint view, double infection wins. After it, in order, come either disease
            // fully infecting, then both partially, then one or the other partially.
            if(infected.doubleInfected)
            {
                infectedBackground.color = colourTints.jointFullyInfectedTint;
            }
            else if(p1Disease.allInfected >= (infected.originalPopulation - (infected.totalDead + infected.totalZombie)))
            {
                infectedBackground.color = colourTints.p1FullyInfectedTint;
            }
            else if(p2Disease.allInfected >= (infected.originalPopulation - (infected.totalDead + infected.totalZombie)))
            {
                infectedBackground.color = colourTints.p2FullyInfectedTint;
            }
            else if(p1Disease.allInfected > 0 && p2Disease.allInfected > 0)
            {
                infectedBackground.color = colourTints.jointPartialInfectedTint;
            }
            else if(p1Disease.allInfected > 0)
            {
                infectedBackground.color = colourTints.p1PartialInfectedTint;
            }
            else if(p2Disease.allInfected > 0)
            {
                infectedBackground.color = colourTints.p2PartialInfectedTint;
            }
            else
            {
                infectedBackground.color = startingInfectedBackgroundColour;
            }
        }
    }
}
