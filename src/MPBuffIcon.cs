/*
 * Shows a buff as a positive icon, a negative icon or nothing, depending on how a value compares
 * with testValue, and fills a tooltip from the given values. SetFromValue and ForceValue classify
 * the value and route it to SetPositive, SetNegative or SetNeutral; the comparison flips when
 * greaterIsBest is false, and ForceValue never pulses. Glow alpha grows with the value's distance
 * from testValue toward maxValue or minValue. Pulses share a counter, so requests that overlap
 * replay the highlight tween one after another, and the sound plays only on the first.
 */
using System.Collections.Generic;
using UnityEngine;

public class MPBuffIcon : MonoBehaviour
{
	public Animator buffAnimator;
	public GameObject objectPositive;
	public GameObject objectNegative;
	public UISprite spriteGlowPositive;
	public UISprite spriteGlowNegative;

	public float minValue = -1f;
	public float maxValue = 1f;
	public float testValue;

	public bool greaterIsBest = true;

	public string tooltipReplacement = "%val";
	public string positiveLocalisationText;
	public string negativeLocalisationText;

	public TooltipObject tooltipObject;

	public TweenAlpha highlightPrefab;
	protected string sfxName = "autoevolve";
	protected TweenAlpha highlight;
	protected int triggerCount = 0;

	protected void Awake()
	{
		// A missing negative text falls back to the positive one, so one tag serves both tooltips.
		if (string.IsNullOrEmpty(negativeLocalisationText))
			negativeLocalisationText = positiveLocalisationText;

		if (objectPositive != null)
			objectPositive.SetActive(false);
		if (objectNegative != null)
			objectNegative.SetActive(false);

		// The highlight is built from the prefab once per instance, and its onFinished event
		// drives the pulse queue.
		if (highlightPrefab != null && highlight == null)
		{
			highlight = Instantiate(highlightPrefab);
			highlight.transform.parent = transform;
			highlight.transform.localPosition = Vector3.zero;
			highlight.transform.localScale = Vector3.one;
			highlight.gameObject.SetActive(true);
			EventDelegate.Add(highlight.onFinished, OnFinishPulse);
		}
	}

	protected void Pulse()
	{
		// Example: three Pulse calls before the tween ends leave the count at 3; each finish
		// subtracts one and replays the tween until the count reaches 0.
		triggerCount++;
		if(triggerCount == 1)
		{
			if(!string.IsNullOrEmpty(sfxName))
				CSoundManager.instance.PlaySFX(sfxName);

			StartPulse();
		}
	}

	protected void StartPulse()
	{
		if (highlight == null)
			return;

		highlight.Reset();
		highlight.PlayForward();
	}

	protected void OnFinishPulse()
	{
		triggerCount--;
		if(triggerCount > 0)
			StartPulse();
	}

	public virtual void SetFromValue(float val, string[] tooltipValues, bool allowPulseOnChange)
	{
		// A value equal to testValue is neither positive nor negative, so the icon is hidden.
		bool positive = greaterIsBest? (val > testValue) : (val < testValue);
		bool negative = greaterIsBest? (val < testValue) : (val > testValue);

		if (positive)
			SetPositive(tooltipValues, val, true, allowPulseOnChange);
		else if (negative)
			SetNegative(tooltipValues, val);
		else
			SetNeutral();
	}

	public virtual void SetFromValue(float val, string tooltipValue = null, bool allowPulseOnChange = true)
	{
		bool positive = greaterIsBest? (val > testValue) : (val < testValue);
		bool negative = greaterIsBest? (val < testValue) : (val > testValue);

		if (positive)
			SetPositive(new[]{tooltipValue}, val, true, allowPulseOnChange);
		else if (negative)
			SetNegative(new[]{tooltipValue}, val);
		else
			SetNeutral();
	}

	public virtual void ForceValue(float val, string tooltipValue = null)
	{
		bool positive = greaterIsBest? (val > testValue) : (val < testValue);
		bool negative = greaterIsBest? (val < testValue) : (val > testValue);

		if (positive)
			SetPositive(new[]{tooltipValue}, val, false, true);
		else if (negative)
			SetNegative(new[]{tooltipValue}, val);
		else
			SetNeutral();
	}

	public virtual void SetPositive(string[] replacementTexts, float val, bool allowPulse = true, bool allowPulseOnChange = true)
	{
		if (objectPositive == null)
		{
			SetNeutral ();
			return;
		}

		bool wasActive = gameObject.activeInHierarchy;
		gameObject.SetActive(true);
		objectPositive.SetActive(true);
		// Example: with testValue 0 and maxValue 1, a val of 0.5 gives alpha 0.5; values beyond
		// maxValue clamp to 1.
		spriteGlowPositive.alpha = Mathf.Clamp01(Mathf.Abs((val - testValue) / (maxValue - testValue)));

		if(objectNegative != null)
			objectNegative.SetActive(false);

		// This parses as allowPulse && ((active state changed) | allowPulseOnChange). It pulses
		// when pulsing is allowed and either the object's active-in-hierarchy state just changed
		// or pulsing on change is permitted.
		if(allowPulse && wasActive != gameObject.activeInHierarchy| allowPulseOnChange)
			Pulse ();

		// A single value uses the bare tooltipReplacement key. Several values use numbered keys,
		// which with the default key are %val1, %val2 and so on.
		if(replacementTexts.Length == 1)
		{
			var localTxt = positiveLocalisationText;
			var replacements = new Dictionary<string, string>
			{
				{tooltipReplacement, replacementTexts[0]}
			};
			SetTooltip(localTxt, replacements);
		}
		else
		{
			var replacements = new Dictionary<string, string>();
			for (int i = 0; i < replacementTexts.Length; i++)
				replacements[tooltipReplacement + (i+1).ToString()] = replacementTexts[i];
			SetTooltip(positiveLocalisationText, replacements);
		}
	}

	public virtual void SetNegative(string[] replacementTexts, float val, bool allowPulse = false)
	{
		if (objectNegative == null)
		{
			SetNeutral ();
			return;
		}

		// A negative result pulses only when allowPulse is passed explicitly; the SetFromValue and
		// ForceValue paths never pass it.
		gameObject.SetActive(true);
		objectNegative.SetActive(true);
		// Example: with testValue 0 and minValue -1, a val of -0.25 gives alpha 0.25.
		spriteGlowNegative.alpha = Mathf.Clamp01(Mathf.Abs((val - testValue) / (minValue - testValue)));

		if(objectPositive != null)
			objectPositive.SetActive(false);
		
		if(allowPulse)
			Pulse ();

		if(replacementTexts.Length == 1)
		{
			var localTxt = negativeLocalisationText;
			var replacements = new Dictionary<string, string>
			{
				{tooltipReplacement, replacementTexts[0]}
			};
			SetTooltip(localTxt, replacements);
		}
		else
		{
			var replacements = new Dictionary<string, string>();
			for (int i = 0; i < replacementTexts.Length; i++)
				replacements[tooltipReplacement + (i+1).ToString()] = replacementTexts[i];
			SetTooltip(negativeLocalisationText, replacements);
		}
	}

	public void SetNeutral()
	{
		gameObject.SetActive(false);
	}

	public void RefreshTooltip()
	{
		// Uses the positive text whenever a positive object is assigned, whichever state is
		// currently showing.
		if(objectPositive != null)
			SetTooltip(positiveLocalisationText, tooltipObject.Variables);
		else if (objectNegative != null)
			SetTooltip(negativeLocalisationText, tooltipObject.Variables);
	}

	public void SetTooltip(string tooltip, Dictionary<string, string> tooltipParams)
	{
		tooltipObject.Variables = tooltipParams;
		tooltipObject.LocalisationTag = tooltip;
		tooltipObject.displaySpeed = UITooltip.DisplaySpeed.Faster;
	}
}
