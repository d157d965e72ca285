/// <summary>
/// Declares an INetwork implementation with no members of its own.
/// </summary>
public class SteamNetwork : INetwork
{
}
