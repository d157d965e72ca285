using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The active abilities of the special disease types, used through the HUD as the player uses them.</summary>
public class AbilityTests : IDisposable
{
	private readonly StringWriter output = new StringWriter();

	public AbilityTests()
	{
		EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		EngineHost.Reset();
		Program.Boot(typeof(Main).Assembly, MenuTests.Resources());
		Run("click CureDLC_Confirm_Overlay/buttonA");
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Directory.Delete(EngineHost.DataPath, true);
	}

	private static bool Active(string name)
	{
		GameObject go = EngineHost.FindObject(name);
		return go != null && go.activeInHierarchy;
	}

	private void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Program.Run(line, output);
		}
	}

	/// <summary>A Necroa game, unlocked in code, from the menu to the HUD in the USA.</summary>
	private Disease StartNecroa()
	{
		CGameManager.localPlayerInfo.SetDiseaseUnlocked(Disease.EDiseaseType.NECROA);
		Run("click Main_Sub_Main/buttonSinglePlayer", "click Main_Sub_NewGame/buttonClassic", "click Main_Sub_NewGame/buttonStart");
		for (int i = 0; i < 5 && CUIManager.instance.IsActiveOverlay("Red_Confirm_Overlay_Single"); i++)
		{
			Run("click Red_Confirm_Overlay_Single/buttonA");
		}
		int index = Array.IndexOf(CGameManager.ActiveDiseases, Disease.EDiseaseType.NECROA) + 1;
		Run("click " + index.ToString("D6") + ".Disease Select button - NECROA", "click GameSetupScreen/nextButton");
		Run("click GameSetupScreen/nextButton", "click DifficultySelection/casual", "click GameSetupScreen/nextButton");
		for (int i = 0; i < 5 && Active("StartCountryScreen/popupSubscreen"); i++)
		{
			Run("click StartCountryScreen/popupSubscreen/close");
		}
		Run("click WorldMapController/usa", "click usa/Bonus_COUNTRY_SELECT", "wait 5");
		Assert.True(CUIManager.instance.GetCurrentScreen().name == "HUDScreen", output.ToString());
		return CGameManager.localPlayerInfo.disease;
	}

	[Fact]
	public void ZombieHordeButtonSendsAHordeToTheCountryClicked()
	{
		Disease disease = StartNecroa();
		
		Assert.True(Active("2.Action"), output.ToString());
		disease.evoPoints = 30;
		int cost = CGameManager.GetActiveAbilityCost(AbilityTypes.EAbilityType.zombie_horde, disease);
		Run("key X");
		Assert.Equal(EHudMode.SelectHorde, ((CHUDScreen)CUIManager.instance.GetCurrentScreen()).HudInterfaceMode);
		Run("click WorldMapController/usa");
		Assert.Equal(EHudMode.SendHorde, ((CHUDScreen)CUIManager.instance.GetCurrentScreen()).HudInterfaceMode);
		Run("click WorldMapController/canada");
		Assert.Single(World.instance.trackedHordes);
		Assert.Equal(Vehicle.EVehicleType.ZombieHorde, World.instance.trackedHordes[0].type);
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
		disease.evoPoints = cost - 1;
		Run("key X", "click WorldMapController/usa", "click WorldMapController/canada");
		Assert.Empty(World.instance.trackedHordes);
		Assert.Equal(cost - 1, disease.evoPoints);
	}
}
