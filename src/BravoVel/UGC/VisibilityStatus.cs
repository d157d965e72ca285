namespace BravoVel.UGC
{
    /// <summary>
    /// Who sees a scenario on the workshop: None while it is not published, then the workshop's own
    /// visibilities (Private: its author alone, hidden from everyone else).
    /// </summary>
    public enum VisibilityStatus
    {
        None,
        Public,
        FriendsOnly,
        Private
    }
}
