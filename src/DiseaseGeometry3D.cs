/*
 * Drives a disease model's look from four values: severity sets animation speeds, infectivity sets
 * how many layers show, and lethality with creation progress picks the layer colours. Start
 * gathers child animations minus excluded ones, zeroes the three values, collects morphable meshes
 * and scalers, then deactivates the object. Each setter stores its value in a field that
 * UpdateColour reads together with the others.
 */
using System.Collections.Generic;
using UnityEngine;
using Smooth;
using DW;

public class DiseaseGeometry3D : MonoBehaviour
{
	/// <summary>
	/// Index 0 is the body colour and index 1 the rim colour passed to each layer.
	/// </summary>
	public Color[] colorInactive = new Color[] { Color.grey, Color.grey };
	public Color[] colorMin = new Color[] { Color.black, Color.black };
	public Color[] colorMax = new Color[] { Color.white, Color.white };

	public float speedMin = 1.25f;
	public float speedMax = 2f;
	public float speedOffset = 0.5f;

	public Disease.EDiseaseType type;

	public AnimationSpeed[] speeds;

	public DiseaseGeometryLayer[] layers;

	public Material[] backgroundMaterials;

	public Color backgroundColour;

	public bool useFrozenRenderPlane;

	Animation[] animations;
	public Animation[] excludeAnimations;

	public List<SkinnedMeshRenderer> morphTarget;
	public List<GeometryTransformScaler> boneScaler;

	float morphFactor;

	public bool mbChangeOnUpdate;

	void Start()
	{
		animations = gameObject.GetComponentsInChildren<Animation>();

		var all = new List<Animation>(animations);
		for (int i = 0; i < excludeAnimations.Length; i++)
		{
			all.Remove(excludeAnimations[i]);
		}

		animations = all.ToArray();

		SetSeverity(0f);
		SetInfectivity(0f);
		SetLethality(0f);

		// The lists are rebuilt here, so any inspector entries are replaced by what FindScaler
		// collects.
		morphTarget = new List<SkinnedMeshRenderer>();
		boneScaler = new List<GeometryTransformScaler>();

		FindScaler(transform);

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Walks the hierarchy depth first, children before the node itself, collecting skinned meshes
	/// with blend shapes and scaler components.
	/// </summary>
	public void FindScaler(Transform tf)
	{
		int child = tf.childCount;

		if (child > 0)
		{
			for (int i = 0; i < child; i++)
			{
				FindScaler(tf.GetChild(i));
			}
		}

		SkinnedMeshRenderer skin = tf.GetComponent<SkinnedMeshRenderer>();
		if (skin != null && skin.sharedMesh.blendShapeCount > 0)
		{
			morphTarget.Add(skin);
		}

		GeometryTransformScaler scale = tf.GetComponent<GeometryTransformScaler>();
		if (scale != null)
			boneScaler.Add(scale);
	}

	public void PlayAnimation(string name)
	{
		for (int i = 0; i < animations.Length; i++)
		{
			if (animations[i].gameObject.activeInHierarchy)
			{
				// Crossfades only animations on active objects, then queues Idle to follow once
				// the clip ends.
				animations[i].CrossFade(name, 0.5f, PlayMode.StopAll);
				animations[i].CrossFadeQueued("Idle", 0.5f, QueueMode.CompleteOthers, PlayMode.StopAll);
			}
		}
	}

	public void ShowAllLayers()
	{
		for (int i = 0; i < layers.Length; i++)
		{
			layers[i].Show();
		}
	}

	float infectivityVal;
	float severityVal;
	float lethalityVal;
	float progressVal;

	public void SetSeverity(float val)
	{
		severityVal = val;
		for (int i = 0; i < speeds.Length; i++)
		{
			if (speeds[i])
			{
				// The speed range grows with severity: at 0.5 with the default fields it becomes
				// 1.125 to 1.5.
				speeds[i].ChangeSpeed((val * speedMin) + speedOffset, (val * speedMax) + speedOffset);
			}
		}
	}

	public void SetInfectivity(float val)
	{
		infectivityVal = val;

		// Shows layers 0 up to this index: with three layers, 0.5 gives floor(2) = 2 so all three
		// show, and 0 still shows layer 0.
		int visible = Mathf.Clamp(Mathf.FloorToInt(val * (layers.Length + 1)), 0, layers.Length - 1);
		for (int i = 0; i < layers.Length; i++)
		{
			if (visible >= i)
			{
				layers[i].Show();
			}
			else
			{
				layers[i].Hide();
			}
		}
	}

	public void SetLethality(float val)
	{
		lethalityVal = val;
		UpdateColour();
	}

	public void SetMeshMorph(float f)
	{
		morphFactor = Mathf.Clamp01(f);
		if (!mbChangeOnUpdate)
		{
			for (int i = 0; i < boneScaler.Count; i++)
			{
				boneScaler[i].SetFactor(morphFactor);
			}

			for (int i = 0; i < morphTarget.Count; i++)
			{
				morphTarget[i].SetBlendShapeWeight(0, morphFactor * 100f);
			}
		}
	}

	public void SetDiseaseCreationProgress(float progress)
	{
		progressVal = progress;

		SetMeshMorph(0.4f);
		UpdateColour();
	}

	private void UpdateColour()
	{
		// Lethality weighs ten times the others: infectivity and severity both 1 with lethality 0
		// gives 0.4, while progress 0 keeps the inactive colour.
		float col = Mathf.Clamp01((infectivityVal * 0.2f) + (severityVal * 0.2f) + (lethalityVal * 2f));

		Color c = Color.Lerp(colorInactive[0], Color.Lerp(colorMin[0], colorMax[0], col), progressVal);
		Color rim = Color.Lerp(colorInactive[1], Color.Lerp(colorMin[1], colorMax[1], col), progressVal);

		for (int i = 0; i < layers.Length; i++)
		{
			layers[i].SetColors(c, rim);
		}
	}

	public void Cleanup()
	{
		progressVal = 0f;
		SetLethality(0f);
		SetSeverity(0f);
		SetInfectivity(0f);

		// Starts at 1, so layer 0, shown by SetInfectivity(0), stays visible while the rest hide
		// at once.
		for (int i = 1; i < layers.Length; i++)
		{
			layers[i].HideNow();
		}
	}
}
