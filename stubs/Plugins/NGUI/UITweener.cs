// Part of the UI widget library stand-in: UITweener, its TweenAlpha and TweenScale, and UIPlayTween.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a value from 'from' to 'to' over 'duration' seconds (after 'delay'). A tween runs only once played
/// (a scene would save idle tweens disabled); with style Once it disables itself at the end and runs onFinished.
/// </summary>
public partial class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong
	}

	/// <summary>The tween whose onFinished runs.</summary>
	public static UITweener current;

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	int mDirection = 1;
	float mDelayLeft;
	[SerializeField] bool mPlayed;

	/// <summary>Where the tween is, 0 (from) to 1 (to).</summary>
	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	public bool isPlayingForward { get { return mDirection > 0; } }

	void Awake()
	{
		if (!mPlayed) enabled = false;
	}

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f) return;
		}
		mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor += Mathf.Ceil(-mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -1; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDirection = 1; }
		}
		if (style == Style.Once && (mDirection > 0 ? mFactor >= 1f : mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			UITweener previous = current;
			current = this;
			EventDelegate.Execute(onFinished);
			current = previous;
			return;
		}
		Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	/// <summary>Applies the value at the factor; each tween kind sets its own target.</summary>
	protected virtual void OnUpdate(float factor, bool isFinished) { }

	public void Play(bool forward)
	{
		mPlayed = true;
		mDirection = forward ? 1 : -1;
		mDelayLeft = delay;
		enabled = true;
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	/// <summary>Plays towards the other end.</summary>
	public void Toggle() { Play(mDirection < 0); }

	/// <summary>Back to the start of the current direction.</summary>
	public void Reset() { Reset(mDirection < 0); }

	/// <summary>Back to the start of forward play (0), or of reverse play (1).</summary>
	public void Reset(bool reverse)
	{
		mFactor = reverse ? 1f : 0f;
		mDirection = reverse ? -1 : 1;
		mDelayLeft = delay;
		Sample(mFactor, false);
	}

	public void ResetToBeginning() { Reset(); }
}

/// <summary>Tweens the alpha of the widget or panel on its object.</summary>
public partial class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float mAlpha = 1f;
	UIRect mRect;

	UIRect rect
	{
		get
		{
			if (mRect == null) mRect = GetComponent<UIRect>();
			if (mRect == null) mRect = GetComponentInChildren<UIRect>();
			return mRect;
		}
	}

	public float alpha
	{
		get { return rect != null ? rect.alpha : mAlpha; }
		set
		{
			mAlpha = value;
			if (rect != null) rect.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { alpha = Mathf.Lerp(from, to, factor); }
}

/// <summary>Tweens the local scale of its object.</summary>
public partial class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 scale { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { scale = Vector3.Lerp(from, to, factor); }
}

/// <summary>Plays the tweens of tweenTarget (its own object when none) on a click, and runs onFinished when they have all finished.</summary>
public partial class UIPlayTween : MonoBehaviour
{
	/// <summary>The player whose onFinished runs.</summary>
	public static UIPlayTween current;

	public GameObject tweenTarget;
	public bool includeChildren;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	List<UITweener> mPlaying = new List<UITweener>();
	bool mWaiting;

	void OnClick() { if (enabled) Play(true); }

	public void Play(bool forward)
	{
		UITweener[] tweens = Tweens(tweenTarget != null ? tweenTarget : gameObject);
		if (tweens.Length == 0 && tweenTarget != null) tweens = Tweens(gameObject);
		mPlaying.Clear();
		foreach (UITweener tw in tweens)
		{
			tw.Play(forward);
			mPlaying.Add(tw);
		}
		mWaiting = true;
		if (mPlaying.Count == 0) Finish();
	}

	UITweener[] Tweens(GameObject go)
	{
		return includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
	}

	void Update()
	{
		if (!mWaiting) return;
		foreach (UITweener tw in mPlaying)
			if (tw != null && tw.enabled && tw.gameObject.activeInHierarchy) return;
		Finish();
	}

	void Finish()
	{
		mWaiting = false;
		UIPlayTween previous = current;
		current = this;
		EventDelegate.Execute(onFinished);
		current = previous;
	}
}
