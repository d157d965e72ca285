using UnityEngine;

/// <summary>
/// The music's fade. FadeOut lowers the level of the piece playing to silence over fadeTime
/// seconds; once silent, that piece ends and the next one (the menu theme or the game's music)
/// starts at full level. What is heard is the level times the sound manager's music volume.
/// </summary>
public class DynamicMusic : MonoBehaviour
{
	public static DynamicMusic instance;

	/// <summary>
	/// Seconds a fade takes from full to silent.
	/// </summary>
	public float fadeTime = 2f;

	/// <summary>
	/// The fade level of the piece playing, from 0 (silent) to 1 (full).
	/// </summary>
	public float level { get; private set; }

	/// <summary>
	/// True from FadeOut until the piece has gone silent.
	/// </summary>
	public bool IsFading { get; private set; }

	/// <summary>
	/// How many pieces have started, the first one included.
	/// </summary>
	public int piecesStarted { get; private set; }

	private void Awake()
	{
		instance = this;
		level = 1f;
		piecesStarted = 1;
	}

	/// <summary>
	/// The volume heard: the level times the music volume.
	/// </summary>
	public float Volume
	{
		get { return level * (CSoundManager.instance != null ? CSoundManager.instance.MusicVolume : 1f); }
	}

	/// <summary>
	/// Fades the piece playing out; the next one follows when it is silent.
	/// </summary>
	public void FadeOut()
	{
		IsFading = true;
	}

	private void Update()
	{
		if (!IsFading)
		{
			return;
		}
		level = fadeTime > 0f ? Mathf.MoveTowards(level, 0f, Time.deltaTime / fadeTime) : 0f;
		if (level <= 0f)
		{
			IsFading = false;
			level = 1f;
			piecesStarted++;
		}
	}
}
