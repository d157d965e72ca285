/*
 * Drives the 3D disease model in one camera view from the local player's disease state. Awake
 * collects the geometry objects and sizes the cure-layer array, and Initialise must run next to
 * fill that array. UpdateDiseaseGeometry reads the disease, lets SetDiseaseGeometry activate
 * exactly the matching model, then pushes evolution animations, shader factors and cure-layer
 * visibility onto it. The chosen model is shared through
 * CInterfaceManager.instance.selectedDiseaseGeometry, which other code also reads.
 */
using UnityEngine;

public class DiseaseCameraController : MonoBehaviour {
	[Header("Geometry")]
	public Animation[] diseaseGeometryAnimations; // might not be any
	public GameObject diseaseGeometryContainer;
	/// <summary>
	/// Filled in Awake with GetComponentsInChildren's default, so only children active at that
	/// moment are collected.
	/// </summary>
	DiseaseGeometry3D[] diseaseGeometry;
	public GameObject[] cureGeometry;
	/// <summary>
	/// Parallel to cureGeometry by index; entries stay null until Initialise or CleanUp fills them.
	/// </summary>
	DiseaseGeometryLayer[] cureGeometryLayers;
	public Renderer[] backgroundRenderers;
	[Space]
	public Renderer frozenPlaneRenderer;
	public Material[] defaultBackgroundMaterials;
	public Material frozenPlaneMaterial;
	public bool isCure;

	/// <summary>
	/// Count of evolved techs at the last update, used to choose an evolution or devolution
	/// animation; starting at 0, a first update with 3 techs plays "Evolution".
	/// </summary>
	int lastTechTotal = 0;

	void Awake() {
		diseaseGeometry = diseaseGeometryContainer.GetComponentsInChildren<DiseaseGeometry3D>();

		// Only sized here; the components are fetched later, so Initialise has to run before
		// UpdateDiseaseGeometry touches the layers.
		cureGeometryLayers = new DiseaseGeometryLayer[cureGeometry.Length];
	}

	public void Initialise() {
		for (int i = 0; i < cureGeometryLayers.Length; i++) {
			cureGeometryLayers[i] = cureGeometry[i].GetComponent<DiseaseGeometryLayer>();
			if (!isCure) {
				cureGeometryLayers[i].Hide();
			}
		}
	}

	public void SetCameraActive(bool b) {
		gameObject.SetActive(b);
	}

	public void CleanUp() {
		for (int i = 0; i < cureGeometryLayers.Length; i++) {
			// Layers are fetched again here, so CleanUp still works if Initialise never ran.
			cureGeometryLayers[i] = cureGeometry[i].GetComponent<DiseaseGeometryLayer>();
			cureGeometryLayers[i].HideNow();
		}

		if (!isCure) {
			for (int i = 0; i < diseaseGeometry.Length; i++) {
				diseaseGeometry[i].Cleanup();
			}
		}
	}

	public void UpdateDiseaseGeometry() {
		if (CInterfaceManager.instance.localPlayerDisease == null) {
			return;
		}
		
		Disease.EDiseaseType type = CInterfaceManager.instance.localPlayerDisease.diseaseType;
		// A non-empty model-type string overrides diseaseType; Enum.Parse is case-sensitive, and
		// on failure the error is logged and diseaseType is kept.
		if (!string.IsNullOrEmpty(CInterfaceManager.instance.localPlayerDisease.diseaseModelType)) {
			try {
				type = (Disease.EDiseaseType)System.Enum.Parse(typeof(Disease.EDiseaseType), CInterfaceManager.instance.localPlayerDisease.diseaseModelType);
			} catch (System.Exception exception) {
				Debug.LogError("Unable to parse diseaseModelType '" + CInterfaceManager.instance.localPlayerDisease.diseaseModelType + "' " + exception);
			}
		}

		SetDiseaseGeometry(type);

		// SetDiseaseGeometry leaves this null when no collected geometry matches the type.
		if (CInterfaceManager.instance.selectedDiseaseGeometry == null) {
			Debug.LogError("Disease Geometry is null!");
			return;
		}

		// Animations run only when the tech count changed and only in the non-cure view; recording
		// the new count means each change plays once.
		if (CInterfaceManager.instance.selectedDiseaseGeometry != null && CInterfaceManager.instance.localPlayerDisease.techEvolved.Count != lastTechTotal && !isCure) {
			if (lastTechTotal < CInterfaceManager.instance.localPlayerDisease.techEvolved.Count) {
				CInterfaceManager.instance.selectedDiseaseGeometry.PlayAnimation("Evolution");
			} else {
				CInterfaceManager.instance.selectedDiseaseGeometry.PlayAnimation("Devolution");
			}
				
			lastTechTotal = CInterfaceManager.instance.localPlayerDisease.techEvolved.Count;
		}

		if (!isCure) {
			// Percent values become 0–1 factors, e.g. 50 gives 0.5; mesh morph is evoPointsSpent /
			// 360 clamped, so 180 gives 0.5 and 500 gives 1.
			CInterfaceManager.instance.selectedDiseaseGeometry.SetInfectivity(CInterfaceManager.instance.localPlayerDisease.globalInfectiousnessMax / 100.0f);
			CInterfaceManager.instance.selectedDiseaseGeometry.SetSeverity(CInterfaceManager.instance.localPlayerDisease.globalSeverityMax / 100.0f);
			CInterfaceManager.instance.selectedDiseaseGeometry.SetMeshMorph(Mathf.Clamp01(CInterfaceManager.instance.localPlayerDisease.evoPointsSpent / 360f));
		}

		// The cure layers are shown while the disease's cureFlag is set and hidden otherwise.
		for (int i = 0; i < cureGeometry.Length; i++) {
			if (isCure) {
				if (CInterfaceManager.instance.localPlayerDisease.cureFlag) {
					cureGeometryLayers[i].Show();
				}
				else {
					cureGeometryLayers[i].Hide();
				}
			}
			else {
				if (CInterfaceManager.instance.localPlayerDisease.cureFlag) {
					cureGeometryLayers[i].Show();
				}
				else {
					cureGeometryLayers[i].Hide();
				}
			}
		}
	}

	public void SetDiseaseGeometry(Disease.EDiseaseType type) {
		// FAKE_NEWS has no model of its own and borrows the BACTERIA geometry.
		if (type == Disease.EDiseaseType.FAKE_NEWS) {
			type = Disease.EDiseaseType.BACTERIA;
		}

		if (type == Disease.EDiseaseType.CURE) {
			if (CInterfaceManager.instance.localPlayerDisease != null) {
				// A cure game shows the disease type that its cure scenario maps to, or BACTERIA
				// when there is no local disease yet.
				type = CGameManager.GetCureDiseaseType(CInterfaceManager.instance.localPlayerDisease.cureScenario);
			}
			else {
				type = Disease.EDiseaseType.BACTERIA;
			}
		}

		// Clearing first means a type with no match leaves the selection null rather than pointing
		// at a stale model.
		CInterfaceManager.instance.selectedDiseaseGeometry = null; // bye bye old local "selectedDiseaseGeometry";

		for (int i = 0; i < diseaseGeometry.Length; i++) {
			// Every non-matching model is deactivated, so at most one stays visible; if two share
			// a type, the later one ends up selected.
			if (diseaseGeometry[i].type == type) {
				CInterfaceManager.instance.selectedDiseaseGeometry = diseaseGeometry[i];

				CInterfaceManager.instance.selectedDiseaseGeometry.gameObject.SetActive(true);

				if (isCure && CInterfaceManager.instance != null) {
					CInterfaceManager.instance.selectedDiseaseGeometry.ShowAllLayers();
				}

				if (backgroundRenderers.Length > 0) {
					Material[] materials = CInterfaceManager.instance.selectedDiseaseGeometry.backgroundMaterials;
					// Exactly three materials are required, otherwise the defaults are used;
					// backgroundRenderers is indexed into this array, so it must not hold more
					// entries than the chosen materials.
					if (materials.Length != 3) {
						materials = defaultBackgroundMaterials;
					}
					for (int y = 0; y < backgroundRenderers.Length; y++) {
						backgroundRenderers[y].sharedMaterial = materials[y];
					}
				}

				if (frozenPlaneRenderer != null) {
					bool useFrozenRenderPlane = CInterfaceManager.instance.selectedDiseaseGeometry.useFrozenRenderPlane;
					// The frozen plane takes the place of the third background renderer, so index
					// 2 must exist whenever frozenPlaneRenderer is assigned.
					backgroundRenderers[2].gameObject.SetActive(!useFrozenRenderPlane);
					frozenPlaneRenderer.gameObject.SetActive(useFrozenRenderPlane);
				}

				CInterfaceManager.instance.UpdateDiseaseBackgroundColour();
			}
			else {
				diseaseGeometry[i].gameObject.SetActive(false);
			}
		}
	}
}
