// Stand-in for Google Play Games Services (GooglePlayGames): the player counts as signed in; achievements and scores are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser
    {
        public bool authenticated { get { return true; } }
    }

    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();

        internal readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
        internal readonly Dictionary<string, long> scores = new Dictionary<string, long>(); // last score per leaderboard

        public PlayGamesLocalUser localUser { get; } = new PlayGamesLocalUser();

        PlayGamesPlatform() { }

        public Achievement GetAchievement(string achievementId)
        {
            Achievement a;
            if (!achievements.TryGetValue(achievementId, out a))
                achievements[achievementId] = a = new Achievement { Id = achievementId, Name = achievementId };
            return a;
        }

        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            Achievement a = GetAchievement(achievementId);
            a.CurrentSteps += steps;
            Debug.Log("(Play Games) Achievement " + achievementId + " incremented by " + steps + " to " + a.CurrentSteps);
            if (callback != null) callback(true);
        }

        // Progress 100 (percent) unlocks the achievement.
        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            Achievement a = GetAchievement(achievementId);
            a.Progress = progress;
            if (progress >= 100.0) a.IsUnlocked = true;
            Debug.Log("(Play Games) Achievement " + achievementId + " progress " + progress);
            if (callback != null) callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            Debug.Log("(Play Games) Score " + score + " reported to " + board);
            if (callback != null) callback(true);
        }

        internal static void Reset() { Instance = new PlayGamesPlatform(); }
    }

    public interface TokenClient { }
}

namespace GooglePlayGames.BasicApi
{
    public class Achievement
    {
        public string Id { get; internal set; }
        public string Name { get; internal set; }
        public int CurrentSteps { get; internal set; }
        public bool IsUnlocked { get; internal set; }
        internal double Progress;
    }

    // Named by the game's Play Games sources only; empty.
    public class PlayerStats { }
    public enum CommonStatusCodes { }
    public struct PlayGamesClientConfiguration { }
    public enum ResponseStatus { }
}

namespace GooglePlayGames.BasicApi.Events { public interface IEvent { } }
namespace GooglePlayGames.BasicApi.Multiplayer { public class Invitation { } public class TurnBasedMatch { } }
namespace GooglePlayGames.BasicApi.Quests { public interface IQuest { } }
namespace GooglePlayGames.BasicApi.SavedGame { public interface ISavedGameMetadata { } }
namespace GooglePlayGames.Native.PInvoke { public class PlatformConfiguration { } }

// Java bindings named by the game's Com.Google.Android.Gms sources; empty.
namespace Com.Google.Android.Gms.Common.Api
{
    public class PendingResult<R> { }
    public class GoogleApiClient { }
    public class Status { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
    public interface PlayerStats { }
}
