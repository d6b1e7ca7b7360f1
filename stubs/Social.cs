// Stand-in for the engine's social platform (UnityEngine.Social), a sign-in game service that is not
// rebuilt here: during the run it keeps the best score reported to each leaderboard and answers each
// report with success; its leaderboard UI writes "leaderboard: <id> <score>" to standard output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        static readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!bestScores.TryGetValue(board, out long best) || score > best)
                bestScores[board] = score;
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            foreach (KeyValuePair<string, long> board in bestScores)
                Console.WriteLine("leaderboard: " + board.Key + " " + board.Value);
        }
    }
}
