#region usings


#endregion

namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// A delegate function containing a TurnBasedMatch object that
    /// indicates whether the client should automatically launch the game.
    /// </summary>
    /// <param name="match">A TurnBasedMatch object.</param>
    /// <param name="shouldAutoLaunch">If set to <c>true</c> should auto launch.</param>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
