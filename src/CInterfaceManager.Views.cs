using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map's country views and what they show: the selected countries (the local player's, the
/// other player's final and intended start), highlights, the HUD's human or ape tab, the disease
/// model of the setup and disease screens, and the cameras' render textures.
/// </summary>
public partial class CInterfaceManager
{
	/// <summary>The layers of the countries' shapes, for rays against the land (hordes stop at the coast).</summary>
	public LayerMask countryLayer;

	/// <summary>The camera that looks at the world map.</summary>
	public Camera mpWorldCamera;

	/// <summary>Cameras that draw into render textures; a change of screen mode must not lose them.</summary>
	public List<Camera> renderTextureCameras = new List<Camera>();

	/// <summary>The camera of the disease model (setup and disease screens); it picks the model for a disease type.</summary>
	[Header("Disease model")]
	public DiseaseCameraController diseaseCamera;

	/// <summary>The disease model shown now; the disease camera sets it.</summary>
	[System.NonSerialized]
	public DiseaseGeometry3D selectedDiseaseGeometry;

	/// <summary>The animations that hide the model while it is swapped for another type; may be empty.</summary>
	public Animation[] diseaseGeometryAnimations = new Animation[0];

	/// <summary>The authority icon of the cure mode's difficulty screen.</summary>
	public AuthorityIconController authorityIconControllerRef;

	private readonly Dictionary<string, CountryView> countryViews = new Dictionary<string, CountryView>();

	private WorldMapController viewsController;

	private int viewsChildCount = -1;

	private readonly Dictionary<Camera, RenderTexture> bufferedRenderTextures = new Dictionary<Camera, RenderTexture>();

	/// <summary>The disease type whose units the highlights are about (SIMIAN_FLU: the apes); null for the humans.</summary>
	private Disease.EDiseaseType? highlightMode;

	private bool diseaseCameraReady;

	/// <summary>The country the local player selected (the context bar and country screen show it).</summary>
	public CountryView SelectedCountryView { get; set; }

	/// <summary>The country the other player chose to start in.</summary>
	public CountryView P2SelectedCountryView { get; set; }

	/// <summary>The country the other player is about to choose to start in.</summary>
	public CountryView P2IntentSelectedCountryView { get; set; }

	/// <summary>The country under the pointer, if any.</summary>
	public CountryView HoverCountry { get; set; }

	/// <summary>Whether the HUD shows the humans or (Simian Flu) the apes.</summary>
	public EHudTabMode TabMode { get; set; }

	#region Country views

	/// <summary>The view of the country with this id (a child of WorldMapController named after it), or null.</summary>
	public CountryView GetCountryView(string countryID)
	{
		if (string.IsNullOrEmpty(countryID))
		{
			return null;
		}
		EnsureCountryViews();
		CountryView view;
		if (countryViews.TryGetValue(countryID, out view) && view != null)
		{
			return view;
		}
		return null;
	}

	/// <summary>Looks the country views up again when the map or its children changed.</summary>
	private void EnsureCountryViews()
	{
		WorldMapController map = WorldMapController.instance;
		if (map != viewsController || (map != null && map.transform.childCount != viewsChildCount))
		{
			RefreshCountryViews();
		}
	}

	/// <summary>Looks the country views up again among WorldMapController's children.</summary>
	private void RefreshCountryViews()
	{
		countryViews.Clear();
		viewsController = WorldMapController.instance;
		viewsChildCount = -1;
		if (viewsController == null)
		{
			return;
		}
		Transform map = viewsController.transform;
		viewsChildCount = map.childCount;
		for (int i = 0; i < map.childCount; i++)
		{
			CountryView view = map.GetChild(i).GetComponent<CountryView>();
			if (view != null)
			{
				countryViews[view.countryID] = view;
			}
		}
	}

	/// <summary>Shows the overlay of the state on the country.</summary>
	public void SetCountryHighlight(CountryView countryView, CountryView.EOverlayState state)
	{
		if (countryView != null)
		{
			countryView.SetOverlayState(state);
		}
	}

	/// <summary>
	/// Redraws every country's highlight from the selections: the other player's choice before
	/// their intended one, before the local player's selection.
	/// </summary>
	public void SetCountryHighlights()
	{
		EnsureCountryViews();
		foreach (CountryView view in countryViews.Values)
		{
			if (view == null)
			{
				continue;
			}
			CountryView.EOverlayState state = CountryView.EOverlayState.OFF;
			if (view == P2SelectedCountryView)
			{
				state = CountryView.EOverlayState.P2;
			}
			else if (view == P2IntentSelectedCountryView)
			{
				state = CountryView.EOverlayState.P2_INTENT;
			}
			else if (view == SelectedCountryView)
			{
				state = CountryView.EOverlayState.SELECTED;
			}
			SetCountryHighlight(view, state);
		}
	}

	/// <summary>The highlights are about the units of this disease type (SIMIAN_FLU: the apes).</summary>
	public void SetHighlightMode(Disease.EDiseaseType type)
	{
		highlightMode = type;
	}

	/// <summary>The highlights are about the humans again.</summary>
	public void SetHighlightMode()
	{
		highlightMode = null;
	}

	#endregion

	#region Disease model

	/// <summary>Shows the disease model of the type (the setup screens preview the chosen type).</summary>
	public void SetDiseaseGeometry(Disease.EDiseaseType type)
	{
		if (diseaseCamera != null)
		{
			diseaseCamera.SetDiseaseGeometry(type);
		}
	}

	/// <summary>How far the disease's creation is (0 while it is being set up, 1 once it is made): the model's colours follow it.</summary>
	public void SetDiseaseCreationProgress(float progress)
	{
		if (selectedDiseaseGeometry != null)
		{
			selectedDiseaseGeometry.SetDiseaseCreationProgress(progress);
		}
	}

	/// <summary>The disease camera's background takes the shown model's background colour.</summary>
	public void UpdateDiseaseBackgroundColour()
	{
		if (selectedDiseaseGeometry == null || diseaseCamera == null)
		{
			return;
		}
		Camera camera = diseaseCamera.GetComponent<Camera>();
		if (camera != null)
		{
			camera.backgroundColor = selectedDiseaseGeometry.backgroundColour;
		}
	}

	/// <summary>The model follows the local player's disease: its type, evolutions, infectivity and severity.</summary>
	private void UpdateDiseaseModel()
	{
		if (diseaseCamera != null && diseaseCameraReady && localPlayerDisease != null && selectedDiseaseGeometry != null)
		{
			diseaseCamera.UpdateDiseaseGeometry();
		}
	}

	#endregion

	#region Render textures

	/// <summary>
	/// Before the screen mode changes: the cameras let go of their render textures, which are
	/// released, so the change can't leave them broken.
	/// </summary>
	public void BufferRenderTextures()
	{
		foreach (Camera camera in renderTextureCameras)
		{
			if (camera == null || camera.targetTexture == null)
			{
				continue;
			}
			RenderTexture texture = camera.targetTexture;
			bufferedRenderTextures[camera] = texture;
			camera.targetTexture = null;
			texture.Release();
		}
	}

	/// <summary>After the screen mode changed: the render textures are made again and given back to their cameras.</summary>
	public void RestoreRenderTextures()
	{
		foreach (KeyValuePair<Camera, RenderTexture> pair in bufferedRenderTextures)
		{
			if (pair.Key == null || pair.Value == null)
			{
				continue;
			}
			if (!pair.Value.IsCreated())
			{
				pair.Value.Create();
			}
			pair.Key.targetTexture = pair.Value;
		}
		bufferedRenderTextures.Clear();
	}

	#endregion
}
