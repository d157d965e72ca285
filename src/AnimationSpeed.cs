/*
 * Gives every state of the Animation component its own random speed between minAnimationSpeed and
 * maxAnimationSpeed, at Start and again whenever ChangeSpeed sets new bounds.
 */
using UnityEngine;

public class AnimationSpeed : MonoBehaviour {
    public float minAnimationSpeed = 0.5f;
    public float maxAnimationSpeed = 2.0f;

    private void Start()
    {
        SetSpeed();
    }

    public void ChangeSpeed(float min, float max)
    {
        minAnimationSpeed = min;
        maxAnimationSpeed = max;
        SetSpeed();
    }

    private void SetSpeed()
    {
        foreach (AnimationState a in GetComponent<Animation>())
        {
            a.speed = Random.Range(minAnimationSpeed, maxAnimationSpeed);
        }
    }
}
