using UnityEngine;

/// <summary>
/// A vampire's castle on the map (LocalDisease.castleState, at LocalDisease.castlePosition): on
/// while it stands, off and then faded once destroyed. Vampires on the map step aside from it
/// (VampireObject.SetScaleFactor).
/// </summary>
public class CastleObject : MapObject
{
	public LocalDisease localDisease;

	/// <summary>Finds the country's castle among the diseases and stands at its position.</summary>
	public override void Initialise(bool initialState, CountryView parent)
	{
		base.Initialise(initialState, parent);
		localDisease = null;
		Country c = parent.GetCountry();
		if (c != null && World.instance != null)
		{
			foreach (Disease disease in World.instance.diseases)
			{
				LocalDisease ld = c.GetLocalDisease(disease);
				if (ld != null && ld.castleState != ECastleState.CASTLE_NONE)
				{
					localDisease = ld;
					break;
				}
			}
		}
		if (localDisease != null && localDisease.castlePosition.HasValue)
		{
			transform.position = localDisease.castlePosition.Value;
		}
	}

	protected override void Update()
	{
		base.Update();
		if (localDisease == null)
		{
			return;
		}
		bool standing = localDisease.castleState == ECastleState.CASTLE_ALIVE;
		if (standing != isOn)
		{
			SetState(standing);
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
