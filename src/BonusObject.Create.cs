using UnityEngine;

/// <summary>
/// Making and placing a bubble: CreateBonus makes the object for a kind of bubble, Initialise
/// puts it on a country with its model.
/// </summary>
public partial class BonusObject
{
	/// <summary>The bubble's model.</summary>
	public BonusIcon bonusIcon;

	/// <summary>The country the bubble sits on.</summary>
	public CountryView countryView;

	/// <summary>The kind of bubble the object was made for.</summary>
	public BonusIcon.EBonusIconType bonusType;

	/// <summary>The disease the bubble belongs to; null for the start country markers.</summary>
	public Disease disease;

	/// <summary>A new bubble object of the kind, for the disease, not yet placed.</summary>
	public static BonusObject CreateBonus(BonusIcon.EBonusIconType type, Disease disease)
	{
		GameObject bubble = new GameObject("Bonus_" + type);
		BonusObject bonusObject = bubble.AddComponent<BonusObject>();
		bonusObject.bonusType = type;
		bonusObject.disease = disease;
		return bonusObject;
	}

	/// <summary>
	/// Puts the bubble on the country at the position, clickable and visible, and records the
	/// position in the model.
	/// </summary>
	public void Initialise(BonusIcon icon, CountryView countryView, Vector3 position)
	{
		bonusIcon = icon;
		this.countryView = countryView;
		if (icon != null)
		{
			bonusType = icon.type;
			if (icon.disease != null)
			{
				disease = icon.disease;
			}
			icon.position = position;
			icon.spawnPosition = position;
		}

		mbUnclickable = false;
		mbBlocked = false;
		mbClicked = false;
		mbDead = false;
		isVisible = true;

		if (countryView != null)
		{
			transform.SetParent(countryView.transform, true);
		}
		transform.position = position;
		gameObject.SetActive(true);
	}
}
