/*
 * Runs a clickable multiplayer gem on the map. Initialise places it in a country inside fixed
 * bounds and copies its effect's lifetime, and Update draws the remaining lifetime as a cooldown
 * arc. A click blocks the gem and hands it to the interface manager, which later either places it
 * through Place or returns it through CancelMove, and both paths clear the block. Expire plays the
 * timeout animation and destroys the gem six seconds later. The mbBlocked, mbUnclickable and
 * isVisible flags decide which mouse events still act.
 */
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

public class GemObject : ScaleObject {
    public Animator gemAnimator;

	public string gemSoundFX;
	public string gemInteractFX;
	public string gemPlaceFX;
	public string gemExpireFX;
	public ParticleSystem spawnParticles;

	public Renderer cooldown;
	private Material cooldownMaterial;

    public GameObject fxIncreaseObj;
    public GameObject fxDecreaseObj;
    public GameObject gemFillShatteredObj;
	public GameObject gemFillObj;

    public GameObject icon_Biohazard;
    public GameObject icon_NoBiohazard;
    public GameObject icon_Visibility;


    [HideInInspector]
	public CountryView mpCountry;

	[HideInInspector]
	public GemEffect gemEffect;

	/// <summary>
	/// Set by other code to refuse all hover and click handling.
	/// </summary>
	internal bool mbUnclickable = false;
	internal bool mbClicked = false;
	/// <summary>
	/// True from a click until the gem is placed or cancelled, so repeat clicks are ignored
	/// meanwhile.
	/// </summary>
	internal bool mbBlocked = false;
	internal int gemID;
	/// <summary>
	/// Lifetime at initialisation, the denominator for the cooldown arc.
	/// </summary>
	internal int lifetime;

	/// <summary>
	/// Only the local player's gems play sound effects.
	/// </summary>
	internal bool isMine;

	public Collider gemCollider;

	public bool initialised = false;

    private Renderer[] renderers;

    private bool isVisible = true;

    /// <summary>
    /// Resting position that CancelMove returns to when no position is given.
    /// </summary>
    public Vector3 currentPosition;

    void Awake() {
        // Collected once, including this object's own renderer, for SetVisible.
        renderers = GetComponentsInChildren<Renderer>();
    }
     
	public void Initialise(GemEffect gem, CountryView country, bool isMine, Vector3? startPos=null)
    {
		initialised = true;
		mbUnclickable = false;
		mbBlocked = false;
		gemID = gem.id;
		gemEffect = gem;
		lifetime = gemEffect.lifeTime;
		mpCountry = country;
		this.isMine = isMine;
		Vector3 newPos;
		if (startPos.HasValue) {
			newPos = startPos.Value;
		} else {
			newPos = mpCountry.GetRandomPositionInsideCountry();
		}
		// Positions are kept at y ≤ 7.3 and x within -16.5 to 17.5.
		if (newPos.y > 7.3f) {
			newPos.y = 7.3f;
		}
		newPos.x = Mathf.Clamp(newPos.x, -16.5f, 17.5f);
		transform.position = newPos;

		currentPosition = newPos;

		if (isMine && !string.IsNullOrEmpty(gemSoundFX) && CSoundManager.instance != null)
			CSoundManager.instance.PlaySFX(gemSoundFX);

		if (gemCollider == null)
        {
			gemCollider = GetComponent<Collider>();
        }

		// Reading Renderer.material makes a per-renderer copy; keeping it lets Update set its
		// angle alone and OnDestroy free it.
		cooldownMaterial = cooldown.material;
		cooldown.material = cooldownMaterial;
    }

	void Update()
	{
		if (gemEffect != null)
		{
			// Remaining over starting lifetime: starting at 20 and now at 10 gives 0.5, an angle
			// near 3.15 that heads toward 6.3 as the lifetime runs out.
			float f = (float)gemEffect.lifeTime / (float)lifetime;
			cooldownMaterial.SetFloat("_MinAngle", Mathf.Lerp(6.3f, 0.00001f, f));
		} 
		else
        {
			if (cooldownMaterial == null)
			{
				cooldownMaterial = cooldown.material;
				cooldown.material = cooldownMaterial;
			}
			
			// Without an effect, the arc is drawn at a fixed quarter of the same range.
			cooldownMaterial.SetFloat("_MinAngle", Mathf.Lerp(0.0001f, 6.3f, 0.25f));
		}
	}

	void OnMouseOver()
	{
		if (mbClicked || mbUnclickable || CUIManager.instance.IsHovering())
			return;

        gemAnimator.SetBool("Hover", true);
    }

	void OnMouseExit()
	{
        gemAnimator.SetBool("Hover", false);
    }

    void OnMouseDown()
    {
        // Don't allow (MyGem) interaction if it is not your current turn
        if (CInterfaceManager.instance != null)
        {
            // Checks run before the block is set, so a refused click leaves the gem clickable.
            if (!CInterfaceManager.instance.CanClickBubble())
            {
                return;
            }
        }

		if (mbUnclickable)
			return;

		if (mbBlocked || CUIManager.instance.IsHovering())
			return;

		if (!isVisible)
			return;

		mbBlocked = true;

		if (isMine && !string.IsNullOrEmpty(gemInteractFX) && CSoundManager.instance != null)
			CSoundManager.instance.PlaySFX(gemInteractFX);

		if (CInterfaceManager.instance != null)
        {
			CInterfaceManager.instance.mbBubbleClick = true;
		}
		
		gemAnimator.SetBool("Clicked", true);
		// The interface manager is used here without a null check, unlike the guarded calls above.
		CInterfaceManager.instance.DoGemClick(this);
		CInterfaceManager.instance.mpTargetBubbleStart = mpCountry;

	}

	public void SetVisible(bool isVisible) {
		for (var i = 0; i < renderers.Length; i++) {
			renderers[i].enabled = isVisible;
		}
		// A hidden gem also stops receiving mouse events, and OnMouseDown refuses it through
		// isVisible.
		gemCollider.enabled = isVisible;
		this.isVisible = isVisible;
	}

	internal void Expire()
	{
		StartCoroutine(DoExpire());
	}

	IEnumerator DoExpire()
	{
		if (mbBlocked)
        {
			// A gem still held after a click resets the HUD before it times out.
			CHUDScreen.instance.Default();
		}
		gemAnimator.SetBool("Times_up", true);
		mbBlocked = true;

		yield return new WaitForSeconds(6.0f);
		// Destroy takes effect at the end of the frame, so the removal call after it still runs.
		GameObject.Destroy(this.gameObject);
		CInterfaceManager.instance.RemoveScaleObject(this);
	}

	void OnDestroy()
    {
		if (cooldownMaterial != null)
        {
			// Frees the material copy made in Initialise or Update.
			Destroy(cooldownMaterial);
		}
	}

	internal void CancelMove(Vector3? pos = null)
	{
		StartCoroutine(DoCancel(pos));
	}

	IEnumerator DoCancel(Vector3? pos=null) {
		// Note: cancel either after hover time or after click animation if clicked
		gemAnimator.SetBool("Clicked", false);
		gemAnimator.SetBool("Placed", true);
		mbBlocked = false;

		if (isMine && !string.IsNullOrEmpty(gemPlaceFX) && CSoundManager.instance != null)
			CSoundManager.instance.PlaySFX(gemPlaceFX);

		var currentStateInfo = gemAnimator.GetCurrentAnimatorStateInfo(0);
		if (currentStateInfo.IsName("Gem_Clicked"))
		{
			Debug.LogWarning("Lenght: " + gemAnimator.GetCurrentAnimatorStateInfo(0).length + " normalizedTime: " + gemAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime);
			Debug.LogWarning("LOL gross api name");
			// Seconds already spent in the clicked state: normalizedTime 0.5 of a 1.2-second clip
			// waits 0.6 seconds.
			var timeYet = gemAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime * gemAnimator.GetCurrentAnimatorStateInfo(0).length;
			yield return new WaitForSeconds(timeYet);
		} 
		else 
		{
			var hover = gemAnimator.GetCurrentAnimatorStateInfo(0);
			if (hover.IsName("Gem_Hover"))
			{
				Debug.LogWarning("LOLOLOL");
				yield return new WaitForSeconds(0.6f);
			}
		}

		// Note: wait for next frame so SetBool("Placed", true) can take effect
		yield return null;

		gemAnimator.SetBool("Placed", false);
		// Without a given position the gem snaps back to where it last rested.
		transform.position = pos ?? currentPosition;
	}

	internal void Place(CountryView country, Vector3 position) {
		mpCountry = country;

		(CGameManager.game as MultiplayerGame).MoveGem(gemEffect, country.GetCountry());

		// Stops any pending cancel or expiry coroutine so it cannot move the gem back or destroy it
		// after placement; stopped inside DoPlaced, it would stop DoPlaced too.
		StopAllCoroutines();
		StartCoroutine(DoPlaced(position));
		// Set after starting DoPlaced so later cancels return here.
		currentPosition = position;
	}

	
	IEnumerator DoPlaced(Vector3 position) {
		gemAnimator.SetBool("Clicked", false);
		gemAnimator.SetBool("Placed", true);
		mbBlocked = false;

		if (isMine && !string.IsNullOrEmpty(gemPlaceFX) && CSoundManager.instance != null)
			CSoundManager.instance.PlaySFX(gemPlaceFX);
		
		// Note: wait for next frame so SetBool("Placed", true) can take effect
		yield return null;

		gemAnimator.SetBool("Placed", false);

	}

    public void SetGemType(string GemAbility)
    {
        // Each known ability switches on its icon and effect object; unrecognised names leave
        // every object as it is.
        switch (GemAbility)
        {
            case "MP_Gems_Help_Strength":
                icon_Biohazard.SetActive(true);
                fxIncreaseObj.SetActive(true);

                break;

            case "MP_Gems_Help_Weaken":

                icon_NoBiohazard.SetActive(true);
                fxDecreaseObj.SetActive(true);

                break;

            case "MP_Gems_Help_Visibility":
                icon_Visibility.SetActive(true);
                gemFillObj.SetActive(true);
                gemFillShatteredObj.SetActive(false);

                break;

            case "MP_Gems_Help_Destroy":
                icon_Biohazard.SetActive(true);
                gemFillObj.SetActive(false);
                gemFillShatteredObj.SetActive(true);

                break;
        }
    }
}
