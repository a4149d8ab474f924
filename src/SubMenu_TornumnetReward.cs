/*
 * Shows the final standings with rewards for the tournament open in the match view, and claims the
 * user's reward from the server. show feeds that view's table controller its tournament and team
 * data, computes the home-only table, draws one row per rank and records the user's rank.
 * GetReward sends that rank, so show must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using RestSharp;
using Backtory.Core.Public;

public class SubMenu_TornumnetReward : MonoBehaviour
{
    public Transform root;
    public GameObject objdraw;

    /// <summary>
    /// Counted from 1; it keeps its previous value if the user's id is not in the table.
    /// </summary>
    private int myRank;
    public tornoment MyTor = new tornoment();
    public List<TornomentTeamData> AllTeamData = new List<TornomentTeamData>();


    public void show()
    {
        MyTor = WindowsCtrl.Ins.subMenutornumnetmatch.mytor;
        for (int a = 0; a < root.childCount; a++)
        {
            Destroy(root.GetChild(a).gameObject);
        }
        WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.MyTor = WindowsCtrl.Ins.subMenutornumnetmatch.mytor;
        WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.AllTeamData = WindowsCtrl.Ins.subMenutornumnetmatch.AllTeamData;
        // Calls CalculateTabe directly rather than Draw, so the table is computed without drawing
        // the table view.
        WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.CalculateTabe(false);
        for (int a = 0; a < WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.Table.Count; a++)
        {
            GameObject C = Instantiate(objdraw, root.position, root.rotation);
            C.transform.SetParent(root);
            C.transform.localScale = new Vector3(1, 1, 1);
            // Index into the match view's team list for this row's team.
            int index = WindowsCtrl.Ins.subMenutornumnetmatch.GetIndex(WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.Table[a].Team);
            Rank r = new Rank();
            r = WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.Table[a];
            if(r.Team == MainMenuCtrl.Ins.user.id)
            {
                myRank = a+1;
            }

            int reward = 0;
            // Only the first two places get a reward amount, taken from the server's data for this
            // reward type; every other row shows 0.
            if(a == 0)
            {
                reward = MainMenuCtrl.Ins.server.tornomentdata[MyTor.rewardtype].st1;
            }
            else if(a == 1)
            {
                reward = MainMenuCtrl.Ins.server.tornomentdata[MyTor.rewardtype].st2;
            }
            C.GetComponent<Tournament_reward_obj>().Draw(
            a,
            WindowsCtrl.Ins.subMenutornumnetmatch.AllTeamData[index].id,
            WindowsCtrl.Ins.subMenutornumnetmatch.AllTeamData[index].username,
            WindowsCtrl.Ins.subMenutornumnetmatch.AllTeamData[index].team.logoid,
            r.Point,
            r.SetRatio,
            r.PointRatio,
            reward
            );
        }
        gameObject.SetActive(true);
    }

    public void GetReward()
    {
        WindowsCtrl.Ins.ButtonSound.PlaySound1();
        WindowsCtrl.Ins.loading.StartLoading();
        JsonObject j = new JsonObject();
        // Request fields are read from WindowsCtrl.Ins.TorReward, and the rank comes from the last
        // show call.
        j.Add("id", WindowsCtrl.Ins.TorReward.MyTor.id);
        j.Add("profileid", MainMenuCtrl.Ins.user.id);
        j.Add("rank", myRank);
        j.Add("tornomenttype", WindowsCtrl.Ins.TorReward.MyTor.rewardtype);
        BacktoryCloudcode.RunInBackground<string>("take_tornoment_reward", j, (IBacktoryResponse<string> backtoryResponse) =>
        {
            WindowsCtrl.Ins.loading.End();
            // On success, the returned coin is added, the tournament is dropped from the local
            // list, this panel hides and the win screen opens; any failure only shows a network
            // warning.
            if (backtoryResponse.Successful)
            {
                JSONNode re = JSONNode.Parse(backtoryResponse.Body);
                int coin = re["coin"].AsInt;
                MainMenuCtrl.Ins.AddTimingCoin(coin);
                Tournament_Ctrl.Ins.tornoment_center.removeTor(WindowsCtrl.Ins.TorReward.MyTor.id);
                WindowsCtrl.Ins.TorReward.gameObject.SetActive(false);
                WindowsCtrl.Ins.Go_TouarnamentWin();
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject);
            }

        });
    }

    void Update()
    {

    }
}
