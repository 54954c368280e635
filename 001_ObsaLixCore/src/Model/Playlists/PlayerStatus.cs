namespace ObsaLix.Core.Model.Playlists
{
    /// <summary>
    /// Idle is 0, so a new player reads as idle.
    /// </summary>
    public enum PlayerStatus
    {
        Idle = 0,
        Playing,
        Paused,
        Connecting,
        Configured,
        Disconnecting,
        Retrying,
        Stopping,
        // Not a state the device reports; callers test for it to skip a player whose state is not known.
        Unknown
    }
}
