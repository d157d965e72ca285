/*
 * Holds a tutorial module's name, highlight transforms, popup, auto-dismiss timer and enabled
 * flag.
 */
using UnityEngine;
public class TutorialModuleObject : MonoBehaviour {
    public string moduleName;
    public Transform[] tutorialHighlightTransforms;
    public Transform tutorialPopupTransform;
    public AutoDismiss autoDismiss;
    public bool isEnabled = true;
}
