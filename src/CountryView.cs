using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One country on the world map: a child of WorldMapController whose GameObject name is the
/// country's id. It draws the country's selection overlay and infection state, holds the
/// objects placed on it (fort, nexus, vampires, disease trails) and plays the ability effects.
/// A click on it goes to the active map screen.
/// </summary>
public class CountryView : MonoBehaviour
{
	/// <summary>
	/// The highlight of the country: none, the local player's selection, or the other player's
	/// final or intended start country.
	/// </summary>
	public enum EOverlayState
	{
		OFF,
		SELECTED,
		P2,
		P2_INTENT
	}

	/// <summary>
	/// An effect's prefabs: one for the local player's disease and one for the other disease. An
	/// unset 'other' uses 'mine'.
	/// </summary>
	[System.Serializable]
	public class EffectPrefabs
	{
		public GameObject mine;

		public GameObject other;
	}

	/// <summary>Where planes and missiles leave and land; the view's own position when unset.</summary>
	public GameObject mpAirport;

	/// <summary>
	/// The multiplayer disease trails that start or end here; each trail adds itself.
	/// </summary>
	public List<MPVehicleDiseaseTrail> mpVehicleDiseaseTrails = new List<MPVehicleDiseaseTrail>();

	[Header("Overlays")]
	public GameObject selectedOverlay;

	public GameObject p2Overlay;

	public GameObject p2IntentOverlay;

	/// <summary>The country's shape; it takes stateMaterials[state] when the state changes.</summary>
	[Header("Infection state")]
	public Renderer countryRenderer;

	/// <summary>One material per state of GetCountryState, healthy first; may be empty.</summary>
	public Material[] stateMaterials = new Material[0];

	[Header("Effects")]
	public GameObject spreadWavePrefab;

	public EffectPrefabs immuneShockEffect = new EffectPrefabs();

	public EffectPrefabs benignMimicEffect = new EffectPrefabs();

	public EffectPrefabs infectBoostEffect = new EffectPrefabs();

	public EffectPrefabs lethalBoostEffect = new EffectPrefabs();

	public EffectPrefabs nukeStrikeEffect = new EffectPrefabs();

	/// <summary>Seconds an effect stays before it is removed.</summary>
	public float effectLifetime = 3f;

	/// <summary>Attempts at finding a point inside the country before the centre is used.</summary>
	public int randomPositionAttempts = 10;

	/// <summary>The number of states GetCountryState gives: healthy, five infection stages, dead.</summary>
	public const int StateCount = 7;

	private Country country;

	private World countryWorld;

	private int displayedState = -1;

	private int refreshedTurn = -1;

	public EOverlayState overlayState { get; private set; }

	/// <summary>The country's id: the GameObject's name.</summary>
	public string countryID
	{
		get
		{
			return name;
		}
	}

	/// <summary>
	/// A view stands for its country's id wherever an id is expected (a null view gives a null
	/// id). This also makes a null argument pick the CountryView overload of a method that takes
	/// either a view or an id.
	/// </summary>
	public static implicit operator string(CountryView view)
	{
		return view != null ? view.countryID : null;
	}

	/// <summary>
	/// The country of the current world with this view's id; null while no world exists or the
	/// world has no such country. The lookup is kept until the world changes.
	/// </summary>
	public Country GetCountry()
	{
		World world = World.instance;
		if (world == null)
		{
			country = null;
			countryWorld = null;
			return null;
		}
		if (countryWorld != world || country == null)
		{
			countryWorld = world;
			country = world.GetCountry(countryID);
		}
		return country;
	}

	/// <summary>
	/// The country's state on the map, 0 to 6: 0 with nobody infected, 1 to 5 as the infected
	/// (zombies included) share of the living grows in fifths, and 6 once nobody is left alive
	/// but the dead.
	/// </summary>
	public static int GetCountryState(Country c)
	{
		if (c == null || c.originalPopulation <= 0)
		{
			return 0;
		}
		long infected = c.totalInfected + c.totalZombie;
		long alive = c.totalHealthy + infected;
		if (alive <= 0)
		{
			return c.totalDead > 0 ? StateCount - 1 : 0;
		}
		if (infected <= 0)
		{
			return 0;
		}
		float share = (float)infected / alive;
		return Mathf.Clamp(1 + (int)(share * 5f), 1, 5);
	}

	/// <summary>
	/// A random point on the country: points within the country's bounds are tried until one
	/// hits this country from the map camera's side; the view's centre when none does.
	/// </summary>
	public Vector3 GetRandomPositionInsideCountry()
	{
		Collider shape = GetComponent<Collider>();
		if (shape == null)
		{
			return transform.position;
		}
		Bounds bounds = shape.bounds;
		for (int i = 0; i < randomPositionAttempts; i++)
		{
			Vector3 point = new Vector3(Random.Range(bounds.min.x, bounds.max.x), Random.Range(bounds.min.y, bounds.max.y), bounds.center.z);
			RaycastHit hit;
			if (Physics.Raycast(point - Vector3.forward * 1000f, Vector3.forward, out hit, 2000f) && hit.collider == shape)
			{
				return hit.point;
			}
		}
		return bounds.center;
	}

	/// <summary>
	/// Shows the overlay for the state and hides the others; WorldMapController's selections end
	/// here.
	/// </summary>
	public void SetOverlayState(EOverlayState state)
	{
		overlayState = state;
		if (selectedOverlay != null)
		{
			selectedOverlay.SetActive(state == EOverlayState.SELECTED);
		}
		if (p2Overlay != null)
		{
			p2Overlay.SetActive(state == EOverlayState.P2);
		}
		if (p2IntentOverlay != null)
		{
			p2IntentOverlay.SetActive(state == EOverlayState.P2_INTENT);
		}
	}

	/// <summary>
	/// Places a fort on the country, keeping its position on the map.
	/// </summary>
	public void AttachFort(FortObject fortObject)
	{
		Attach(fortObject.transform);
	}

	/// <summary>
	/// Places a nexus marker on the country, keeping its position on the map.
	/// </summary>
	public void AttachNexus(NexusObject nexusObject)
	{
		Attach(nexusObject.transform);
	}

	/// <summary>
	/// Moves a vampire onto the country, from wherever it stood.
	/// </summary>
	public void AttachVampire(VampireObject vampire)
	{
		Attach(vampire.transform);
	}

	/// <summary>
	/// Makes the object a child of the view, so it moves, scales and hides with the country,
	/// keeping its world position.
	/// </summary>
	private void Attach(Transform child)
	{
		Vector3 position = child.position;
		child.parent = transform;
		child.position = position;
	}

	/// <summary>
	/// A spore or spread wave of the disease with this id, rising at the position.
	/// </summary>
	public void AddSpreadWave(Vector3 position, int diseaseID)
	{
		GameObject wave = SpawnEffect(spreadWavePrefab, position);
		if (wave != null)
		{
			wave.name = "SpreadWave_" + diseaseID;
		}
	}

	public void ImmuneShockEffect(Vector3 position, bool isMine)
	{
		PlayEffect(immuneShockEffect, position, isMine);
	}

	public void BenignMimicEffect(Vector3 position, bool isMine)
	{
		PlayEffect(benignMimicEffect, position, isMine);
	}

	public void InfectBoostEffect(Vector3 position, bool isMine)
	{
		PlayEffect(infectBoostEffect, position, isMine);
	}

	public void LethalBoostEffect(Vector3 position, bool isMine)
	{
		PlayEffect(lethalBoostEffect, position, isMine);
	}

	public void NukeStrikeEffect(Vector3 position, bool isMine)
	{
		PlayEffect(nukeStrikeEffect, position, isMine);
	}

	private void PlayEffect(EffectPrefabs prefabs, Vector3 position, bool isMine)
	{
		if (prefabs == null)
		{
			return;
		}
		GameObject prefab = isMine || prefabs.other == null ? prefabs.mine : prefabs.other;
		SpawnEffect(prefab, position);
	}

	/// <summary>
	/// An instance of the prefab on this country at the position, removed after effectLifetime.
	/// </summary>
	private GameObject SpawnEffect(GameObject prefab, Vector3 position)
	{
		if (prefab == null)
		{
			return null;
		}
		GameObject effect = Instantiate(prefab, position, Quaternion.identity, transform);
		Destroy(effect, effectLifetime);
		return effect;
	}

	/// <summary>
	/// Restores the saved map state of the country (the state index GetCountryState gave when it
	/// was saved), so a loaded game shows the country as it was.
	/// </summary>
	public void Unserialize(string data)
	{
		int state;
		if (int.TryParse(data == null ? null : data.Trim(), out state))
		{
			ShowState(Mathf.Clamp(state, 0, StateCount - 1));
		}
		else
		{
			Debug.LogWarning("CountryView " + countryID + ": unreadable saved state '" + data + "'");
		}
	}

	/// <summary>
	/// The infection state is redrawn once per game day.
	/// </summary>
	private void Update()
	{
		World world = World.instance;
		if (world == null || world.DiseaseTurn == refreshedTurn)
		{
			return;
		}
		refreshedTurn = world.DiseaseTurn;
		Country c = GetCountry();
		if (c != null)
		{
			ShowState(GetCountryState(c));
		}
	}

	private void ShowState(int state)
	{
		if (state == displayedState)
		{
			return;
		}
		displayedState = state;
		if (countryRenderer != null && state < stateMaterials.Length && stateMaterials[state] != null)
		{
			countryRenderer.material = stateMaterials[state];
		}
	}

	/// <summary>
	/// A click on the country goes to the active screen when that is a map screen.
	/// </summary>
	private void OnClick()
	{
		if (CUIManager.instance == null)
		{
			return;
		}
		BaseMapScreen screen = CUIManager.instance.GetCurrentScreen() as BaseMapScreen;
		if (screen != null)
		{
			screen.OnCountryClick(this, transform.position, true);
		}
	}
}
