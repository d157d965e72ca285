using UnityEngine;

/// <summary>
/// A Simian Flu ape lab on the map (Country.apeLabStatus): on while the lab is active, off and
/// then faded once destroyed. Vampires on the map step aside from it (VampireObject.SetScaleFactor).
/// </summary>
public class ApeLabObject : MapObject
{
	protected override void Update()
	{
		base.Update();
		Country c = (country != null) ? country.GetCountry() : null;
		if (c == null)
		{
			return;
		}
		bool active = c.apeLabStatus == EApeLabState.APE_LAB_ACTIVE;
		if (active != isOn)
		{
			SetState(active);
		}
	}

	private void OnDestroy()
	{
		if (CInterfaceManager.instance != null)
		{
			CInterfaceManager.instance.RemoveScaleObject(this);
		}
	}
}
