/*
 * On click, waits until end of frame; if still enabled, optionally saves a breadcrumb and applies
 * each sub-screen in order, then passes the enabled state to the callback.
 */
using System;
using System.Collections;
using UnityEngine;

public class ButtonChooseSubScreen : MonoBehaviour
{
	public bool saveBreadcrumb;

	public IGameSubScreen[] subScreens;

	public Action<bool> onClickCallback;

	public void OnClick()
	{
		StartCoroutine(DoClick());
	}

	private IEnumerator DoClick()
	{
		yield return (object)new WaitForEndOfFrame();
		if (base.enabled)
		{
			if (saveBreadcrumb)
			{
				CUIManager.instance.SaveBreadcrumbCurrent();
			}
			for (int i = 0; i < subScreens.Length; i++)
			{
				CUIManager.instance.SetSubScreen(subScreens[i]);
			}
		}
		onClickCallback?.Invoke(base.enabled);
	}
}
