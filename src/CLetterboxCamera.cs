/*
 * Applies a saved fullscreen resolution at startup and fits every listed camera's viewport to a
 * centred 16:9 area, letterboxing or pillarboxing the rest. SetScale recomputes viewports from the
 * current screen size, SetResolution parses and stores a new size, and Update reruns SetScale
 * whenever the screen size differs from the last one recorded.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class CLetterboxCamera : MonoBehaviour
{
    public static CLetterboxCamera instance;

    public const int MIN_HEIGHT = 600;
    public const int MIN_WIDTH = 800;
    public List<Camera> cameras;

    protected float targetResWidth;
    protected float targetResHeight;

    private void Awake()
    {
        instance = this;

        // Falls back to 800x600 when no size has been saved.
        targetResWidth = PlayerPrefs.GetInt("screen_width", MIN_WIDTH);
        targetResHeight = PlayerPrefs.GetInt("screen_height", MIN_HEIGHT);
        Screen.SetResolution((int)targetResWidth, (int)targetResHeight, true);

        SetScale();
    }

    public void SetScale()
    {
        // The stored size is replaced by the actual screen size, so Update calls SetScale again
        // only after the screen changes.
        targetResWidth = Screen.width;
        targetResHeight = Screen.height;

        float targetAspect = 16.0f / 9.0f;

        // determine the game window's current aspect ratio
        float windowaspect = (1.0f * targetResWidth) / targetResHeight;

        // current viewport height should be scaled by this amount
        float scaleheight = windowaspect / targetAspect;

        for (int i = 0; i < cameras.Count; i++)
        {
            Rect oRect = new Rect(0f, 0f, 1f, 1f);

            // Example: 1280x1024 gives aspect 1.25 and scale 0.703, so the viewport is 0.703 high
            // from y 0.148 with bars above and below; 2560x1080 gives scale 1.333, width 0.75 and
            // x 0.125 with bars at the sides.
            if (scaleheight < 1.0f)
            {
                oRect.height = scaleheight;
                oRect.y = (1.0f - scaleheight) / 2.0f;
            }
            else
            {
                float scalewidth = 1.0f / scaleheight;
                oRect.width = scalewidth;
                oRect.x = (1.0f - scalewidth) / 2.0f;
            }
            cameras[i].rect = oRect;
        }
    }

    public bool SetResolution(string resolutionString)
    {
        // Expects "WIDTHxHEIGHT" such as "1920x1080"; extra parts or non-integers return false and
        // change nothing.
        string[] strRes = resolutionString.Split('x');

        int width, height;
        if (strRes.Length == 2 && int.TryParse(strRes[0],out width) && int.TryParse(strRes[1],out height))
        {
            targetResWidth = width;
            targetResHeight = height;
            Screen.SetResolution((int)targetResWidth, (int)targetResHeight, true);

            PlayerPrefs.SetInt("screen_width", width);
            PlayerPrefs.SetInt("screen_height", height);

            SetScale();
            return true;
        }

        return false;
    }

    public float GetWidth()
    {
        return targetResWidth;
    }
    public float GetHeight()
    {
        return targetResHeight;
    }

    void Update()
    {
        if (targetResWidth != Screen.width || targetResHeight != Screen.height)
        {
            SetScale();
        }
    }
}
