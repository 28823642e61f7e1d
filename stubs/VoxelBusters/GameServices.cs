// Stand-in for VoxelBusters Native Plugins game services (VoxelBusters.NativePlugins): a local player who signs in; the player's scores and achievement
// progress kept by the service across launches (GameServices.json in the save folder) and printed by the Show...UI calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum eLeaderboardTimeScope { ALL_TIME }
    public enum eLeaderboardUserScope { GLOBAL }

    public class Score
    {
        public long Value { get; set; }
    }

    public class Achievement { }

    public class LocalUser
    {
        public bool IsAuthenticated { get; internal set; }

        public void Authenticate(Action<bool, string> onCompletion)
        {
            // This signs in at once, without platform UI, and always succeeds, while a real
            // sign-in can fail.
            IsAuthenticated = true;
            EngineHost.Log("GAME SERVICES: signed in as LocalPlayer");
            onCompletion?.Invoke(true, null);
        }

        public void SignOut(Action<bool, string> onCompletion)
        {
            IsAuthenticated = false;
            EngineHost.Log("GAME SERVICES: signed out");
            onCompletion?.Invoke(true, null);
        }

        public override string ToString() => "LocalPlayer (authenticated: " + IsAuthenticated + ")";
    }

    public class Leaderboard
    {
        readonly string id;
        public int MaxResults { get; set; }
        public eLeaderboardUserScope UserScope { get; set; }
        public Score LocalUserScore { get; private set; }

        internal Leaderboard(string id) { this.id = id; }

        public void LoadTopScores(Action<Score[], Score, string> onCompletion)
        {
            LocalUserScore = GameServices.scores.TryGetValue(id, out long value) ? new Score { Value = value } : null;
            // Only the local player's own best score comes back, while a real leaderboard also
            // returns other players' scores.
            onCompletion?.Invoke(LocalUserScore == null ? new Score[0] : new[] { LocalUserScore }, LocalUserScore, null);
        }
    }

    public class GameServices
    {
        sealed class Kept
        {
            public Dictionary<string, long> Scores { get; set; } = new Dictionary<string, long>();
            public Dictionary<string, double> Progress { get; set; } = new Dictionary<string, double>();
        }

        static string FilePath => Path.Combine(Application.persistentDataPath, "GameServices.json");
        static readonly Kept kept = File.Exists(FilePath) ? JsonSerializer.Deserialize<Kept>(File.ReadAllText(FilePath)) : new Kept();
        internal static readonly Dictionary<string, long> scores = kept.Scores;
        static readonly Dictionary<string, double> progress = kept.Progress;

        static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(kept));

        public LocalUser LocalUser { get; } = new LocalUser();

        /// <summary>
        /// This is fixed at true, while the plugin reports false where the service is unavailable.
        /// </summary>
        public bool IsAvailable() => true;

        public Leaderboard CreateLeaderboardWithGlobalID(string globalID) => new Leaderboard(globalID);

        public void ReportScoreWithGlobalID(string globalID, long score, Action<bool, string> onCompletion)
        {
            if (!scores.TryGetValue(globalID, out long best) || score > best) scores[globalID] = score;
            Save();
            onCompletion?.Invoke(true, null);
        }

        public void ReportProgressWithGlobalID(string globalID, double percentage, Action<bool, string> onCompletion)
        {
            if (!progress.TryGetValue(globalID, out double old) || percentage > old) progress[globalID] = percentage;
            Save();
            onCompletion?.Invoke(true, null);
        }

        public void LoadAchievements(Action<Achievement[], string> onCompletion)
        {
            // Each reported id gives one empty Achievement that carries no id or progress.
            onCompletion?.Invoke(progress.Keys.Select(_ => new Achievement()).ToArray(), null);
        }

        public void ShowLeaderboardUIWithGlobalID(string globalID, eLeaderboardTimeScope timeScope, Action<string> onCompletion)
        {
            EngineHost.Log("GAME SERVICES: leaderboards" + (scores.Count == 0 ? ": no scores" : ""));
            foreach (var s in scores.Where(s => string.IsNullOrEmpty(globalID) || s.Key == globalID))
                EngineHost.Log("  " + s.Key + ": " + s.Value);
            onCompletion?.Invoke(null);
        }

        public void ShowAchievementsUI(Action<string> onCompletion)
        {
            EngineHost.Log("GAME SERVICES: achievements" + (progress.Count == 0 ? ": none" : ""));
            foreach (var a in progress) EngineHost.Log("  " + a.Key + ": " + a.Value + "%");
            onCompletion?.Invoke(null);
        }
    }
}
