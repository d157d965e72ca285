/*
 * Shows the status of whichever country lies under the mouse on the rendered minimap. TraceHit
 * raycasts from the UI camera against the tooltip layer and returns the hit as a fraction of the
 * collider's size. Text maps that fraction into minimap camera pixels, asks the minimap which
 * country is there, and fills Variables through the shared CountryStatus helper. Refresh only
 * picks the tag, using the same priority as the country status tooltip. Start must run before
 * Text, because it finds the minimap controller by its scene path.
 */
using UnityEngine;

public class TooltipMinimapObject : TooltipBase
{
	private MiniMapController Minimap { get; set; }
	private string format = "{0}: {1}";

	[Range(0, 3)]
	public int decimalPlaces = 1;
	[Header("Localisation Tags")]
	public string standardTag = "IG_MouseOver_Help_World_Screen_Country_Status";
	public string zombiesTag = "IG_MouseOver_Help_World_Screen_Country_Status_Necroa";
	public string simianTag = "IG_MouseOver_Help_World_Screen_Country_Status_Simian";
	private string cureTag = "IG_MouseOver_Help_World_Screen_Country_Status_Cure";

	public LayerMask tooltipLayer;
	public RenderTexSlice minimapRender;
	private Camera uiCamera;
	private Camera minimapCamera;

	public bool Apes
	{
		get; set;
	}

	public void Start()
	{
		Minimap = GameObject.Find("/RenderCameras/MiniMapCamera/MiniMap").GetComponent<MiniMapController>();
	}

	public Vector3 TraceHit()
	{
		// Position minus the bounds extents is the origin for the fractions below. A hit 30 units
		// right of it on a 100-wide collider gives x 0.3.
		Vector3 cornerPosition = transform.position - GetComponent<Collider>().bounds.extents;

		RaycastHit hit;
		if (Physics.Raycast(CUIManager.instance.NGUICamera.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, tooltipLayer))
		{
			Vector3 relativeHitPoint = hit.point - cornerPosition;
			return new Vector3(
				relativeHitPoint.x / GetComponent<Collider>().bounds.size.x,
				relativeHitPoint.y / GetComponent<Collider>().bounds.size.y
			);
		}
		// A miss returns zero, which Text handles the same as a hit on the origin.
		return Vector3.zero;
	}

	public override bool Refresh()
	{
		if (CInterfaceManager.ZombiesActive)
			LocalisationTag = zombiesTag;
		else if (Apes)
			LocalisationTag = simianTag;
		else if (TooltipCountryStatusObject.Cure)
			LocalisationTag = cureTag;
		else
			LocalisationTag = standardTag;
		
		return true;
	}

	public override string Text
	{
		get
		{
			Vector3 targetRelative = TraceHit();
			Vector4 aspect = minimapRender.AspectRatios;

			float width = Minimap.camera.pixelWidth;
			float height = Minimap.camera.pixelHeight;

			// aspect.x and aspect.y scale the fraction, and aspect.z and aspect.w add an offset,
			// both in camera pixels. For example, x 0.5 with width 200, aspect.x 0.5 and aspect.z
			// 0.25 gives 0.5*200*0.5 + 200*0.25 = 100.
			Vector3 minimapPoint = new Vector3(
				 (targetRelative.x * width * aspect.x) + (width * aspect.z),
				 (targetRelative.y * height * aspect.y) + (height * aspect.w)
			);
			Country country;
			// When no country is under the point, the text is empty and Variables keeps its last
			// values.
			if (Minimap.CountryUnderPoint(minimapPoint, out country))
			{
				string countryName = CLocalisationManager.GetText(country.name, CLocalisationManager.ETextType.EAllText);

				Variables = TooltipCountryStatusObject.CountryStatus(country, decimalPlaces);

				return string.Format(format, countryName, base.Text);
			}
			return "";
		}
	}
}
