using UnityEngine;
using System.Collections;

public class MapObject : ScaleObject
{
	public GameObject stateOn;
	public GameObject stateOff;
	public GameObject stateFaded;
	public CountryView country;

	protected float fadeTimer = 0f;

	protected bool isOn = true;
	protected bool isFaded = false;

	public virtual void Initialise(bool initialState, CountryView parent)
	{
		ExitFadedState();
		country = parent;
		transform.parent = country.transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		SetScaleFactor(Camera_Zoom.instance.currentZoomFactor);

		StartCoroutine(CoSetState(initialState));
	}

	protected IEnumerator CoSetState(bool state)
	{
		yield return null; //to make sure initialise finished
		SetState(state);
	}

	public virtual void SetState(bool state)
	{
		if (stateOn != null) stateOn.SetActive(state);
		if (stateOff != null) stateOff.SetActive(!state);

		if(state || isOn)
		{
			ExitFadedState();
		}

		isOn = state;
	}

	protected virtual void Update()
	{
		if(!isOn && fadeTimer > 0f)
		{
			fadeTimer -= Time.deltaTime;
			if(fadeTimer <= 0f)
			{
				EnterFadedState();
			}
		}
	}

	protected virtual void EnterFadedState()
	{
		if(stateOn != null) stateOn.SetActive(false);
		if(stateOff != null) stateOff.SetActive(false);
		if(stateFaded != null) stateFaded.SetActive(true);
		isFaded = true;
	}

	protected virtual void ExitFadedState()
	{
		if(stateFaded != null) stateFaded.SetActive(false);
		fadeTimer = CInterfaceManager.instance.closedDestroyedFadedDelay;
		isFaded = false;
	}
}
