/*
 * Sets the viewport of every listed camera so the picture keeps the targetAspect ratio, with bars
 * above and below or at the sides. The viewport is recomputed on Awake and whenever Update sees
 * the screen size change.
 */
using UnityEngine;

public class Letterbox : MonoBehaviour
{
    public Vector2 targetAspect;
    public Camera[] cameras;

    private float lastWidth;
    private float lastHeight;

	private void Awake()
	{
        Resize();
	}

    private void Resize()
    {
        var aspect = targetAspect.x / targetAspect.y;
        var curAspect = ((float)Screen.width) / ((float)(Screen.height));
        lastWidth = Screen.width;
        lastHeight = Screen.height;

        // E.g. a 16:9 target on a 4:3 screen gives 0.75, so height is 0.75 and y is 0.125.
        float viewRatio = curAspect / aspect;
        Rect rect = new Rect(0, 0, 1, 1);

        if (viewRatio < 1)
        {
            rect.height = viewRatio;
            rect.y = (1 - viewRatio) / 2;
        }
        else
        {
            viewRatio = 1 / viewRatio;

            rect.width = viewRatio;
            rect.x = (1 - viewRatio) / 2;
        }

        foreach (var camera in cameras)
        {
            camera.rect = rect;
        }        
    } 

	private void Update()
	{
        if (lastWidth != Screen.width || lastHeight != Screen.height)
        {
            Resize();
        }
	}
}
