/*
 * Fills the leaderboard screen from four sources: the overall top list, the rows around the
 * current player, today's top list and yesterday's winners, the last two from cloud code. Each
 * load method switches the visible panel, logs an analytics event, records LastType, clears
 * Rank_List and shows the loading overlay before its request goes out. The around-me, overall and
 * today callbacks fill Rank_List and call draw, which empties a list root and starts the insert
 * coroutine that spawns one row prefab per entry. The yesterday path builds rows straight from
 * JSON in InsertPrevDay. Both draw and the yesterday callback call StopAllCoroutines, so a newer
 * load halts row spawning left over from an older one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Backtory.Core.Public;
using Backtory.Core.Public.BacktoryLeaderBoard;
using SimpleJSON;
public class LeaderBoard_manager : MonoBehaviour
{
    public MeldarioTAB Mytab;
    /// <summary>
    /// Cleared at the start of every load, filled by the around-me, overall and today callbacks,
    /// and read row by row by insert.
    /// </summary>
    public List<Ranking> Rank_List = new List<Ranking>();
    /// <summary>
    /// Server unix time of the last successful around-me or overall load; stays 0 until one
    /// succeeds.
    /// </summary>
    public int LastUpdate = 0;
    public CurListType LastType;
    public MeldarioMultiLanguageClient title;
    private JSONNode PrevDayJson;
    /// <summary>
    /// Labels for today's prize amounts; Load_TOP_Today writes entry i of the server's
    /// TopDayLeaderBoardGift into label i, so that array must be at least as long as this one.
    /// </summary>
    public Text[] DayGift;
    public void Update()
    {
        // Releasing the space key reloads the overall top 50.
        if (Input.GetKeyUp(KeyCode.Space))
            Load_TOP_Total(50);
    }
    public void LoadAroundMe(int count)
    {
        mainLeaderBoard.SetActive(true);
        DayLeaderBoard.SetActive(false);
        // Setting a new key and then calling StartSync refreshes the localized title.
        title.Key = "leaderboard_title_aroundme";
        title.StartSync();
        
        UnityEngine.Analytics.Analytics.CustomEvent("LeaderBoard", new Dictionary<string, object>
                    {
                        { "LoadAroundMe", true }
                    });
        LastType = CurListType.AroundMe;
        Rank_List.Clear();
        WindowsCtrl.Ins.loading.StartLoading();
        // Filled by the first callback and read by the nested one, which numbers the returned rows
        // around it.
        int MyRank = 0;
        GameLeaderBoard leaderBoard = new GameLeaderBoard();
        // Two chained requests: first the player's own rank, then the players around them only if
        // that succeeds. The loading overlay closes when the first answer arrives.
        leaderBoard.GetPlayerRankInBackground((IBacktoryResponse<LeaderBoardRank> myRankResponse) =>
       {
           WindowsCtrl.Ins.loading.End();
           if (myRankResponse.Successful)
           {
               MyRank = myRankResponse.Body.Rank;
               leaderBoard.GetPlayersAroundMeInBackground(count, (IBacktoryResponse<LeaderBoardResponse> rankResponse) =>
               {
                   if (rankResponse.Successful)
                   {
                       LastUpdate = MainMenuCtrl.Ins.server.Now_unix;
                       // Index of the current player within the returned rows. It stays 0 if their
                       // username is not in the response, so numbering then counts upward from
                       // MyRank starting at the first row.
                       int pos = 0;
                       for (int i = 0; i < rankResponse.Body.UsersProfile.Count; i++)
                       {
                           UserProfile U = rankResponse.Body.UsersProfile[i];
                           Ranking R = new Ranking();
                           // Every row first gets MyRank; the two loops below rewrite the rows
                           // before and after pos.
                           R.Num = MyRank;
                           // Only the first score of each profile is shown.
                           R.score = U.Scores[0];
                           R.username = U.UserBriefProfile.UserName;
                           R.userid = U.UserBriefProfile.UserId;
                           if (R.username == MainMenuCtrl.Ins.user.username)
                               pos = i;
                           Rank_List.Add(R);
                       }
                       
                       // Rows before pos count down from MyRank and rows after count up. Example:
                       // MyRank 10, five rows, player at index 2 gives 8, 9, 10, 11, 12.
                       int counter = 1;
                       for (int i = pos - 1; i >= 0; i--)
                       {
                           Rank_List.ToArray()[i].Num = MyRank - counter;
                           counter = counter + 1;
                       }

                       counter = 1;
                       for (int i = pos + 1; i < Rank_List.Count; i++)
                       {
                           Rank_List.ToArray()[i].Num = MyRank + counter;
                           counter = counter + 1;
                       }
                       draw(root);

                   }

               });
           }
       });
    }
    public void Load_TOP_Total(int count)
    {
        mainLeaderBoard.SetActive(true);
        DayLeaderBoard.SetActive(false);
        title.Key = "leaderboard_title_total";
        title.StartSync();

        UnityEngine.Analytics.Analytics.CustomEvent("LeaderBoard", new Dictionary<string, object>
                    {
                        { "Load_TOP_Total", true }
                    });
        LastType = CurListType.Total;
        Rank_List.Clear();
        WindowsCtrl.Ins.loading.StartLoading();
        GameLeaderBoard leaderBoard = new GameLeaderBoard();

        // Rows arrive in rank order, so the row at position i is numbered i + 1.
        leaderBoard.GetTopPlayersInBackground(count, (IBacktoryResponse<LeaderBoardResponse> rankResponse) =>
            {
                WindowsCtrl.Ins.loading.End();
                if (rankResponse.Successful)
                {

                    for (int i = 0; i < rankResponse.Body.UsersProfile.Count; i++)
                    {
                        LastUpdate = MainMenuCtrl.Ins.server.Now_unix;
                        UserProfile U = rankResponse.Body.UsersProfile[i];
                        Ranking R = new Ranking();
                        R.Num = i + 1;
                        R.userid = U.UserBriefProfile.UserId;
                        R.score = U.Scores[0];
                        R.username = U.UserBriefProfile.UserName;
                        Rank_List.Add(R);

                    }
                    draw(root);

                }
            });
    }
    public void Load_TOP_Today()
    {
        // Gift labels are filled before the request, from values the server object already holds.
        for (int i = 0; i < DayGift.Length; i++)
            DayGift[i].text = MainMenuCtrl.Ins.server.TopDayLeaderBoardGift[i].ToString();
        // Today's list uses its own panel and root, and the title is left unchanged here.
        mainLeaderBoard.SetActive(false);
        DayLeaderBoard.SetActive(true);
        UnityEngine.Analytics.Analytics.CustomEvent("LeaderBoard", new Dictionary<string, object>
                    {
                        { "Load_TOP_Today", true }
                    });
        LastType = CurListType.Today;
        Rank_List.Clear();
        WindowsCtrl.Ins.loading.StartLoading();
        // Cloud code returns a JSON string with a TopPlayer array of profiles and a mytodayrank
        // object holding the player's own rank and scores.
        BacktoryCloudcode.RunInBackground<string>("GetDayLeadrBoard", null, (IBacktoryResponse<string> backtoryResponse) =>
         {
             WindowsCtrl.Ins.loading.End();
             if (backtoryResponse.Successful)
             {
                 JSONNode J = JSONNode.Parse(backtoryResponse.Body.ToString());
                 for (int i = 0; i < J["TopPlayer"].Count; i++)
                 {
                     Ranking R = new Ranking();
                     R.Num = i + 1;
                     R.rank = (i + 1).ToString();

                     R.username = J["TopPlayer"][i]["userBriefProfile"]["userName"].Value;
                     R.userid = J["TopPlayer"][i]["userBriefProfile"]["userId"].Value;
                     R.score = J["TopPlayer"][i]["scores"][0].AsInt;
                     Rank_List.Add(R);
                 }
                 // Rows start drawing before the player's own summary row below is filled in.
                 draw(root_dayLeaderboadr);
                 MyTodayNowRank = J["mytodayrank"]["rank"].AsInt;
                 MyTodayNowScore = J["mytodayrank"]["scores"][0].AsInt;
                 // A rank of -1 means the player has no entry today, so the summary row shows rank
                 // 0 and score 0. Both branches pass gift 0, which hides the coin display.
                 if (MyTodayNowRank == -1 )
                 {
                         MyTodayRank.gameObject.SetActive(true);
                         Ranking R = new Ranking();
                         R.Num = 0;
                         R.rank = "0";
                         R.username = MainMenuCtrl.Ins.user.username;
                          R.userid = MainMenuCtrl.Ins.user.userid;
                         R.score = 0;
                         MyTodayRank.Draw(R, 0);
                 }
                 else{
                         MyTodayRank.gameObject.SetActive(true);
                         Ranking R = new Ranking();
                         R.Num = MyTodayNowRank;
                         R.rank = MyTodayNowRank.ToString();
                         R.username = MainMenuCtrl.Ins.user.username;
                         R.userid = MainMenuCtrl.Ins.user.userid;
                         R.score = MyTodayNowScore;
                         MyTodayRank.Draw(R, 0);
                 }

             }
             else
             {
                 WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.info, this.gameObject, true);
             }
         });
    }
    public void Load_TOP_YesterDay()
    {
        title.Key = "leaderboard_title_yesterday";
        title.StartSync();
        
        UnityEngine.Analytics.Analytics.CustomEvent("LeaderBoard", new Dictionary<string, object>
                    {
                        { "Load_TOP_YesterDay", true }
                    });
        LastType = CurListType.YesterDay;
        // Uses the main panel and root like the overall list, but its rows come from
        // InsertPrevDay, not Rank_List.
        mainLeaderBoard.SetActive(true);
        DayLeaderBoard.SetActive(false);
        Rank_List.Clear();
        WindowsCtrl.Ins.loading.StartLoading();
        BacktoryCloudcode.RunInBackground<string>("GetYesterdayLeadrBoard", null, (IBacktoryResponse<string> backtoryResponse) =>
         {
             WindowsCtrl.Ins.loading.End();
             if (backtoryResponse.Successful)
             {
                 JSONNode J = JSONNode.Parse(backtoryResponse.Body.ToString());
                 // Stops any row spawning still running so only this coroutine adds rows to root.
                 StopAllCoroutines();
                 StartCoroutine(InsertPrevDay(J["PrevTop"]));

             }
             else
             {
                 WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.info, this.gameObject, true);
             }
         });
    }
    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount stays fixed during the loop and
    /// every old row is removed before new ones appear.
    /// </summary>
    public void draw(GameObject listRoot)
    {
        for (int i = 0; i < listRoot.transform.childCount; i++)
            Destroy(listRoot.transform.GetChild(i).gameObject);
        StopAllCoroutines();
        StartCoroutine(insert(listRoot));
    }
    /// <summary>
    /// Spawns one row per Rank_List entry, 0.05 s apart, with gift 0 so no coins show. It reads
    /// Rank_List at each step, so it sees the list as it is when each row is made.
    /// </summary>
    IEnumerator insert(GameObject listRoot)
    {


        for (int i = 0; i < Rank_List.Count; i++)
        {
            GameObject obj = Instantiate(list, listRoot.transform);
            obj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
            obj.GetComponent<RankObjDraw>().Draw(Rank_List[i],0);
            yield return new WaitForSeconds(0.05f);
        }
      
    }
    /// <summary>
    /// Clears root and spawns yesterday's rows from JSON, numbered by position. Each entry's Gift
    /// is passed so its coin amount shows when it is not 0. The two waits space rows 0.1 s apart.
    /// </summary>
    IEnumerator InsertPrevDay(JSONNode J)
    {
        for (int i = 0; i < root.transform.childCount; i++)
            Destroy(root.transform.GetChild(i).gameObject);
        for (int i = 0; i < J.Count; i++)
        {
            Ranking R = new Ranking();
            R.Num = i + 1;
            R.userid = J[i]["userid"].Value;
            R.username = J[i]["userName"].Value;
            R.score = J[i]["Point"].AsInt;
            GameObject obj = Instantiate(list, root.transform);
            obj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
            obj.GetComponent<RankObjDraw>().Draw(R, J[i]["Gift"].AsInt);
            yield return new WaitForSeconds(0.05f);
            yield return new WaitForSeconds(0.05f);
        }
    }


    /// <summary>
    /// root holds rows for the around-me, overall and yesterday lists, and root_dayLeaderboadr
    /// holds today's rows; the last two are the panels toggled between the main and day views.
    /// </summary>
    public GameObject root, root_dayLeaderboadr, mainLeaderBoard, DayLeaderBoard;
    /// <summary>
    /// Row showing the current player's own standing on today's list.
    /// </summary>
    public RankObjDraw MyTodayRank;
    /// <summary>
    /// Row prefab instantiated per entry; it needs a RectTransform and a RankObjDraw.
    /// </summary>
    public GameObject list;
    /// <summary>
    /// Own rank and score from the last successful today load.
    /// </summary>
    public int MyTodayNowRank = 0;
    public int MyTodayNowScore = 0;
}
