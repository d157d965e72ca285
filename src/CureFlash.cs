/*
 * Shows a percentage as a label and a sprite fill. Fires the Flash trigger at most once per two
 * seconds and ignores calls made during that window.
 */
using UnityEngine;
using System.Collections;

public class CureFlash : MonoBehaviour
{
	public Animator anim;
	public UILabel percentLabel;
	public UISprite fillSprite;
	bool isFlashing = false;

	public void SetPercent(int perc)
	{
		fillSprite.fillAmount = perc / 100.0f;
		percentLabel.text  = perc.ToString() + "%";
	}

	public void Flash()
	{
		if (isFlashing)
			return;
	
		StartCoroutine(CoFlash());
	}

	IEnumerator CoFlash()
	{
		isFlashing = true;
		anim.SetTrigger("Flash");
		yield return new WaitForSeconds(2);
		isFlashing = false;
	}
}
