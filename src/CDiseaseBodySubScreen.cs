/*
 * Tints body-part overlays from the technologies the local player's disease has evolved. Setup
 * zeroes each part's stored value and its alpha tweens. The first Refresh after Setup replays
 * every evolved tech through EvolveTech, which reads per-part shading numbers off the tech and
 * moves the tween targets. The hasOpened flag limits that replay to once per Setup, so
 * ForceRefresh calls Setup first to rebuild the overlays from scratch.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Reflection;

public class CDiseaseBodySubScreen : IGameSubScreen
{
    public enum EBodyParts
    {
        Head, Chest, Legs, Arms,
        Abs, Skin,
        Stomach, Lungs, Heart, Kidneys,
        Brains, Liver, Intestines, Tumours,
        Neurax, Necroa
    }

    [System.Serializable]
    public class BodyData
    {
        public EBodyParts part;

        public List<TweenAlpha> tweens;

        public float value;
    }

    public UISprite bgPanel;

    public List<BodyData> bodyData;

    bool hasOpened = false;

    public override void Initialise()
    {
        base.Initialise();
    }

    public override void Setup()
    {
        base.Setup();
        hasOpened = false;
        for (int i = 0; i < bodyData.Count; i++)
        {
            BodyData b = bodyData[i];
			b.value = 0f;
            for (int j = 0; j < bodyData[i].tweens.Count; j++)
            {
                b.tweens[j].from = 0f;
                b.tweens[j].to = 0f;
                b.tweens[j].alpha = 0f;
            }
        }
    }

    public virtual void ForceRefresh()
    {
        Setup();
        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();
        if (!hasOpened)
        {
            hasOpened = true;
            // Get our technologies
            Disease d = CGameManager.localPlayerInfo.disease;
            foreach (string techID in d.techEvolved)
            {
                Technology t = d.GetTechnology(techID);
                EvolveTech(d, t, false, d.evoPointsSpent);
            }

            if (bgPanel != null)
            {
                bgPanel.enabled = !d.isFrozenVirus;
            }
        }
    }

	public virtual float GetEvolutionAmount(EBodyParts p)
	{
		BodyData d = bodyData.Find((BodyData a) => a.part == p);
		if (d != null)
		{
			return d.value;
		}
		return 0f;
	}

    public virtual void EvolveTech(Disease d, Technology tech, bool devolve, int cost)
    {
        EBodyParts[] parts = (EBodyParts[])System.Enum.GetValues(typeof(EBodyParts));
        System.Type t = tech.GetType();
        for (int i = 0; i < parts.Length; i++)
        {
            // Looks up a public field named shading plus the enum name, e.g. shadingLungs, on the
            // tech's runtime type; parts without such a field are skipped. The field must hold a
            // float, since unboxing any other type throws.
            FieldInfo f = t.GetField("shading" + parts[i].ToString());
            if (f != null)
            {
                // Get shading target
                float shade = ((float)f.GetValue(tech)) * (devolve ? -1 : 1);
                if (shade != 0f)
                {
                    // I could use a Dictionary but this would be called once per tech point
                    // The loop through dictation shouldn't possibly exceed 5 iterations anyway
                    for (int j = 0; j < bodyData.Count; j++)
                    {
                        BodyData b = bodyData[j];
                        if (b.part == parts[i])
                        {
							// Shading is in percent: a shading of 25 adds 0.25, and devolving
							// subtracts it. Only the tween targets are clamped, so the stored
							// total can go above 1 or below 0, and later steps and
							// GetEvolutionAmount work from it.
							b.value += shade * 0.01f;
							float clamped = Mathf.Clamp(
								b.value,
								0f, 1f
							);
                            for (int k = 0; k < b.tweens.Count; k++)
                            {
								b.tweens[k].to = clamped;
								// Each tween fades between half and all of the clamped level: a
								// value of 0.6 gives from 0.3 and to 0.6.
								b.tweens[k].from = clamped * 0.5f;
                            }
                        }
                    }
                }
            }
        }
    }
}
