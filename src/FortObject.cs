/*
 * Shows a fort on a country map view, feeding its health into a shader and an attack flag into its
 * animator each frame. Initialise attaches it to the country and reads the first world disease's
 * local data. Scaling stretches only the z axis and flattens it while faded, while the icons
 * object is scaled on every call.
 */
using UnityEngine;

public class FortObject : MapObject {
    public MapObject icons;
    public Renderer healthRenderer;

    /// <summary>
    /// Starts at -1, outside the clamped 0–1 range, so the first value read always differs.
    /// </summary>
    private float lastHealthState = -1;

    public LocalDisease localDisease;

    public Animator animator;

    protected override void Update() {
        base.Update();

        if(healthRenderer != null && localDisease != null && healthRenderer.gameObject.activeSelf) {
            // Health over its maximum, clamped; 30 of 120 gives 0.25, and the material is written
            // only when this value changes.
            float state = Mathf.Clamp01(localDisease.fortHealth / localDisease.fortHealthMax);
            if(lastHealthState != state) {
                healthRenderer.material.SetFloat("_HealthState", state);
                lastHealthState = state;
            }

            if(animator != null && animator.isActiveAndEnabled) {
                // The attack animation runs while consumeFlag is above zero.
                animator.SetBool("Attack", localDisease.consumeFlag > 0);
            }
        }
    }

    public override void Initialise(bool initialState, CountryView parent) {
        country = parent;
        country.AttachFort(this);

        if (healthRenderer != null) {
            // Health always follows the first disease in the world's list.
            localDisease = country.GetCountry().GetLocalDisease(World.instance.diseases[0]);
            float state = Mathf.Clamp01(localDisease.fortHealth / localDisease.fortHealthMax);
            healthRenderer.material.SetFloat("_HealthState", state);
            lastHealthState = state;
        }

        StartCoroutine(CoSetState(initialState));
    }

    public override void SetState(bool state) {
        base.SetState(state);
        icons.SetState(state);
    }

    public override void SetScaleFactor(float factor) {
        icons.SetScaleFactor(factor);

        // Icons keep scaling while faded, but the fort itself stays flattened.
        if (isFaded)
            return;

        // Only z varies, so the fort grows in height from min at factor 0 to max at factor 1.
        float scaleFactor = min + factor * (max - min);
        Vector3 scale = Vector3.one;
        scale.z = scaleFactor;
        transform.localScale = scale;
    }

    protected override void EnterFadedState() {
        base.EnterFadedState();
        Vector3 scale = Vector3.one;
        scale.z = 0.001f;
        transform.localScale = scale;
    }

    public void Cleanup() {
        // Takes the fort out of the interface's scaled-object list so it no longer gets scale
        // calls.
        CInterfaceManager.instance.RemoveScaleObject(this);
    }
}
