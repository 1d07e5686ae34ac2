using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The delegate for invitations.  This delegate is invoked whenever
    /// an invitation is received, or if one is available when the
    /// invitation manager starts up.  This can only happen
    /// as a result of <c>GooglePlayGames.Multiplayer.Real.RegisterInvitationDelegate</c>.
    /// </summary>
    /// <param name="invitation">The invitation received This invitation</param>
    /// <param name="shouldAutoAccept">
    /// <c>true</c> if should auto accept the invitation. If this is <c>true</c>,
    /// there is special <see cref="GooglePlayGames.Multiplayer.Real"/> method
    /// to properly handle this situation.
    /// </param>
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
