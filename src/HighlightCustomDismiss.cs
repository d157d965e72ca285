using BravoVel;
using System.Linq;
using UnityEngine;

/// <summary>
/// Defines whether to dismiss component after completion of tutorial or tutorial skip
/// </summary>
public enum TutorialDismissAction
{
    /// <summary>
    /// Only Complete is acted on; with Skip, both dismiss handlers return early.
    /// </summary>
    Complete,
    Skip
}

/// <summary>
/// Custom Dismiss script which handles the dismiss of highlights, tutorial popup and tutorial module itself
/// To be attached to any tutorial component along with a custom AuotoDismissTimer component.
/// This will be responsible to dismiss the component once a new tutorial has begun.
/// The script intended to work along with TutorialModuleObject component and AutoDismissTimer
/// For reference visit demo scene
/// </summary>
public class HighlightCustomDismiss : MonoBehaviour, ITutorial
{
    public TutorialDismissAction dismissAction;
    
    public string moduleName = string.Empty;

    /// <summary>
    /// Cached <see cref="PIETutorialSystem"/> object
    /// </summary>
    private PIETutorialSystem tutorialSystem;
    public TutorialModuleObject tutorialModuleObject;

    /// <summary>
    /// Register Interface to enable the function callbacks whenever there is any event in tutorial flow
    /// </summary>
    void Awake()
    {
        // The explicit cast throws if the singleton is not a PIETutorialSystem; the cached
        // reference is only used as a null guard.
        this.tutorialSystem = (PIETutorialSystem)TutorialSystem.Instance;
        if (tutorialModuleObject == null)
        {
            // When not set in the inspector, this falls back to the nearest TutorialModuleObject
            // on this object or a parent.
            tutorialModuleObject = GetComponentInParent<TutorialModuleObject>();
        }
        // Registration makes the tutorial system call the ITutorial callbacks below.
        TutorialSystem.RegisterInterface(this);
    }

    /// <summary>
    /// Function callback to invoke from tutorial system during beginning of a tutorial
    /// Dismisses the gameobject if dismissAction is Complete
    /// </summary>
    public void OnTutorialBegin(Tutorial.Module withModule)
    {
        if (this.tutorialSystem == null || tutorialModuleObject == null || dismissAction != TutorialDismissAction.Complete) return;
        // Modules are matched by exact, case-sensitive name.
        if (withModule.Name == this.moduleName)
        {
                gameObject.SetActive(false);
        }

        // Runs even when the name did not match: once every highlight is inactive, the whole
        // module is hidden. An empty highlight array hides it on the first event.
        if (tutorialModuleObject.tutorialHighlightTransforms.All<Transform>(h => { return !h.gameObject.activeSelf; }))
        {
            tutorialModuleObject.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Function callback to invoke from tutorial system during completion of a tutorial
    /// Dismisses the gameobject if dismissAction is Complete
    /// </summary>
    public void OnTutorialComplete(Tutorial.Module completedModule)
    {
        if (this.tutorialSystem == null || tutorialModuleObject == null || dismissAction != TutorialDismissAction.Complete) return;
        // Same rules as on begin, so a highlight closes on whichever of the two events names its
        // module first.
        if (completedModule.Name == this.moduleName)
        {
                gameObject.SetActive(false);
        }

        if (tutorialModuleObject.tutorialHighlightTransforms.All<Transform>(h => { return !h.gameObject.activeSelf; }))
        {
            tutorialModuleObject.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Function callback to invoke from tutorial system during skip of a tutorial
    /// </summary>
    public void OnTutorialSkip(Tutorial.Module skippedModule)
    {}

    /// <summary>
    /// Function callback to invoke from tutorial system during exit of a tutorial mode
    /// No dismiss is handled in this
    /// to dismiss use AutoDissmiss component custom code
    /// </summary>
    public void OnTutorialModeExit(Tutorial.Module currentModule)
    {
    }

    public void OnTutorialSuspend(Tutorial.Module currentModule)
    {
        // Suspend and resume ignore dismissAction, so resuming also shows a highlight that was
        // dismissed earlier.
        gameObject.SetActive(false);
    }

    public void OnTutorialResume(Tutorial.Module currentModule)
    {
        gameObject.SetActive(true);
    }
}
