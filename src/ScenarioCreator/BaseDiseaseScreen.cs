/*
 * Base for screens editing the disease held by ScenarioCreatorAPI; subclasses supply the UI
 * refresh.
 */
using UnityEngine;

public abstract class BaseDiseaseScreen : CSimpleBindingScreen
{
	protected abstract void UpdateUIFromLoadedDisease(Disease selected);
	
	protected Disease GetCurrentlySelectedDisease()
    {
        return ScenarioCreatorAPI.Instance.CurrentDisease;
    }

    protected void SetCurrentlySelectedDisease(Disease newDisease)
    {
        ScenarioCreatorAPI.Instance.CurrentDisease = newDisease;
    }

    public override void Initialise()
    {
        base.Initialise();
        // After Initialise, every scenario load refreshes the UI from the current disease.
        ScenarioCreatorAPI.Instance.onScenarioLoaded += HandleImportCompleted;
    }

	private void HandleImportCompleted()
	{
		UpdateUIFromLoadedDisease(GetCurrentlySelectedDisease());
	}
}
