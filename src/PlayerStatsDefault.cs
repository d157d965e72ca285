/// <summary>
/// Holds the default multiplayer rating shared as a compile-time constant.
/// </summary>
public class PlayerStatsDefault
{
	public const int DEFAULT_MP_RATING = 1000;
}
