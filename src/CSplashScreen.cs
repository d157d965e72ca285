using BravoVel;
using System.Runtime.CompilerServices;
using UnityEngine;

public class CSplashScreen : CGameOverlay
{
	public GameObject classicSplash;
	public GameObject cureSplash;

	private void Awake()
	{
	}

	private void Update()
	{
		// Any key, any of the three mouse buttons or the controller select action skips, but only
		// once canSkipVideo allows it.
		if (CUIManager.instance.canSkipVideo)
		{
			if (Input.anyKey)
			{
				EscapeScreen();
				return;
			}
			for (int i = 0; i < 3; i++)
			{
				if (Input.GetMouseButton(i))
				{
					EscapeScreen();
					return;
				}
			}
			CSteamControllerManager instance = CSteamControllerManager.instance;
			if (instance.GetAction(instance.currentSelectAction))
			{
				EscapeScreen();
			}
		}
	}

	public virtual void EscapeScreen()
	{
		// Stops coroutines first so none runs on after the overlay closes.
		base.StopAllCoroutines();
		CUIManager.instance.HideOverlay(this, -1f);
	}
}
