/*
 * Edits the player's team name and slogan and shows the team logo, filling the window from
 * MainMenuCtrl.Ins.user.teamdata. Show records where the window was opened from. A value of 1 also
 * shows back2, and it makes closing call WindowsCtrl.Ins.EndEnterData, both after a successful
 * save and in CheckClose. setData sends the two text fields to the "set_team_data" cloud code and
 * copies them into teamdata only when the call succeeds.
 */
using UnityEngine;
using Backtory.Core;
using RestSharp;
using Backtory.Core.Public;
using UnityEngine.UI;

public class Win_Club : MonoBehaviour {

    public InputField TeamName;
    public InputField Sologan;
    public Image Logo;
    public Image back2;
    /// <summary>
    /// Set by Show and read by setData and CheckClose; 1 is the only value that gets special
    /// handling.
    /// </summary>
    int openedFrom= 0;


    public void Show_Logo() 
    {
        WindowsCtrl.Ins.submenu_myclub.SelNode.Init(myclubenode_type.logo);

    }
    public void Show(int from ) 
    {
        openedFrom = from;
        if (from == 1)
        {
            back2.gameObject.SetActive(true);
        }
        else {
            back2.gameObject. SetActive(false);
        }
        TeamName.text = MainMenuCtrl.Ins.user.teamdata.teamname;
        Sologan.text = MainMenuCtrl.Ins.user.teamdata.slogan;
        // The logo sprite is looked up by the numeric logoid as a string. refreshlogo repeats the
        // same lookup so the window can follow a logo change made elsewhere.
        Logo.sprite = ResourceCtrl.Ins.GetLogo(MainMenuCtrl.Ins.user.teamdata.logoid.ToString());

        gameObject.SetActive(true);
    }
    public void refreshlogo() 
    {
        Logo.sprite =  ResourceCtrl.Ins.GetLogo(MainMenuCtrl.Ins.user.teamdata.logoid.ToString());
    }
    public void setData() {
        WindowsCtrl.Ins.loading.StartLoading();
        JsonObject pram = new JsonObject();
        pram.Add("id",MainMenuCtrl.Ins.user.id);
        pram.Add("teamname",TeamName.text);
        pram.Add("slogan",Sologan.text);
        // The loading indicator is ended first in the callback on both outcomes. On failure
        // teamdata keeps its old name and slogan, the fields keep the edited text, and the window
        // stays open.
        BacktoryCloudcode.RunInBackground<string>("set_team_data", pram, backtoryResponse =>
        {
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {
                MainMenuCtrl.Ins.user.teamdata.teamname = TeamName.text;
                MainMenuCtrl.Ins.user.teamdata.slogan = Sologan.text;
                if (openedFrom == 1)
                {
                    gameObject.SetActive(false);
                    WindowsCtrl.Ins.EndEnterData();
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, gameObject, true);
            }
        });
    }
    /// <summary>
    /// When the window was opened from anything other than 1, this method leaves it open.
    /// </summary>
    public void CheckClose() 
    {
        if (openedFrom == 1)
        {
            gameObject.SetActive(false);
            WindowsCtrl.Ins.EndEnterData();
        }
    }
}
