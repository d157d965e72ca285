/*
 * Map marker that shows a vampire's flight range, sized by a radius and not by zoom.
 */
using UnityEngine;
public class VampireFlightRadiusObject : MapObject
{
    public Transform radiusObject;

    public void Remove()
    {
        Cleanup();
        Destroy(gameObject);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void SetFlightRadius (float f)
    {
        // A radius f gives a uniform scale of 1.4 times f.
        radiusObject.localScale = Vector3.one * f * 1.4f;
    }

    public override void SetScaleFactor(float factor)
    {
        // Always passes 1, so zooming never changes its size.
        base.SetScaleFactor(1);
    }

    public void Cleanup()
    {
        CInterfaceManager.instance.RemoveScaleObject(this);
    }
}
