/*
 * Internal interface for platform-specific pieces: fetching player stats and setting popup gravity
 * through a raw native API client pointer, and building a platform configuration and a token
 * client from client settings. ReportProgress is a delegate taking an id, a progress value and a
 * bool callback.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Quests;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{
    internal interface IClientImpl
    {

        void GetPlayerStats(IntPtr apiClientPtr, System.Action<CommonStatusCodes, PlayerStats> callback);

        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);

        PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);

        TokenClient CreateTokenClient(bool reset);
    }

    delegate void ReportProgress(string id, double progress, Action<bool> callback);

}
