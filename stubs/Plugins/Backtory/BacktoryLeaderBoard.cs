// Stands in for the Backtory SDK's leaderboard: answers from leaderboard.json in the cloud-code answer folder.
using System;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;

namespace Backtory.Core.Public.BacktoryLeaderBoard
{
    public class UserBriefProfile
    {
        public string UserId;
        public string UserName;
    }

    public class UserProfile
    {
        public UserBriefProfile UserBriefProfile;
        public List<int> Scores = new List<int>();
    }

    public class LeaderBoardRank
    {
        public int Rank;
        public List<int> Scores = new List<int>();
    }

    public class LeaderBoardResponse
    {
        public List<UserProfile> UsersProfile = new List<UserProfile>();
    }

    // Base of the game's leaderboards. The file is an array of rows
    // {"userBriefProfile":{"userId":..,"userName":..},"scores":[..]}, ranked by the first score.
    public class BacktoryLeaderBoard
    {
        static List<UserProfile> Rows()
        {
            var rows = new List<UserProfile>();
            string file = Path.Combine(BacktoryCloudcode.Folder, "leaderboard.json");
            JSONNode J = JSONNode.Parse(File.Exists(file) ? File.ReadAllText(file) : "[]");
            for (int i = 0; i < J.Count; i++)
            {
                var U = new UserProfile { UserBriefProfile = new UserBriefProfile { UserId = J[i]["userBriefProfile"]["userId"].Value, UserName = J[i]["userBriefProfile"]["userName"].Value } };
                for (int k = 0; k < J[i]["scores"].Count; k++) U.Scores.Add(J[i]["scores"][k].AsInt);
                rows.Add(U);
            }
            rows.Sort((a, b) => b.Scores[0].CompareTo(a.Scores[0]));
            return rows;
        }

        // Index of the signed-in user's row (by user id or user name), -1 when absent.
        static int Mine(List<UserProfile> rows)
        {
            BacktoryUser me = BacktoryUser.CurrentUser;
            return me == null ? -1 : rows.FindIndex(r => r.UserBriefProfile.UserId == me.UserId || r.UserBriefProfile.UserName == me.Username);
        }

        public void GetPlayerRankInBackground(Action<IBacktoryResponse<LeaderBoardRank>> callback)
        {
            var rows = Rows();
            int i = Mine(rows);
            UnityEngine.Engine.Log("[leaderboard] my rank " + (i < 0 ? "none" : (i + 1).ToString()));
            BacktoryResponse<LeaderBoardRank>.Answer(callback, i < 0 ? 404 : 200, i < 0 ? null : new LeaderBoardRank { Rank = i + 1, Scores = rows[i].Scores });
        }

        public void GetPlayersAroundMeInBackground(int count, Action<IBacktoryResponse<LeaderBoardResponse>> callback)
        {
            var rows = Rows();
            int i = Mine(rows);
            UnityEngine.Engine.Log("[leaderboard] " + count + " around rank " + (i < 0 ? "none" : (i + 1).ToString()));
            if (i < 0) { BacktoryResponse<LeaderBoardResponse>.Answer(callback, 404, null); return; }
            int start = Math.Max(0, Math.Min(i - count / 2, rows.Count - count));
            BacktoryResponse<LeaderBoardResponse>.Answer(callback, 200, new LeaderBoardResponse { UsersProfile = rows.GetRange(start, Math.Min(count, rows.Count - start)) });
        }

        public void GetTopPlayersInBackground(int count, Action<IBacktoryResponse<LeaderBoardResponse>> callback)
        {
            var rows = Rows();
            UnityEngine.Engine.Log("[leaderboard] top " + count);
            BacktoryResponse<LeaderBoardResponse>.Answer(callback, 200, new LeaderBoardResponse { UsersProfile = rows.GetRange(0, Math.Min(count, rows.Count)) });
        }
    }
}
