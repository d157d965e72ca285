/*
 * Drives the Necroa zombie horde ability through the HUD. Each test starts a Necroa game with
 * StartNecroa, sets the DNA in evoPoints, enters horde mode with key X or the 2.Action button,
 * then clicks a source country and a target country. It then checks the tracked hordes and the
 * points left.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The active abilities of the special disease types, used through the HUD as the player uses them.</summary>
public class AbilityTests : MenuSession
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this click runs before every test.
	/// </summary>
	public AbilityTests()
	{
		Run("click CureDLC_Confirm_Overlay/buttonA");
	}

	/// <summary>A Necroa game, unlocked in code, from the menu to the HUD in the USA.</summary>
	private Disease StartNecroa()
	{
		Disease disease = StartClassicGame(Disease.EDiseaseType.NECROA);
		Run("wait 5");
		Assert.True(CUIManager.instance.GetCurrentScreen().name == "HUDScreen", output.ToString());
		return disease;
	}

	[Fact]
	public void ZombieHordeButtonSendsAHordeToTheCountryClicked()
	{
		Disease disease = StartNecroa();
		
		Assert.True(Active("2.Action"), output.ToString());
		World.instance.GetCountry("usa").TransferPopulation(100, Country.EPopulationType.HEALTHY, disease, Country.EPopulationType.ZOMBIE);
		disease.evoPoints = 30;
		int cost = CGameManager.GetActiveAbilityCost(AbilityTypes.EAbilityType.zombie_horde, disease);
		// The HUD goes through two modes: SelectHorde picks the horde's country, SendHorde its
		// destination, and the second click sends it.
		Run("key X");
		Assert.Equal(EHudMode.SelectHorde, ((CHUDScreen)CUIManager.instance.GetCurrentScreen()).HudInterfaceMode);
		Run("click WorldMapController/usa");
		Assert.Equal(EHudMode.SendHorde, ((CHUDScreen)CUIManager.instance.GetCurrentScreen()).HudInterfaceMode);
		Run("click WorldMapController/canada");
		Assert.Single(World.instance.trackedHordes);
		Assert.Equal(Vehicle.EVehicleType.ZombieHorde, World.instance.trackedHordes[0].type);
		// Starting from 30 points, one horde leaves 30 minus the cost read before the send.
		Assert.Equal(30 - cost, disease.evoPoints);
	}

	[Fact]
	public void TheSecondButtonStartsItsOwnAbility()
	{
		Disease disease = StartNecroa();
		disease.evoPoints = 30;
		Run("click 2.Action");
		Assert.Equal(EHudMode.SelectHorde, ((CHUDScreen)CUIManager.instance.GetCurrentScreen()).HudInterfaceMode);
	}

	[Fact]
	public void AnAbilityIsRefusedWhenTheDnaIsShort()
	{
		Disease disease = StartNecroa();
		int cost = CGameManager.GetActiveAbilityCost(AbilityTypes.EAbilityType.zombie_horde, disease);
		// One point short of the cost, the same clicks must send nothing and spend nothing.
		disease.evoPoints = cost - 1;
		Run("key X", "click WorldMapController/usa", "click WorldMapController/canada");
		Assert.Empty(World.instance.trackedHordes);
		Assert.Equal(cost - 1, disease.evoPoints);
	}
}
