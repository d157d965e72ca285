/*
 * Drives the country picture and its colour grading. UpdateCountryState picks a texture set and
 * layout for a country, and LUTs for the local player's disease type. Update then sweeps the
 * colour blend inside a band and sways and scales the picture each frame. Awake builds the id and
 * disease-type lookups, stores the static instance and applies the null-country defaults. It must
 * run before anyone calls UpdateCountryState, which reads those lookups and the effect.
 * UpdateCountryState writes the fade band and the current* layout values that Update reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps a store of the designed textures and iterates through them when disaster status changes.
/// We use 7 statuses: Healthy, 5 stages of zombification, dead.
/// </summary>
public class CountryStateCamera : MonoBehaviour
{
	/// <summary>
	/// Set in Awake only while playing; if several exist, the last one to wake wins.
	/// </summary>
	public static CountryStateCamera instance;

	[System.Serializable]
	public class CountryImageDefinition
	{
		public string countryID;
		/// <summary>
		/// Indexed by country state. UpdateCountryState clamps the state to this length, so a
		/// shorter array repeats its last texture for higher states.
		/// </summary>
		public Texture[] textures;
		public Vector2 hudScreenOffset;
		public Vector2 countryScreenOffset;
		public Vector3 animationSpeed;
		public Vector3 animationAmount;

		[Header("Camera Controls")]
		public bool useDefaultControls = true;
		public Vector2 hudScreenScale = Vector2.one;
		public Vector2 countryScreenScale = Vector2.one;
	}

	[System.Serializable]
	public class DiseaseColourDefinition
	{
		public Disease.EDiseaseType diseaseType;
		/// <summary>
		/// Healthy is the LUT for states below 6 and dead for 6 and above; infected is always the
		/// blend-target LUT.
		/// </summary>
		public Texture2D healthyTexture;
		public Texture2D deadTexture;
		public Texture2D infectedTexture;

	}

	public CountryImageDefinition[] countryImageDefinitions;
	public CountryImageDefinition defaultImageDefinition;

	public DiseaseColourDefinition[] diseaseColourDefinitions;
	public DiseaseColourDefinition defaultDiseaseDefinition;
	private IDictionary<string, CountryImageDefinition> mpLookup = new Dictionary<string, CountryImageDefinition> ();
	private IDictionary<Disease.EDiseaseType, DiseaseColourDefinition> mpDiseaseLookup = new Dictionary<Disease.EDiseaseType, DiseaseColourDefinition> ();
	private AmplifyColorEffect amplifyEffect;

	public string[] animations;
	/// <summary>
	/// fadeLevels, fadeAnimationAmount, glassTextures and glassBumpMaps are all indexed by the
	/// clamped state, so each needs an entry for every texture index any definition can yield.
	/// </summary>
	public float[] fadeLevels;
	public float fadeAnimationSpeed = 0.2f;
	public Texture[] maskTexture;
	/// <summary>
	/// A negative amount is allowed, because UpdateCountryState swaps the bounds so the band still
	/// runs from low to high.
	/// </summary>
	public float[] fadeAnimationAmount;

	/// <summary>
	/// Sign of the fade sweep in Update; it flips at each end of the band.
	/// </summary>
	int direction = 1;

	public Renderer baseImage;
	public Renderer glassImage;
	public Renderer noiseImage;
	public Renderer scanImage;

	public Texture[] glassTextures;
	public Texture[] glassBumpMaps;

	public bool animateImage
	{
		get;
		set;
	}

	public bool countryScreenIsActive
	{
		get;
		set;
	}

	[Header("Camera Controls")]
	public Vector2 hudScreenScale = Vector2.one;
	public Vector2 currentHudScreenScale
	{
		get;
		set;
	}

	public Vector2 hudScreenOffset = new Vector2();
	public Vector2 currentHudScreenOffset
	{
		get;
		set;
	}

	public Vector2 countryScreenScale = Vector2.one;
	public Vector2 currentCountryScreenScale
	{
		get;
		set;
	}

	public Vector2 countryScreenOffset = new Vector2();
	public Vector2 currentCountryScreenOffset
	{
		get;
		set;
	}

	public Vector3 animationSpeed = new Vector3();
	public Vector3 currentAnimationSpeed
	{
		get;
		set;
	}

	public Vector3 animationAmount = new Vector3();
	public Vector3 currentAnimationAmount
	{
		get;
		set;
	}

	/// <summary>
	/// Band that Update sweeps the blend through; equal bounds stop the sweep.
	/// </summary>
	private float minLevel;
	private float maxLevel;
	private float currentLevel;
	/// <summary>
	/// Only set when baseImage has a parent; without one, Update never moves or scales the picture.
	/// </summary>
	private Transform baseImageParent;

	void Awake()
	{

		if( Application.isPlaying ) {
			instance = this;

			for( int i = 0; i < countryImageDefinitions.Length; i++ ) {
				mpLookup[countryImageDefinitions[i].countryID] = countryImageDefinitions[i];
			}

			for( int i = 0; i < diseaseColourDefinitions.Length; i++ ) {
				mpDiseaseLookup[diseaseColourDefinitions[i].diseaseType] = diseaseColourDefinitions[i];
			}

			amplifyEffect = GetComponent<AmplifyColorEffect>();
			// Applies state 0 and the default definitions so the effect and textures start out
			// configured.
			UpdateCountryState( null );

			if( baseImage != null && baseImage.transform.parent != null ) {
				baseImageParent = baseImage.transform.parent;
			}
		}
	}

	void Update()
	{
		// The blend ping-pongs across the band. For example, a band of 0.2 to 0.5 at speed 0.2
		// takes 1.5 seconds each way and reverses when it passes either end.
		if( minLevel != maxLevel ) {
			currentLevel += direction * Time.deltaTime * fadeAnimationSpeed;
			if( currentLevel > maxLevel ) {
				direction = -1;
				currentLevel = maxLevel;
			}

			if( currentLevel < minLevel ) {
				currentLevel = minLevel;
				direction = 1;
			}

			amplifyEffect.BlendAmount = currentLevel;
		}

		if( animateImage && baseImageParent != null ) {
			// Position sways around the country-screen offset by half the amount on each axis,
			// with sine on x and cosine on y.
			float xAnim = currentCountryScreenOffset.x + ( Mathf.Sin( Time.time * currentAnimationSpeed.x ) * currentAnimationAmount.x ) * 0.5f;
			float yAnim = currentCountryScreenOffset.y + ( Mathf.Cos( Time.time * currentAnimationSpeed.y ) * currentAnimationAmount.y ) * 0.5f;
			// zAnim runs from 0.5 to 1.5 times amount.z. An amount of 0.1 therefore adds between
			// 0.05 and 0.15 to both scale axes, so the picture never drops below its base scale.
			float zAnim = ( Mathf.Sin( Time.time * currentAnimationSpeed.z ) * currentAnimationAmount.z ) * 0.5f + currentAnimationAmount.z;

			Vector3 scale = new Vector3( currentCountryScreenScale.x, currentCountryScreenScale.y, 1 );

			baseImageParent.localScale = scale + new Vector3( zAnim, zAnim, 0 );
			// Assigning a Vector2 sets the local z to 0.
			baseImageParent.localPosition = new Vector2( xAnim, yAnim );
		}
	}



	public void UpdateCountryState( Country c )
	{
		// A null country means state 0 with the default image definition; otherwise CountryView
		// decides the state.
		int state = c == null ? 0 : CountryView.GetCountryState( c );

		CountryImageDefinition imageDefinition = defaultImageDefinition;
		if( c != null && mpLookup.ContainsKey( c.id ) ) {
			imageDefinition = mpLookup[c.id];
		}

		DiseaseColourDefinition diseaseDefinition = defaultDiseaseDefinition;
		// Falls back to the default colours when there is no interface manager, no local disease,
		// or no entry for that disease type.
		if( CInterfaceManager.instance && CInterfaceManager.instance.localPlayerDisease != null && mpDiseaseLookup.ContainsKey( CInterfaceManager.instance.localPlayerDisease.diseaseType ) ) {
			diseaseDefinition = mpDiseaseLookup[CInterfaceManager.instance.localPlayerDisease.diseaseType];
		}

		// For example, state 5 with 3 textures becomes 2, and a negative state becomes 0.
		state = Mathf.Clamp( state, 0, imageDefinition.textures.Length - 1 );

		baseImage.material.mainTexture = imageDefinition.textures[state];

		if( imageDefinition.useDefaultControls ) {
			currentHudScreenScale = hudScreenScale;
			currentHudScreenOffset = hudScreenOffset;

			currentCountryScreenScale = countryScreenScale;
			currentCountryScreenOffset = countryScreenOffset;

			currentAnimationSpeed = animationSpeed;
			currentAnimationAmount = animationAmount;
		}
		else {
			currentHudScreenScale = imageDefinition.hudScreenScale;
			currentHudScreenOffset = imageDefinition.hudScreenOffset;

			currentCountryScreenScale = imageDefinition.countryScreenScale;
			currentCountryScreenOffset = imageDefinition.countryScreenOffset;

			currentAnimationSpeed = imageDefinition.animationSpeed;
			currentAnimationAmount = imageDefinition.animationAmount;

		}

		minLevel = fadeLevels[state];
		// For example, a level of 0.6 with an amount of -0.2 gives 0.6 and 0.4, which the check
		// below swaps into a band of 0.4 to 0.6.
		maxLevel = fadeLevels[state] + fadeAnimationAmount[state];

		if( maxLevel < minLevel ) {
			minLevel = maxLevel;
			maxLevel = fadeLevels[state];
		}

		// Keeps the running blend value instead of resetting it, so a state change carries on the
		// sweep from the nearest edge of the new band.
		currentLevel = Mathf.Clamp( currentLevel, minLevel, maxLevel );
		amplifyEffect.BlendAmount = currentLevel;

		// The switch to the dead LUT happens at a fixed state of 6, not at a point taken from the
		// texture count.
		if( state < 6 )
			amplifyEffect.LutTexture = diseaseDefinition.healthyTexture;
		else
			amplifyEffect.LutTexture = diseaseDefinition.deadTexture;

		amplifyEffect.LutBlendTexture = diseaseDefinition.infectedTexture;

		// A null glass entry hides the glass layer for that state. Otherwise the texture and bump
		// map are set before the layer is shown.
		if( glassTextures[state] == null ) {
			glassImage.gameObject.SetActive( false );
		}
		else {
			glassImage.material.mainTexture = glassTextures[state];
			glassImage.material.SetTexture( "_BumpMap", glassBumpMaps[state] );
			glassImage.gameObject.SetActive( true );
		}

	}
}
