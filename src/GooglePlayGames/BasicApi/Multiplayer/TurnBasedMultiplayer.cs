namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// The delegate for turn-based match actions.
    /// This delegate is invoked whenever a match is ready for action.
    /// This can only happen in response to a call to
    /// <see cref="GooglePlayGames.Multiplayer.TurnBasedMultiplayer.RegisterMatchDelegate"/>.
    /// </summary>
    /// <param name="match">Match.</param>
    /// <param name="shouldAutoLaunch">If set to <c>true</c> should auto launch.</param>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
