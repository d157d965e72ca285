using UnityEngine;

/// <summary>
/// The data of one active ability (IGame.Abilities, by EAbilityType): its texts, its DNA cost and
/// the sprites of its HUD button. Filled from the data's "AA:" section, whose keys are these names
/// in snake case (aa_title, aa_cost, aa_graphic_pc...).
/// </summary>
public class ActiveAbility
{
	/// <summary>Localisation key of the name.</summary>
	public string aaTitle;

	/// <summary>Localisation key of the description; "%s" is replaced by the current cost.</summary>
	public string aaDescription;

	/// <summary>Base DNA cost; the disease adds its own modifiers.</summary>
	public int aaCost;

	public string aaGraphic;

	public string aaDescriptionPc;

	/// <summary>Icon sprite of the PC button.</summary>
	public string aaGraphicPc;

	// Background sprites of the PC button per state, and of its key label.
	public string aaNormalPc;
	public string aaHoverPc;
	public string aaClickedPc;
	public string aaDisabledPc;
	public string aaKeyPc;

	/// <summary>Icon of a custom scenario ability; replaces aaGraphicPc when set.</summary>
	[DataImporterIgnore]
	public Texture customGraphic;
}
