/*
 * Fills an ability panel's labels and icons from an ActiveAbility and its type, and prices the
 * ability through CGameManager for the local player's disease. SetAbility stores the type and the
 * ability, then writes the name, the description with %s replaced by the cost, and the cost label,
 * and shows either the atlas sprite or the custom texture. OnEnable and UpdateCost rebuild text
 * from that stored state, so SetAbility must run first; until then OnEnable returns early.
 */
using UnityEngine;

public class AbilityInformation : MonoBehaviour
{
	public UILabel abilityName;
	public UILabel abilityDescription;
	public UILabel  abilityCost;
	public UISprite abilityIcon;
	public UISprite abilityBackground;
    public UITexture abilityCustomIcon;

	EAbilityType type;
	ActiveAbility ability;

	void OnEnable()
	{
		if (ability == null)
			return;

		if (!string.IsNullOrEmpty(ability.aaTitle))
		{
			int activeAbilityCost = CGameManager.GetActiveAbilityCost(type, CGameManager.localPlayerInfo.disease);

			abilityName.text = CLocalisationManager.GetText(ability.aaTitle);
			// The cost is recomputed on each enable, so a price that changed while the panel was
			// hidden shows up in the description. The cost label itself only changes through
			// SetAbility or UpdateCost.
			abilityDescription.text = CLocalisationManager.GetText(ability.aaDescription).Replace("%s", activeAbilityCost.ToString());
		}
	}

	public void SetAbility(EAbilityType at, ActiveAbility aa)
	{
		type = at;
		ability = aa;

		int activeAbilityCost = CGameManager.GetActiveAbilityCost(type, CGameManager.localPlayerInfo.disease);

			abilityName.text = CLocalisationManager.GetText(ability.aaTitle);
			abilityDescription.text = CLocalisationManager.GetText(ability.aaDescription).Replace("%s", activeAbilityCost.ToString());

		abilityCost.text = activeAbilityCost.ToString();

		// If there is a custom icon set, display it instead.
        if (aa.customGraphic)
        {
            NGUITools.SetActive(abilityIcon.gameObject, false);
            NGUITools.SetActive(abilityCustomIcon.gameObject, true);

            abilityCustomIcon.forceDynamicMaterial = true;
            abilityCustomIcon.mainTexture = aa.customGraphic;
        }
        else
        {
            NGUITools.SetActive(abilityIcon.gameObject, true);
            NGUITools.SetActive(abilityCustomIcon.gameObject, false);

		    abilityIcon.spriteName = aa.aaGraphicPc;
        }

		// The background sprite is set whichever icon branch ran.
		abilityBackground.spriteName = aa.aaNormalPc;
	}

	public void UpdateCost()
	{
		abilityCost.text = CGameManager.GetActiveAbilityCost(type, CGameManager.localPlayerInfo.disease).ToString();
	}
}
