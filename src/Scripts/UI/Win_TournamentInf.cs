/*
 * Shows the details of one tournament: its name, creator, joined count against capacity, the two
 * rewards and a list entry for each joined team. draw takes the tournament and its team data and
 * keeps a copy for get_user_profile. get_user_profile reloads the tournament by that id. It then
 * either redraws this window or moves on to the tournament list or its match screen, depending on
 * the mode set in draw and whether matches exist. draw therefore has to run before
 * get_user_profile.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Backtory.Core.Public;
using RestSharp;
using SimpleJSON;

public class Win_TournamentInf : MonoBehaviour
{
    public Text firstReward;
    public Text secondReward;
    public Text tournamentCreator;
    public Text tournamentName;
    public Text Count;

    public GameObject root;
    public GameObject Obj;

    /// <summary>
    /// Mode given to draw. When true, a reload redraws this window instead of routing elsewhere.
    /// </summary>
    bool ForInfo;

    public List<TornomentTeamData> AllTeamData=new List<TornomentTeamData>();
    tornoment T=new tornoment();
    
    public void draw(tornoment t, List<TornomentTeamData> TeamData,bool bForInf)
    {

        ForInfo = bForInf;
        T.Clone(t);
        // Shown as joined over capacity, for example "3/8".
        Count.text = t.joineduserid.Count.ToString()+"/"+t.capcity.ToString();
        AllTeamData = TeamData;
        // Rewards come from the server's tournament table, indexed by this tournament's reward
        // type.
        firstReward.text = MainMenuCtrl.Ins.server.tornomentdata[t.rewardtype].st1.ToString();
        secondReward.text = MainMenuCtrl.Ins.server.tornomentdata[t.rewardtype].st2.ToString();
        tournamentName.text = t.name;
        tournamentCreator.text = AllTeamData[GetIndex(t.creatoruserid)].username;
        base.gameObject.SetActive(true);
        // Entries from an earlier draw are destroyed before the joined teams are listed again.
        for (int i = 0; i < root.transform.childCount; i++)
        {
            Destroy(root.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < t.joineduserid.Count; i++)
        {
            int index = GetIndex(t.joineduserid[i]);
            GameObject o = Instantiate<GameObject>(Obj, root.transform);
            o.transform.SetParent(root.transform);
            o.transform.localScale = new Vector3(1, 1, 1);
            o.GetComponent<InInfoListObj>().Draw(AllTeamData[index].userid, AllTeamData[index].username, ResourceCtrl.Ins.GetLogo(AllTeamData[index].team.logoid.ToString()));

        }

        

    }

    /// <summary>
    /// Linear search by team data id. It returns the last matching index, or -1 when no entry
    /// matches.
    /// </summary>
    public int GetIndex(string id)
    {
        int ret = -1;
        for (int i = 0; i < AllTeamData.Count; i++)
        {
            if (AllTeamData[i].id == id)
            {
                ret = i;
            }
        }
        return ret;
    }

    public void get_user_profile()
    {
       
        
        WindowsCtrl.Ins.loading.StartLoading();
        JsonObject ParamList = new JsonObject();
        ParamList.Add("id", T.id);
        BacktoryCloudcode.RunInBackground<string>("get_tornoment", ParamList,delegate(IBacktoryResponse<string> backtoryResponse)
        {
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {

                tornoment toritem = new tornoment();
                List<TornomentTeamData> newTeamdata = new List<TornomentTeamData>();
                JSONNode js = JSONNode.Parse(backtoryResponse.Body);
                toritem.init_with_json(js["tordata"]);
                // The fresh tournament is applied to the shared tournament center before any
                // redraw.
                Tournament_Ctrl.Ins.tornoment_center.ApplayTor(toritem);
                
                for (int index = 0; index < js["teamdata"].Count; index++)
                {
                    TornomentTeamData item = new TornomentTeamData();
                    item.InitJson(js["teamdata"][index]);
                    newTeamdata.Add(item);
                }

                if (ForInfo)
                {
                    draw(toritem, newTeamdata, ForInfo);
                }
                else
                {
                    

                        // A tournament without matches refreshes the tournament list and draws the
                        // shared info window. One with matches opens the match submenu as a user
                        // tournament.
                        if (toritem.matchs.Count <= 0)
                        {
                            WindowsCtrl.Ins.subtournament.Refresh();
                            WindowsCtrl.Ins.tournomentinf.draw(toritem, newTeamdata, ForInfo);
                        }
                        else
                        {
                            WindowsCtrl.Ins.subMenutornumnetmatch.draw(toritem, newTeamdata, SubMenu_TornumnetMatch.TorType.Usertournament);

                        }
                    


                }

            }
            else
            {

                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject, true);
            }

        });
    }

}
