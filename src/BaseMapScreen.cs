using UnityEngine;

/// <summary>
/// A screen shown over the world map (the start country choice, the in-game HUD). Clicks on a
/// country view reach it through OnCountryClick; with enableZoomCamera set the map camera zooms
/// and pans while it shows.
/// </summary>
public class BaseMapScreen : IGameScreen
{
	/// <summary>
	/// Showing a screen with enableZoomCamera set turns the map camera's zoom and pan on; a
	/// screen without it leaves the camera as it is and turns it on itself once some step is done.
	/// </summary>
	public override void SetActive(bool b)
	{
		base.SetActive(b);
		if (b && enableZoomCamera && Camera_Zoom.instance != null)
		{
			Camera_Zoom.instance.enabled = true;
		}
	}

	/// <summary>
	/// A click on the map: cv is the country clicked (null for the sea), hit the point clicked,
	/// and downCountrySameAsUp whether the press and the release were on the same country. The
	/// base selects the clicked country, or clears the selection.
	/// </summary>
	public virtual void OnCountryClick(CountryView cv, Vector3 hit, bool downCountrySameAsUp)
	{
		if (WorldMapController.instance != null)
		{
			WorldMapController.instance.SetSelectedCountry(cv);
		}
	}
}
