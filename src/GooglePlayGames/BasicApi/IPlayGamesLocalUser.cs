using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Callback for when an Invitation has been received.
    /// Implementing applications should handle this callback when
    /// it's called and display the invitation appropriately.
    /// </summary>
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);

}
