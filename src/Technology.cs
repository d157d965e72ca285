using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A trait a disease can evolve (a transmission, a symptom or an ability): a hex on one of the
/// disease's tech trees, its price, the techs it needs and the stats it changes. A disease holds
/// one Technology per trait of its data; which ones are evolved is kept by the disease.
/// </summary>
public class Technology
{
	/// <summary>The tree a tech sits on. "all" only appears in event data, meaning every tree.</summary>
	public enum ETechType
	{
		transmission,
		symptom,
		ability,
		all
	}

	/// <summary>The background art of the hex.</summary>
	public enum EHexType
	{
		GENERAL,
		NECROA,
		NEURAX,
		YELLOW,
		GREEN,
		VAMP,
		VAMP_WHITE
	}

	public string id;

	/// <summary>Localisation key of the name.</summary>
	public string name;

	/// <summary>Localisation key of the description.</summary>
	public string description;

	public ETechType gridType;

	public EHexType techHexType;

	/// <summary>Position of the hex on its tree; the shuffle cheats move it.</summary>
	public int gridPosition;

	/// <summary>The tech's start point on its tree, saved with gridPosition under the shuffle cheats.</summary>
	public int startPoint;

	/// <summary>
	/// The DNA price, stored negative as in the data: -cost is the base price before the disease's
	/// own increases.
	/// </summary>
	public int cost;

	/// <summary>Scales the refund of a devolve when above 0.</summary>
	public float devolveCostMultipler;

	public bool cantDevolve;

	/// <summary>Evolved when the game starts.</summary>
	public bool isPreEvolved;

	/// <summary>Set by events: the tech can't be evolved while locked.</summary>
	public bool eventLocked;

	/// <summary>Set by events: the hex shows a padlock and can't be evolved.</summary>
	public bool padlocked;

	/// <summary>Every one of these techs must be evolved first.</summary>
	public List<string> requiredTechAND = new List<string>();

	/// <summary>At least one of these techs must be evolved first.</summary>
	public List<string> requiredTechOR = new List<string>();

	/// <summary>requiredTechAND as written in the data: ids separated by commas.</summary>
	public string techRequirementAnd;

	/// <summary>requiredTechOR as written in the data: ids separated by commas.</summary>
	public string techRequirementOr;

	/// <summary>Sprite of the icon, without the "_0" evolved suffix.</summary>
	public string baseGraphic;

	/// <summary>Overlay sprite drawn over the icon; a "tech_N" name is a number badge.</summary>
	public string graphicOverlay;

	/// <summary>Number badge sprite ("tech_N"); wins over a number in graphicOverlay.</summary>
	public string techOverlay;

	/// <summary>Icon of a custom scenario tech; replaces baseGraphic when set.</summary>
	[DataImporterIgnore]
	public Texture customGraphic;

	/// <summary>Overlay of a custom scenario tech; replaces graphicOverlay when set.</summary>
	[DataImporterIgnore]
	public Texture customOverlay;

	// Fake news manifesto parts: a tech with a positive value is a theme, mechanic, component or
	// player line of the manifesto.
	public int themeQtyChange;
	public int mechanicsQtyChange;
	public int componentQtyChange;
	public int playerQtyChange;

	// Versus and co-op changes, added to the disease (or to the other disease for "Other") on
	// evolve and taken away on devolve.
	public float changeToNonControlInfectAttack;
	public float changeToNonControlLethalAttack;
	public float changeToControlInfectDefence;
	public float changeToControlLethalDefence;
	public float changeToCorpseIncomeMultiplier;
	public float changeToOtherInfectiousness;
	public float changeToOtherSeverity;
	public float changeToOtherLethality;
	public float changeToOtherCureBaseMultiplier;
	public float changeToOtherResearchInefficiencyMultiplier;
	public float changeToAllowSpontaneousInfectionFlag;
	public float changeToDominationFlag;
	public float changeToNexusSmashedFlag;

	// Body view shading, in percent, per body part (CDiseaseBodySubScreen finds them by name).
	public float shadingHead;
	public float shadingChest;
	public float shadingLegs;
	public float shadingArms;
	public float shadingAbs;
	public float shadingSkin;
	public float shadingStomach;
	public float shadingLungs;
	public float shadingHeart;
	public float shadingKidneys;
	public float shadingBrains;
	public float shadingLiver;
	public float shadingIntestines;
	public float shadingTumours;
	public float shadingNeurax;
	public float shadingNecroa;

	/// <summary>
	/// Every key:value pair of the tech's data as read, keys as written. Values with no field of
	/// their own (the single player stat changes) are read from here.
	/// </summary>
	[DataImporterIgnore]
	public Dictionary<string, string> dataValues = new Dictionary<string, string>();

	public Technology()
	{
	}

	/// <summary>
	/// A tech from its parsed data block. Keys name the fields in any case, with or without
	/// underscores ("change_to_other_severity", "gridType"); lists are ids separated by commas.
	/// Keys with no field are kept in dataValues only.
	/// </summary>
	public Technology(string id, IDictionary<string, string> values)
	{
		this.id = id;
		if (values != null)
		{
			foreach (KeyValuePair<string, string> pair in values)
			{
				dataValues[pair.Key] = pair.Value;
				DataFields.Set(this, pair.Key, pair.Value, "Technology " + id);
			}
		}
		if (string.IsNullOrEmpty(this.id) && dataValues.ContainsKey("id"))
		{
			this.id = dataValues["id"].Trim();
		}

		// The requirement lists and their text form describe the same thing: fill whichever
		// the data left out.
		if (requiredTechAND.Count == 0)
		{
			requiredTechAND = DataFields.SplitIds(techRequirementAnd);
		}
		if (requiredTechOR.Count == 0)
		{
			requiredTechOR = DataFields.SplitIds(techRequirementOr);
		}
		if (string.IsNullOrEmpty(techRequirementAnd))
		{
			techRequirementAnd = string.Join(",", requiredTechAND.ToArray());
		}
		if (string.IsNullOrEmpty(techRequirementOr))
		{
			techRequirementOr = string.Join(",", requiredTechOR.ToArray());
		}

		// The hex adds "_0" for an evolved tech, so the stored name has neither that suffix nor
		// an "@2x" resolution tag.
		if (!string.IsNullOrEmpty(baseGraphic))
		{
			if (baseGraphic.Contains("@"))
			{
				baseGraphic = baseGraphic.Substring(0, baseGraphic.IndexOf('@'));
			}
			if (baseGraphic.EndsWith("_0"))
			{
				baseGraphic = baseGraphic.Substring(0, baseGraphic.Length - 2);
			}
		}
	}

	/// <summary>A copy with every value of this technology; its lists and data values are its own.</summary>
	public Technology Clone()
	{
		Technology copy = (Technology)MemberwiseClone();
		copy.requiredTechAND = new List<string>(requiredTechAND);
		copy.requiredTechOR = new List<string>(requiredTechOR);
		copy.dataValues = new Dictionary<string, string>(dataValues);
		return copy;
	}

	/// <summary>
	/// The number badge sprite ("tech_1".."tech_5"...), or null when the hex has none: techOverlay,
	/// else an overlay that is a number, else the "_N" ending of the id (N from 1 to 5).
	/// </summary>
	public string GetNumber()
	{
		if (!string.IsNullOrEmpty(techOverlay))
		{
			return techOverlay;
		}
		if (!string.IsNullOrEmpty(graphicOverlay) && graphicOverlay.Contains("tech_"))
		{
			return graphicOverlay;
		}
		if (!string.IsNullOrEmpty(id))
		{
			for (int i = 1; i <= 5; i++)
			{
				if (id.EndsWith("_" + i))
				{
					return "tech_" + i;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The overlay sprite, or null when there is none. Number badges are left to GetNumber.
	/// </summary>
	public string GetOverlay()
	{
		if (string.IsNullOrEmpty(graphicOverlay) || graphicOverlay.Contains("tech_"))
		{
			return null;
		}
		return graphicOverlay;
	}
}
