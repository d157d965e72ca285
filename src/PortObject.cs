/*
 * Shows a port as on or off. After it has stayed off for closedDestroyedFadedDelay seconds, both
 * objects are replaced by the faded one.
 */
using UnityEngine;

public class PortObject : ScaleObject
{
		public GameObject on;
		public GameObject off;
		public GameObject faded;
		private bool isOn = true;
		private float fadeTimer;

		private void Start()
		{
				fadeTimer = CInterfaceManager.instance.closedDestroyedFadedDelay;
		}

		public void SetState(bool isOn)
		{
				on.SetActive(isOn);
				off.SetActive(!isOn);
				// Repeated off calls leave the countdown running rather than restarting it.
				if (isOn || this.isOn)
				{
						faded.SetActive(false);
						fadeTimer = CInterfaceManager.instance.closedDestroyedFadedDelay;
				}
				this.isOn = isOn;
		}

		private void Update()
		{
				if (isOn || fadeTimer <= 0.0f)
						return;
				fadeTimer -= Time.deltaTime;
				if (fadeTimer > 0.0f)
						return;
				on.SetActive(false);
				off.SetActive(false);
				faded.SetActive(true);
		}
}
