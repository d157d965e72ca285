using System.Collections;
using UnityEngine;

public class ChatMessageItem : MonoBehaviour
{
	public float secondsUntilFadeout = 10f;

	public float fadeoutLength = 2f;

	public RuntimeAnimatorController controllerWithBG;

	public RuntimeAnimatorController controllerWithoutBG;

	public Animator animator;

	public Color32 myColor;

	public Color32 oppColor;

	public Color32 systemColor;

	public Animator anim;

	public UILabel chatMessageLbl;

	private Coroutine fadeOutCoroutine;

	public void Populate(ChatEntry chatEntry, bool isFadeout, bool isBG)
	{
		this.animator.runtimeAnimatorController = (isBG ? this.controllerWithBG : this.controllerWithoutBG);
		if (chatEntry.player != null)
		{
			// Own messages take myColor, others oppColor; a null player marks a system message.
			Color32 color = ((CGameManager.localPlayerInfo == chatEntry.player) ? this.myColor : this.oppColor);
			// NGUI colour tag from RGB hex with alpha dropped, e.g. (255,0,0) gives FF0000.
			string colorHex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
			this.chatMessageLbl.text = "[" + colorHex + "]" + chatEntry.player.name + "[-]: " + chatEntry.message;
		}
		else
		{
			string colorHex = this.systemColor.r.ToString("X2") + this.systemColor.g.ToString("X2") + this.systemColor.b.ToString("X2");
			this.chatMessageLbl.text = "[" + colorHex + "]" + chatEntry.message + "[-]";
		}
		if (isFadeout)
		{
			// Remaining delay measured from creation, so a rebuilt item keeps its original timing.
			float timeLeft = this.secondsUntilFadeout - (Time.time - chatEntry.createdAt);
			if (timeLeft > 0f)
			{
				this.SetTimeout(timeLeft);
			}
			else if (-timeLeft < this.fadeoutLength)
			{
				// Resumes the fade part-way: 1 second into a 2 second fade starts at 0.5.
				float currentValue = -timeLeft / this.fadeoutLength;
				this.anim.Play("Chat_Message_Show_Fade", 0, currentValue);
			}
			else
			{
				// The fade has already finished, so the item stays hidden.
				base.gameObject.SetActive(false);
			}
		}
	}

	public void SetTimeout(float time)
	{
		// Started on Main, so it keeps running if this object is deactivated; Clear stops it.
		this.fadeOutCoroutine = Main.instance.StartCoroutine(this.FadeOutCo(time));
	}

	private IEnumerator FadeOutCo(float time)
	{
		yield return new WaitForSeconds(time);
		// The item may be destroyed during the wait.
		if (this.anim != null)
		{
			this.anim.SetTrigger("Chat_Message_Fade");
		}
	}

	public void Clear()
	{
		if (this.fadeOutCoroutine != null)
		{
			Main.instance.StopCoroutine(this.fadeOutCoroutine);
		}
	}
}
