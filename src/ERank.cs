/// <summary>Which leaderboard entries to show: the player's friends, everyone, or the player's own.</summary>
public enum ERank
{
	Friends,
	Global,
	User
}
