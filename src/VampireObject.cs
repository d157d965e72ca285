/*
 * Shows a vampire on the map. It attaches itself to the view of the vampire's current country,
 * shows health through a material float, and is active only while the vampire has a country.
 * Initialise sets it up and schedules one UpdateVampire a frame later; UpdateVampire can be called
 * again to follow changes in country and health. SetScaleFactor adjusts child transforms for zoom
 * and pushes the marker sideways off nearby fort, castle, vampire or lab markers registered with
 * the interface manager.
 */
using UnityEngine;
using System.Collections;
public class VampireObject : ScaleObject
{
    public MapObject mapObject;
    public GameObject[] activeObjects;
    public GameObject[] destroyedObjects;
    public GameObject scaleObject;
    public TweenScale tweenScale;
    public GameObject explosionObject;
    public float leafEmitterTimeout = 2.5f;
	public ParticleSystem leafParticles;
    public Renderer healthRenderer;
    public Vampire vampire;    
    public AnimationCurve objectScaleCurve;

    public Transform[] zoomTransforms;
    public Transform[] zoomTransformOrigin;
    public Transform[] zoomTransformTarget;
    public Transform offsetPosition;

    private CountryView lastParent;

    void OnEnable ()
    {
        tweenScale.PlayForward();
    }

    void OnDisable()
    {
        // A pending CoUpdateVampire is dropped if the object is disabled before its frame comes.
        StopAllCoroutines();
    }

    public void Remove()
    {
        Cleanup();
        Destroy(gameObject);
    }

    public void Initialise(Vampire vampire)
    {
        this.vampire = vampire;

        if (vampire.currentCountry != null)
        {
            lastParent = CInterfaceManager.instance.GetCountryView(vampire.currentCountry.id);
            lastParent.AttachVampire(this);
        }

        float healthFactor = Mathf.Clamp01(vampire.vampireHealth / vampire.vampireHealthMax);
        // Initialise bends the health ratio by a power of 1.2, so half health gives about 0.435;
        // UpdateVampire later writes the plain ratio.
        healthFactor = Mathf.Pow(healthFactor, 1.2f);

        healthRenderer.material.SetFloat("_HealthState", healthFactor);
        lastHealthState = healthFactor;

        explosionObject.SetActive(false);

        StartCoroutine(CoUpdateVampire());
    }

    float lastHealthState = -1;

    public void UpdateVampire ()
    {
        if (vampire.vampireHealth <= 0)
        {
            // Destroy takes effect at the end of the frame, so the rest of this method still runs.
            Remove();

            if (CSoundManager.instance)
            {
                CSoundManager.instance.PlaySFX("vampire_died", false, 1f);
            }
        }

        if (vampire.currentCountry != null)
        {
            // Reattaches only when the country changed or there is no parent yet.
            if (lastParent == null || lastParent.countryID != vampire.currentCountry.id)
            {
                lastParent = CInterfaceManager.instance.GetCountryView(vampire.currentCountry.id);
                lastParent.AttachVampire(this);
            }

            float healthFactor = Mathf.Clamp01(vampire.vampireHealth / vampire.vampireHealthMax);

            // The material is written only when the value changes.
            if (lastHealthState != healthFactor)
            {
                healthRenderer.material.SetFloat("_HealthState", healthFactor);
                lastHealthState = healthFactor;
            }
        }
        else lastParent = null;

        gameObject.SetActive(vampire.currentCountry != null);
    }

    IEnumerator CoUpdateVampire ()
    {
        yield return null;

        UpdateVampire();
    }

    public override void SetScaleFactor(float factor)
    {
        mapObject.SetScaleFactor(factor);
        // The zoom blend runs opposite to factor: factor 0 evaluates the curve at 1.
        float zoomFactor = objectScaleCurve.Evaluate(1 - factor);

        for (int i = 0; i < zoomTransforms.Length; i++)
        {
            zoomTransforms[i].localPosition = Vector3.Lerp(zoomTransformOrigin[i].localPosition, zoomTransformTarget[i].localPosition, zoomFactor);
            zoomTransforms[i].localRotation = Quaternion.Lerp(zoomTransformOrigin[i].localRotation, zoomTransformTarget[i].localRotation, zoomFactor);
            zoomTransforms[i].localScale = Vector3.Lerp(zoomTransformOrigin[i].localScale, zoomTransformTarget[i].localScale, zoomFactor);
        }

        // Only the z axis is scaled, from min at factor 0 to max at factor 1.
        float scale = min + (factor * (max - min));
        Vector3 scaleVec = Vector3.one;
        scaleVec.z = scale;

        scaleObject.transform.localScale = scaleVec;

        float offsetDist = 0.65f;
        Vector3 offsetPos = Vector3.zero;

        for (int i = 0; i < CInterfaceManager.instance.mpScaleObjects.Count; ++i)
        {
            ScaleObject obj = CInterfaceManager.instance.mpScaleObjects[i];

            // offsetDist halves at every VampireObject entry, this one included, and the smaller
            // value carries over to all later entries.
            if (obj is FortObject || obj is CastleObject || obj is VampireObject || obj is ApeLabObject)
            {
                if (obj is VampireObject)
                    offsetDist /= 2;

                if (obj != this)
                {
                    Vector3 vVec = transform.position - obj.transform.position;
                    vVec.z = 0;

                    // Two markers overlap when both the x and y gaps are under offsetDist. The
                    // push is along x only, away from the other marker, by the shortfall: a gap of
                    // -0.25 with offsetDist 0.65 gives -0.4.
                    if (Mathf.Abs(vVec.y) < offsetDist && Mathf.Abs(vVec.x) < offsetDist)
                    {
                        if (vVec.x < 0)
                        {
                            offsetPos += new Vector3(-(offsetDist - Mathf.Abs(vVec.x)), 0, 0);
                        }
                        else
                        {
                            offsetPos += new Vector3((offsetDist - Mathf.Abs(vVec.x)), 0, 0);
                        }
                    }
                }
            }
        }

        // The offset is full at factor 0 and gone at 1. At 0.5 about 62 percent remains, since
        // 0.5^1.4 is about 0.38.
        offsetPosition.localPosition = Vector3.Lerp(offsetPos, Vector3.zero, Mathf.Pow(factor, 1.4f));
    }

    public void Cleanup()
    {
        CInterfaceManager.instance.RemoveScaleObject(this);
    }

}
