/*
 * Assigns renderTextureMaterial to this object's UITexture when it awakes.
 */
using UnityEngine;

public class RenderTextureFinder : MonoBehaviour {

    public Material renderTextureMaterial;

    void Awake()
    {
        GetComponent<UITexture>().material = renderTextureMaterial;
    }

}
