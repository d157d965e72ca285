/*
 * Caches its TweenAlpha and hides its own object on Awake.
 */
using UnityEngine;

public class HighlightUI : MonoBehaviour
{
    TweenAlpha tween;
    void Awake()
    {
        tween = GetComponent<TweenAlpha>();
        gameObject.SetActive(false);
    }
}
