// Stand-in for the Google Play Games plug-in's PlayGamesPlatform: a sign-in stand-in. Activate
// makes it the active platform; ShowLeaderboardUI prints the scores reported to that board
// through Social in this run.
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
            return Instance;
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            List<long> board;
            bool any = Social.scores.TryGetValue(leaderboardId, out board);
            PlayerLoop.Say("services: leaderboard " + leaderboardId + " shown: " + (any ? string.Join(", ", board) : "no scores"));
        }
    }
}
