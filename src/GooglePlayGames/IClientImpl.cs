/*
 * Internal contracts that a platform client implementation fills in: its configuration, an
 * asynchronous player-stats lookup and token access.
 */
namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.Native.PInvoke;
    using GooglePlayGames.BasicApi;

    internal interface IClientImpl
    {
        PlatformConfiguration CreatePlatformConfiguration();

        void GetPlayerStats(
            System.IntPtr apiClient, Action<CommonStatusCodes, PlayGamesLocalUser.PlayerStats> callback);

        TokenClient CreateTokenClient();
    }

    /// <summary>
    /// Callback shape for reporting progress on an item by id, answered through a bool callback.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}
