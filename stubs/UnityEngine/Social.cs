// Stand-in for Unity's Social API and UnityEngine.SocialPlatforms: a sign-in stand-in, not a game
// services client. Authenticate signs a local player in; reported achievements and scores are kept
// for this run and shown on request.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
        bool completed { get; }
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                PlayerLoop.Say("services: local player signed in");
                callback(true);
            }
        }

        private sealed class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed { get { return percentCompleted >= 100; } }
        }

        private static LocalUser user = new LocalUser();
        private static readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
        internal static readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

        public static ILocalUser localUser { get { return user; } }

        internal static void Reset()
        {
            user = new LocalUser();
            achievements.Clear();
            scores.Clear();
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated) achievements[achievementID] = new Achievement { id = achievementID, percentCompleted = progress };
            PlayerLoop.Say("services: achievement " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture) + (user.authenticated ? "" : " refused, not signed in"));
            callback(user.authenticated);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
            {
                if (!scores.ContainsKey(board)) scores[board] = new List<long>();
                scores[board].Add(score);
            }
            PlayerLoop.Say("services: score " + score + " to " + board + (user.authenticated ? "" : " refused, not signed in"));
            callback(user.authenticated);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(user.authenticated ? achievements.Values.ToArray<IAchievement>() : new IAchievement[0]);
        }

        public static void ShowAchievementsUI()
        {
            PlayerLoop.Say("services: achievements shown: " + (achievements.Count == 0 ? "none"
                : string.Join(", ", achievements.Values.Select(a => a.id + (a.completed ? " (completed)" : "")))));
        }
    }
}
