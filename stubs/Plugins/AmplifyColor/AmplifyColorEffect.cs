// Stand-in for Amplify Color's AmplifyColorEffect camera component: holds the colour-grading lookup textures and blend; nothing is rendered.
using UnityEngine;

public partial class AmplifyColorEffect : MonoBehaviour
{
	/// <summary>0 shows LutTexture, 1 shows LutBlendTexture, values between mix them.</summary>
	public float BlendAmount;
	public Texture LutTexture;
	public Texture LutBlendTexture;
}
