/*
 * Fills an ability panel from a GemAbility: the localised name, the description with %s replaced
 * by the gem's cost, the cost label and the sprite icon. The custom texture is always hidden.
 * OnEnable refreshes text only after SetGem has stored a gem with a non-empty name, and the
 * description label is optional.
 */
using UnityEngine;

public class GemInformation: MonoBehaviour
{
    public UILabel abilityName;
    public UILabel abilityDescription;
    public UILabel  abilityCost;
    public UISprite abilityIcon;
    public UISprite abilityBackground;
    public UITexture abilityCustomIcon;

    GemAbility gem;

    void OnEnable()
    {
        if(gem == null)
			return;
	
		if (!string.IsNullOrEmpty(gem.name))
		{
			int abilityCost = gem.cost;

			abilityName.text = CLocalisationManager.GetText(gem.name);
            if(abilityDescription)
			    abilityDescription.text = CLocalisationManager.GetText(gem.description).Replace("%s", abilityCost.ToString());
		}
    }

    public void SetGem(GemAbility g)
    {
        gem = g;
        int cost = g.cost;
        abilityName.text = CLocalisationManager.GetText(g.name);
        if(abilityDescription)
			abilityDescription.text = CLocalisationManager.GetText(g.description).Replace("%s", cost.ToString());

        abilityCost.text = cost.ToString();
        NGUITools.SetActive(abilityIcon.gameObject, true);
        NGUITools.SetActive(abilityCustomIcon.gameObject, false);

        abilityIcon.spriteName = g.icon;
    }
    
    public void UpdateCost()
	{
		// Needs SetGem to have run first, because gem stays null until then.
		abilityCost.text = gem.cost.ToString();
	}
}
