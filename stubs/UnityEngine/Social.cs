// Stand-in for Unity's Social API and the platform behind it (leaderboards and achievements): a plain
// replacement that keeps what is reported in memory, prints it and answers score loads from it. No
// platform service is reached.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>Best score reported on each leaderboard.</summary>
        public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        /// <summary>Progress last reported for each achievement.</summary>
        public static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public static ILeaderboard CreateLeaderboard() { return new Leaderboard(); }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("[social] score " + score + " on " + (board ?? "(no leaderboard)"));
            if (board != null) scores[board] = scores.TryGetValue(board, out long best) ? Math.Max(best, score) : score;
            callback?.Invoke(board != null);
        }

        public static void ReportProgress(string achievementID, double value, Action<bool> callback)
        {
            Console.WriteLine("[social] achievement " + (achievementID ?? "(no achievement)") + " " + value);
            if (achievementID != null) progress[achievementID] = value;
            callback?.Invoke(achievementID != null);
        }

        class Score : IScore
        {
            public long value { get; set; }
            public int rank { get; set; }
        }

        class Leaderboard : ILeaderboard
        {
            public string id { get; set; }
            public UserScope userScope { get; set; }
            public TimeScope timeScope { get; set; }
            public IScore[] scores { get; private set; } = new IScore[0];
            public IScore localUserScore { get; private set; } = new Score { rank = -1 };

            /// <summary>
            /// Only the best score kept by ReportScore comes back, as the sole entry and ranked 1.
            /// userScope and timeScope are ignored, and an id with no stored score keeps the
            /// default rank of -1.
            /// </summary>
            public void LoadScores(Action<bool> callback)
            {
                if (id != null && Social.scores.TryGetValue(id, out long best))
                {
                    localUserScore = new Score { value = best, rank = 1 };
                    scores = new[] { localUserScore };
                }
                callback(id != null);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public enum UserScope { Global, FriendsOnly }

    public enum TimeScope { Today, Week, AllTime }

    public interface IScore
    {
        long value { get; }
        int rank { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        UserScope userScope { get; set; }
        TimeScope timeScope { get; set; }
        IScore[] scores { get; }
        IScore localUserScore { get; }
        void LoadScores(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
        public static void ShowDefaultAchievementCompletionBanner(bool value) { Console.WriteLine("[social] completion banner " + (value ? "on" : "off")); }
    }
}
