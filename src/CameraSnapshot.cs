/*
 * While Left Shift is held and S is pressed, copies the source RenderTexture into a Texture2D,
 * encodes it as PNG and writes it to a numbered file in the screenshots folder under the data
 * path. ssn increases after each capture.
 */
using System.IO;
using UnityEngine;

public class CameraSnapshot : MonoBehaviour
{
    int ssn;

    public RenderTexture source;

    void Awake()
    {
        ssn = 0;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.S))
        {
            
            if (source == null) return;

            RenderTexture prevRenderTexture = RenderTexture.active;

            // ReadPixels reads from whichever render texture is active, so the source is made
            // active for the copy.
            RenderTexture.active = source;

            Texture2D snapshot = new Texture2D(source.width, source.height, TextureFormat.ARGB32, false);

            Rect regionToReadFrom = new Rect(0, 0, source.width, source.height);

            snapshot.ReadPixels(regionToReadFrom, 0, 0);
            snapshot.Apply();

            byte[] bytes = snapshot.EncodeToPNG();

            File.WriteAllBytes(Application.dataPath + "/screenshots/screenshot_" + ssn + ".png", bytes);

            Debug.Log("snapshot sucess: " + Application.dataPath + "/screenshots/screenshot_" + Random.Range(0, 1024) + ssn + ".png");
            ssn++;

            // The previously active render texture is restored, and the temporary texture is
            // destroyed.
            RenderTexture.active = prevRenderTexture;

            Destroy(snapshot);

        }
    }
}
