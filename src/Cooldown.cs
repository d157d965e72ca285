/*
 * Drains a fill sprite from 1 to 0 over the given game time and then hides itself. IsOnCooldown
 * reports whether the object is still active.
 */
using UnityEngine;

public class Cooldown : MonoBehaviour
{
	public UISprite sprite;
	float delta;

	void Awake()
	{
		gameObject.SetActive(false);
	}

	void Update()
	{
		sprite.fillAmount -= (CGameManager.game.DeltaGameTime * delta);

		if (sprite.fillAmount <= 0)
			gameObject.SetActive(false);
	}

	public void SetCooldownTime(float time)
	{
		sprite.fillAmount = 1;
		delta = 1 / time;

		gameObject.SetActive(true);
	}

	public bool IsOnCooldown()
	{
		return gameObject.activeSelf;
	}
}
