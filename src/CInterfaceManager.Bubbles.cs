using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bubbles on the map. Each bonus icon of the game gets a BonusObject on its country once it
/// is due (its delay in days after the day it was made); a click on it goes through
/// IGame.ClickBonusIcon; one nobody clicks disappears after bubbleLifetime game seconds unless its
/// icon disables that. The start country screen adds the user's start bubbles (popping the local
/// player's confirms the start country) and the other player's marker.
/// </summary>
public partial class CInterfaceManager
{
	/// <summary>A game bubble on the map: its object, its age in game seconds, and its fade once it is disappearing.</summary>
	private class MapBubble
	{
		public BonusObject bubble;

		public float age;

		/// <summary>Seconds left of the disappearing; negative while the bubble is not disappearing.</summary>
		public float fadeTimer = -1f;
	}

	/// <summary>The bubbles on the map now (the game's and the start markers); the controller's cursor jumps between them.</summary>
	[System.NonSerialized]
	public List<BonusObject> mpBonuses = new List<BonusObject>();

	/// <summary>Set when a bubble or a gem took this frame's click, so that the click does nothing more.</summary>
	[System.NonSerialized]
	public bool mbBubbleClick;

	/// <summary>The country the effect of a popped bubble or a picked gem starts from (the nuke bubble's nuclear country).</summary>
	[System.NonSerialized]
	public CountryView mpTargetBubbleStart;

	/// <summary>Where on the map that effect starts (the popped bubble's position).</summary>
	[System.NonSerialized]
	public Vector3 splineStartPosition;

	/// <summary>Game seconds a bubble stays before it disappears unclicked.</summary>
	[Header("Bubbles")]
	public float bubbleLifetime = 10f;

	/// <summary>Seconds a disappearing bubble takes to go.</summary>
	public float bubbleFadeTime = 1f;

	/// <summary>Seconds a popped bubble takes to go.</summary>
	public float bubblePopTime = 0.5f;

	private readonly Dictionary<BonusIcon, MapBubble> gameBubbles = new Dictionary<BonusIcon, MapBubble>();

	/// <summary>Icons whose bubble was popped or has gone; they don't come back while the game still holds them.</summary>
	private readonly HashSet<BonusIcon> finishedBubbles = new HashSet<BonusIcon>();

	/// <summary>Positions the next bubble of a kind on a country must take (ForcedKey).</summary>
	private readonly Dictionary<string, Vector3> forcedBubblePositions = new Dictionary<string, Vector3>();

	private BonusObject userBubble;

	private BonusObject p2UserBubble;

	#region Start country bubbles

	/// <summary>The local player's start bubble (null: none); it replaces the one shown before.</summary>
	public void SetUserBubble(BonusObject bubble)
	{
		userBubble = ReplaceBubble(userBubble, bubble);
	}

	/// <summary>The other player's start marker (null: none); it replaces the one shown before.</summary>
	public void SetP2UserBubble(BonusObject bubble)
	{
		p2UserBubble = ReplaceBubble(p2UserBubble, bubble);
	}

	/// <summary>Destroys the bubble shown before unless it is the new one, and registers the new one.</summary>
	private BonusObject ReplaceBubble(BonusObject shown, BonusObject bubble)
	{
		if (shown != null && shown != bubble)
		{
			DestroyBubble(shown);
		}
		if (bubble != null)
		{
			RegisterBubble(bubble);
		}
		return bubble;
	}

	/// <summary>The local player's start bubble has done its work: it pops and is no longer the user bubble.</summary>
	public void ReleaseUserBubbles()
	{
		if (userBubble != null)
		{
			RemoveBubble(userBubble, true);
			userBubble = null;
		}
	}

	/// <summary>
	/// The next bubble of the kind on the country appears at the position (the start country's
	/// infection bubble appears where the start bubble was popped).
	/// </summary>
	public void AddForcedPositionBubble(Country country, Vector3 position, BonusIcon.EBonusIconType type)
	{
		if (country != null)
		{
			forcedBubblePositions[ForcedKey(country, type)] = position;
		}
	}

	private static string ForcedKey(Country country, BonusIcon.EBonusIconType type)
	{
		return country.id + ":" + type;
	}

	#endregion

	#region Game bubbles

	/// <summary>The bubble was popped for its disease (the AI's, or a click the game already counted): it goes.</summary>
	public void ClickBonus(BonusIcon icon)
	{
		ForceClickBonus(icon, icon != null ? icon.disease : null);
	}

	/// <summary>
	/// The game counted a pop of the bubble by the disease (the host's answer, the other player, a
	/// replay): the bubble pops, or, when another player took it, vanishes. A bubble not shown
	/// yet never shows.
	/// </summary>
	public void ForceClickBonus(BonusIcon icon, Disease disease)
	{
		if (icon == null)
		{
			return;
		}
		finishedBubbles.Add(icon);
		MapBubble entry;
		if (gameBubbles.TryGetValue(icon, out entry))
		{
			gameBubbles.Remove(icon);
			bool mine = disease == null || localPlayerDisease == null || disease == localPlayerDisease;
			RemoveBubble(entry.bubble, mine);
		}
	}

	/// <summary>The game hid the bubble (it timed out on the host): it fades away.</summary>
	public void HideBonus(BonusIcon icon)
	{
		if (icon == null)
		{
			return;
		}
		finishedBubbles.Add(icon);
		MapBubble entry;
		if (gameBubbles.TryGetValue(icon, out entry))
		{
			gameBubbles.Remove(icon);
			RemoveBubble(entry.bubble, false);
		}
	}

	/// <summary>
	/// Whether the player may pop bubbles now: a game is being played (not replayed, not over), a
	/// map screen shows with no overlay over it but the tutorial's, the HUD is not aiming an
	/// ability, and no bubble took this frame's click yet.
	/// </summary>
	public bool CanClickBubble()
	{
		IGame game = CGameManager.game;
		if (game == null || game.IsReplayActive || game.CurrentGameState == IGame.GameState.EndGame || mbBubbleClick)
		{
			return false;
		}
		CUIManager ui = CUIManager.instance;
		if (ui == null)
		{
			return true;
		}
		IGameScreen screen = ui.GetCurrentScreen();
		if (!(screen is BaseMapScreen))
		{
			return false;
		}
		CGameOverlay overlay;
		if (ui.GetOpenOverlay(out overlay) && overlay.GetType() != typeof(BravoVel.Tutorial.TutorialPopupOverlay))
		{
			return false;
		}
		CHUDScreen hud = screen as CHUDScreen;
		return hud == null || hud.HudInterfaceMode == EHudMode.Normal;
	}

	/// <summary>A DNA bubble of the disease on its nexus (co-op), on the nexus mark when there is one.</summary>
	public void SpawnNexusDNABubble(Disease disease, Country nexus)
	{
		if (disease == null || nexus == null || World.instance == null)
		{
			return;
		}
		NexusObject mark;
		if (nexusObjects.TryGetValue(disease, out mark) && mark != null && mark.country == nexus)
		{
			AddForcedPositionBubble(nexus, mark.transform.position, BonusIcon.EBonusIconType.NEXUS_DNA);
		}
		BonusIcon icon = new BonusIcon(disease, nexus, BonusIcon.EBonusIconType.NEXUS_DNA);
		icon.delay = 0;
		World.instance.AddBonusIcon(icon);
	}

	/// <summary>
	/// Shows the game's icons that are due and have no bubble yet, and removes the bubbles of icons
	/// the game no longer has.
	/// </summary>
	private void SyncBubbles(IGame game)
	{
		List<BonusIcon> icons = new List<BonusIcon>(game.ActiveBonusIcons);
		HashSet<BonusIcon> active = new HashSet<BonusIcon>(icons);
		finishedBubbles.RemoveWhere(icon => !active.Contains(icon));
		mpBonuses.RemoveAll(bubble => bubble == null);

		List<BonusIcon> gone = null;
		foreach (BonusIcon icon in gameBubbles.Keys)
		{
			if (!active.Contains(icon))
			{
				(gone ??= new List<BonusIcon>()).Add(icon);
			}
		}
		if (gone != null)
		{
			foreach (BonusIcon icon in gone)
			{
				MapBubble entry = gameBubbles[icon];
				gameBubbles.Remove(icon);
				RemoveBubble(entry.bubble, false);
			}
		}

		int turn = World.instance.DiseaseTurn;
		foreach (BonusIcon icon in icons)
		{
			if (icon == null || gameBubbles.ContainsKey(icon) || finishedBubbles.Contains(icon))
			{
				continue;
			}
			if (turn - icon.bornTurn < icon.delay)
			{
				continue;
			}
			ShowGameBubble(game, icon);
		}
	}

	/// <summary>
	/// A bubble for the icon on its country. Bubbles of another player's disease can't be popped
	/// here, and show only where the local player sees the infection.
	/// </summary>
	private void ShowGameBubble(IGame game, BonusIcon icon)
	{
		CountryView view = icon.country != null ? GetCountryView(icon.country.id) : null;
		Vector3 position = BubblePosition(icon, view);
		BonusObject bubble = BonusObject.CreateBonus(icon.type, icon.disease);
		bubble.Initialise(icon, view, position);
		bool others = icon.disease != null && localPlayerDisease != null && icon.disease != localPlayerDisease;
		bubble.SetUnclickable(others);
		if (others && !game.CanSeeDots(icon.country))
		{
			bubble.isVisible = false;
			bubble.gameObject.SetActive(false);
		}
		RegisterBubble(bubble);
		MapBubble entry = new MapBubble();
		entry.bubble = bubble;
		gameBubbles[icon] = entry;
	}

	/// <summary>
	/// A forced position first; then where the icon was already placed (a loaded game); the start
	/// country's infection bubble at the start point; else somewhere inside the country.
	/// </summary>
	private Vector3 BubblePosition(BonusIcon icon, CountryView view)
	{
		Vector3 position;
		if (icon.country != null && forcedBubblePositions.TryGetValue(ForcedKey(icon.country, icon.type), out position))
		{
			forcedBubblePositions.Remove(ForcedKey(icon.country, icon.type));
			return position;
		}
		if (icon.position != Vector3.zero)
		{
			return icon.position;
		}
		if (icon.type == BonusIcon.EBonusIconType.INFECT && icon.country != null && icon.disease != null && icon.disease.nexus == icon.country && icon.country.initialSpawnPosition.HasValue)
		{
			return icon.country.initialSpawnPosition.Value;
		}
		return view != null ? view.GetRandomPositionInsideCountry() : Vector3.zero;
	}

	/// <summary>
	/// Ages the game's bubbles in game time: one past its lifetime starts to disappear (the game
	/// no longer lets it be popped) and, once faded, is hidden in the game.
	/// </summary>
	private void AgeBubbles(IGame game)
	{
		float gameTime = game.DeltaGameTime;
		List<BonusIcon> hiding = null;
		List<BonusIcon> hidden = null;
		foreach (KeyValuePair<BonusIcon, MapBubble> pair in gameBubbles)
		{
			MapBubble entry = pair.Value;
			if (entry.bubble == null)
			{
				(hidden ??= new List<BonusIcon>()).Add(pair.Key);
				continue;
			}
			if (entry.fadeTimer >= 0f)
			{
				entry.fadeTimer -= Time.deltaTime;
				if (entry.fadeTimer <= 0f)
				{
					(hidden ??= new List<BonusIcon>()).Add(pair.Key);
				}
				continue;
			}
			if (pair.Key.disableAutoHide || entry.bubble.mbClicked || entry.bubble.mbBlocked)
			{
				continue;
			}
			entry.age += gameTime;
			if (entry.age >= bubbleLifetime)
			{
				entry.bubble.mbDead = true;
				entry.fadeTimer = bubbleFadeTime;
				(hiding ??= new List<BonusIcon>()).Add(pair.Key);
			}
		}
		if (hiding != null)
		{
			foreach (BonusIcon icon in hiding)
			{
				game.StartHideBonusIcon(icon);
			}
		}
		if (hidden == null)
		{
			return;
		}
		foreach (BonusIcon icon in hidden)
		{
			MapBubble entry;
			if (!gameBubbles.TryGetValue(icon, out entry))
			{
				continue;
			}
			gameBubbles.Remove(icon);
			finishedBubbles.Add(icon);
			if (entry.bubble != null)
			{
				DestroyBubble(entry.bubble);
			}
			game.HideBonusIcon(icon);
		}
	}

	#endregion

	#region Clicks and removal

	/// <summary>The bubble's clicks reach OnBubbleClick (through its button), and it counts as on the map.</summary>
	private void RegisterBubble(BonusObject bubble)
	{
		UIButton button = bubble.GetComponent<UIButton>();
		if (button == null)
		{
			button = bubble.gameObject.AddComponent<UIButton>();
		}
		BonusObject target = bubble;
		EventDelegate.Set(button.onClick, () => OnBubbleClick(target));
		if (!mpBonuses.Contains(bubble))
		{
			mpBonuses.Add(bubble);
		}
	}

	/// <summary>
	/// The player clicked a bubble. The local start bubble confirms the start country; a game
	/// bubble is popped through the game (in an online game a client's click goes to the host,
	/// and the bubble waits, blocked, for its answer); any other bubble just pops.
	/// </summary>
	private void OnBubbleClick(BonusObject bubble)
	{
		if (bubble == null || bubble.mbUnclickable || bubble.mbBlocked || bubble.mbClicked || bubble.mbDead || !bubble.isVisible || !CanClickBubble())
		{
			return;
		}
		mbBubbleClick = true;

		if (bubble == userBubble)
		{
			CCountrySelect countrySelect = CCountrySelect.instance;
			if (countrySelect != null && bubble.countryView != null)
			{
				countrySelect.CountrySelected(bubble.countryView, bubble.transform.position);
			}
			return;
		}

		BonusIcon icon = bubble.bonusIcon;
		MapBubble entry;
		if (icon == null || !gameBubbles.TryGetValue(icon, out entry) || entry.bubble != bubble)
		{
			RemoveBubble(bubble, true);
			return;
		}
		IGame game = CGameManager.game;
		if (game.ClickBonusIcon(icon))
		{
			finishedBubbles.Add(icon);
			gameBubbles.Remove(icon);
			RemoveBubble(bubble, true);
		}
		else if (game.networkView != null && CNetworkManager.network != null && !CNetworkManager.network.IsServer)
		{
			bubble.mbBlocked = true;
		}
	}

	/// <summary>The bubble leaves the map: popped (clicked) or disappearing, it goes after its animation time.</summary>
	private void RemoveBubble(BonusObject bubble, bool popped)
	{
		if (bubble == null)
		{
			return;
		}
		mpBonuses.Remove(bubble);
		if (popped)
		{
			bubble.mbClicked = true;
		}
		else
		{
			bubble.mbDead = true;
		}
		Destroy(bubble.gameObject, popped ? bubblePopTime : bubbleFadeTime);
	}

	/// <summary>The bubble goes at once.</summary>
	private void DestroyBubble(BonusObject bubble)
	{
		mpBonuses.Remove(bubble);
		if (bubble != null)
		{
			Destroy(bubble.gameObject);
		}
	}

	/// <summary>Every bubble goes, with the forced positions.</summary>
	private void ClearBubbles()
	{
		foreach (MapBubble entry in gameBubbles.Values)
		{
			if (entry.bubble != null)
			{
				Destroy(entry.bubble.gameObject);
			}
		}
		gameBubbles.Clear();
		finishedBubbles.Clear();
		forcedBubblePositions.Clear();
		foreach (BonusObject bubble in mpBonuses)
		{
			if (bubble != null)
			{
				Destroy(bubble.gameObject);
			}
		}
		mpBonuses.Clear();
		if (userBubble != null)
		{
			Destroy(userBubble.gameObject);
		}
		if (p2UserBubble != null)
		{
			Destroy(p2UserBubble.gameObject);
		}
		userBubble = null;
		p2UserBubble = null;
	}

	#endregion
}
