using UnityEngine;

/// <summary>
/// A part of an IGameScreen that is shown and hidden on its own. The owning screen sets gameScreen
/// and calls Initialise once, Setup when the screens are reset, and FadeIn/FadeOut when it changes
/// the active subscreen of a category. At most one subscreen per category is active.
/// </summary>
public class IGameSubScreen : MonoBehaviour
{
	/// <summary>
	/// The screen that owns this subscreen. Set by IGameScreen.Initialise, not by the scene.
	/// </summary>
	[System.NonSerialized]
	public IGameScreen gameScreen;

	/// <summary>
	/// Subscreens of the same category replace each other. A null or empty category means "main".
	/// </summary>
	public string category;

	/// <summary>
	/// The panel that draws this subscreen. When the scene leaves it unset, the panel on this
	/// object or, failing that, on its first child is used.
	/// </summary>
	public UIPanel panel;

	/// <summary>
	/// Called once by the owning screen, before anything is shown. Overrides wire their buttons here
	/// and call the base first.
	/// </summary>
	public virtual void Initialise()
	{
		if (panel == null)
		{
			panel = GetComponent<UIPanel>();
			if (panel == null && transform.childCount > 0)
			{
				panel = transform.GetChild(0).GetComponent<UIPanel>();
			}
		}
	}

	/// <summary>
	/// Called by the owning screen's Setup, when the screens are reset for a new game or on return to
	/// the menu. The base holds no per-game state; overrides clear theirs.
	/// </summary>
	public virtual void Setup()
	{
	}

	/// <summary>
	/// Called by the owning screen's Refresh for the active subscreens. The base shows no data;
	/// overrides update their labels.
	/// </summary>
	public virtual void Refresh()
	{
	}

	/// <summary>
	/// Shows or hides the whole subscreen, children included. A shown subscreen is fully opaque.
	/// </summary>
	public virtual void SetActive(bool enable)
	{
		NGUITools.SetActive(gameObject, enable);
		if (enable && panel != null)
		{
			panel.alpha = 1f;
		}
	}

	/// <summary>
	/// Shows the subscreen when its screen makes it the active one of its category.
	/// </summary>
	public void FadeIn()
	{
		SetActive(true);
	}

	/// <summary>
	/// Hides the subscreen when its screen replaces or hides it.
	/// </summary>
	public void FadeOut()
	{
		SetActive(false);
	}

	/// <summary>
	/// Returns to the screen and subscreens saved by the last breadcrumb. Wired to the back button
	/// of menu subscreens; the root menu overrides it to do nothing.
	/// </summary>
	protected virtual void Back()
	{
		CUIManager.instance.GoBack();
	}

	/// <summary>
	/// Moves on to the next step. The base has no next step, so it stays where it is; subscreens with
	/// one (the new-game menu) override it.
	/// </summary>
	protected virtual void Forward()
	{
	}
}
