using UnityEngine;

/// <summary>
/// One vampire of a vampire disease (Disease.vampires). It lives in currentCountry at
/// currentPosition, or travels in a vehicle with currentCountry null. Ids come from a counter shared
/// by all vampires, which saves keep (GetCounter/ResetCounter) so ids stay unique after a load.
/// </summary>
public class Vampire
{
	/// <summary>
	/// Health a new vampire starts with.
	/// </summary>
	public const float DefaultHealth = 100f;

	private static int counter;

	public int id;

	public Disease actingDisease;

	public Country currentCountry;

	public Vector3? currentPosition;

	public float vampireHealth;

	public float vampireHealthMax;

	/// <summary>
	/// A new vampire with the next id and full health.
	/// </summary>
	public static Vampire Create()
	{
		Vampire vampire = new Vampire();
		counter++;
		vampire.id = counter;
		vampire.vampireHealthMax = DefaultHealth;
		vampire.vampireHealth = DefaultHealth;
		return vampire;
	}

	/// <summary>
	/// The last id handed out.
	/// </summary>
	public static int GetCounter()
	{
		return counter;
	}

	public static void ResetCounter(int value)
	{
		counter = value;
	}
}
