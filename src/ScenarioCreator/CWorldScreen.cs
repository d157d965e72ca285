/// <summary>
/// The world editor's "Country_Data_Panel": the selected country's values in the variable table
/// (population, climate, wealth, airport, ports, ...), each row bound to the Country member its
/// setter names.
/// </summary>
public class CWorldScreen : CBaseCountryScreen
{
    public override void Enter()
    {
        base.Enter();
        selectedCountryTitle.text = CurrentCountry == null ? "" : CurrentCountry.name;
    }

    /// <summary>
    /// The rows are bound to the country once it is selected; a country already shown is bound again
    /// only when forced.
    /// </summary>
    public override void SelectCountry(string id, bool force = false)
    {
        if (!force && selectedMesh != null && selectedMesh.name == id)
        {
            return;
        }
        base.SelectCountry(id, force);
        Country country = ScenarioCreatorAPI.Instance.Countries.Find(c => c.id == id);
        if (selectedMesh == null || country == null)
        {
            return;
        }
        selectedCountryTitle.text = country.name;
        RunWithoutEvents(() => SetObject(country));
    }
}
