/// <summary>
/// Plain data record for one chat message, its sender and creation time.
/// </summary>
public class ChatEntry
{
	public int id;

	public IPlayerInfo player;

	public string message;

	public float createdAt;
}
