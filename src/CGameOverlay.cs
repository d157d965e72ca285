/*
 * Base overlay component whose SetActive toggles its GameObject; Initialise and Setup do nothing
 * unless overridden.
 */
using UnityEngine;

public class CGameOverlay : MonoBehaviour
{
    public float mfFadeInTime = -1.0f;
    public float mfFadeOutTime = -1.0f;

    virtual public void SetActive( bool b ) { this.gameObject.SetActive( b ); }
    virtual public void Initialise() { }
    virtual public void Setup() { }
}
