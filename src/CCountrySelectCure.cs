/*
 * Country selection screen for cure games; it changes only how the country title is built.
 */
using UnityEngine;

public class CCountrySelectCure : CCountrySelect
{
     public override void SetCountryTitle(Country country) {
        // Tagged countries show "Name – Continent"; others show just the name, or an empty string
        // if localisation returns null.
        if (!Country.CheckUsesContinentTag(country.id)) {
            mpContextTitleText.text = CLocalisationManager.GetText(country.name, CLocalisationManager.ETextType.EAllText) ?? "";
            return;
        }
        string continentName = CLocalisationManager.GetText(Country.GetContinentTag(country.continentType), CLocalisationManager.ETextType.EAllText);
        mpContextTitleText.text = CLocalisationManager.GetText(country.name, CLocalisationManager.ETextType.EAllText) + " – " + continentName;
    }
}
