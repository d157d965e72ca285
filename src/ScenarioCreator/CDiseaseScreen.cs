/// <summary>
/// The disease editor's "Disease_Panel": the scenario's disease's values in the variable table, each
/// row bound to the Disease member its setter names.
/// </summary>
public class CDiseaseScreen : BaseDiseaseScreen
{
    public override void Enter()
    {
        base.Enter();
        SetDisease(GetCurrentlySelectedDisease());
    }

    /// <summary>The rows show and change this disease; with none, they keep their last one. A screen not shown takes the scenario's disease when it is entered.</summary>
    public void SetDisease(Disease disease)
    {
        if (gameObject.activeInHierarchy)
        {
            RunWithoutEvents(() => SetObject(disease));
        }
    }

    protected override void UpdateUIFromLoadedDisease(Disease selected)
    {
        SetDisease(selected);
    }
}
