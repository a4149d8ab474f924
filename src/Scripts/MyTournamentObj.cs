/*
 * Shows one tournament as a list row and opens its details when tapped. Draw fills the row from a
 * tornoment record: it looks up the creator's name and logo in Tournament_Ctrl's team data and the
 * reward amount in the server's tournament table. refresh runs Draw again from the shared
 * All_Tornoment list, matched by id. Click asks the cloud code for the latest tournament and team
 * data and stores the tournament back in the shared center. It then opens the match view if
 * matches exist, or the info view if not.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using RestSharp;
using Backtory.Core.Public;
using SimpleJSON;

public class MyTournamentObj : MonoBehaviour {

    // اطلاعات مربوط به نمایش یک تورنومنت

    public  Text              creator;
    public  Text              tournamenttime;
    public  Text              reward;
    public  Text              joined;
    public  MeldarioMultiLanguageClient buttonname;
    public  Image             Logo;
    /// <summary>
    /// The last tournament drawn; refresh and the server request both use its id.
    /// </summary>
    private tornoment         T = new tornoment();

    // نمایش مشخات کلی یک تورنومنت
    public void Draw(tornoment s)
    {
        // Index of the creator's entry in Tornoment_Team_Data, used for both the name and the
        // logo.
        var creatorIndex = Tournament_Ctrl.Ins.tornoment_center.GetTeamDataForCreator(s.creatoruserid);
        T = s;
        creator.text = Tournament_Ctrl.Ins.tornoment_center.Tornoment_Team_Data[creatorIndex].username;

        Logo.sprite = ResourceCtrl.Ins.GetLogo(Tournament_Ctrl.Ins.tornoment_center.Tornoment_Team_Data[creatorIndex].team.logoid.ToString());

        tournamenttime.text = T.name;
        reward.text         = MainMenuCtrl.Ins.server.tornomentdata[s.rewardtype].st1.ToString();
        // Shows joined players over capacity, so 3 joined of 8 gives 3/8.
        joined.text = T.joineduserid.Count.ToString()+"/"+T.capcity.ToString();

        // A tournament that already has matches gets the continue label, otherwise the state
        // label.
        if (T.matchs.Count > 0)
        {
            buttonname.Key = "text_tornoumnet_btn_countino";
        }
        else
        {
            buttonname.Key = "text_tornoumnet_btn_state";
        }

    }

    public void refresh()
    {
        // Redraws from the entry with the same id; if no entry matches, the row keeps its old
        // contents.
        for (int i = 0; i < Tournament_Ctrl.Ins.tornoment_center.All_Tornoment.Count; i++)
        {
            if (Tournament_Ctrl.Ins.tornoment_center.All_Tornoment[i].id==T.id)
            {
                Draw(Tournament_Ctrl.Ins.tornoment_center.All_Tornoment[i]);
            }
        }
    }
    

    // هنگام انتخاب یک تورنومنت
    public void Click()
    {
  
      WindowsCtrl.Ins.ButtonSound.PlaySound1();

      get_user_profile();
    }

    public void get_user_profile()
    {
        WindowsCtrl.Ins.loading.StartLoading();

        JsonObject InData = new JsonObject();
        InData.Add("id",T.id);

        // The callback closes the loading indicator before checking success, so it is closed on
        // both paths.
        BacktoryCloudcode.RunInBackground<string>("get_tornoment", InData, delegate (IBacktoryResponse<string> backtoryResponse) {

            WindowsCtrl.Ins.loading.End();

            if (backtoryResponse.Successful)
            {

                   tornoment Mytornoment = new tornoment();
                   List<TornomentTeamData> teamdataList = new List<TornomentTeamData>();
                            
                   JSONNode result = JSON.Parse(backtoryResponse.Body);
                   Mytornoment.init_with_json(result["tordata"]);
                   // The fresh tournament is applied to the shared center before any view is drawn
                   // from it.
                   Tournament_Ctrl.Ins.tornoment_center.ApplayTor(Mytornoment);

                   for (int i=0;i< result["teamdata"].Count;i++)
                   {
                       TornomentTeamData tmp = new TornomentTeamData();
                       tmp.InitJson(result["teamdata"][i]);
                       teamdataList.Add(tmp);
                   }



                   // With matches, the match submenu opens and the tournament list is hidden;
                   // otherwise the info panel is drawn and the list refreshed.
                   if (Mytornoment.matchs.Count>0)
                   {

                       WindowsCtrl.Ins.subMenutornumnetmatch.draw(Mytornoment, teamdataList , SubMenu_TornumnetMatch.TorType.Usertournament);
                       WindowsCtrl.Ins.subtournament.List.SetActive(false);

                   }
                   else
                   {
                       WindowsCtrl.Ins.tournomentinf.draw(Mytornoment, teamdataList , false);
                       WindowsCtrl.Ins.subtournament.Refresh();
                   }
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, gameObject, true);

            }



        });


    }



}
