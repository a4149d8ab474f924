/*
 * Lets the player pick plain home and away shirt colours from ResourceCtrl.Ins.Color_Kit.
 * ChangeLogo saves them by sprite name as the team's home and away shirts through "set_team_data".
 * The preview images start from the current shirts, and SelHome and SelAway change only the
 * previews until ChangeLogo succeeds.
 */
using UnityEngine;
using Backtory.Core;
using RestSharp;
using System.Collections.Generic;
using Backtory.Core.Public;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class Win_ColorKit : MonoBehaviour {

    public Image H;
    public Image A;
    public Image MainLogoH;
    public Image MainLogoA;
    public void Show() 
    {
        string name = "MyClubeNode";
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("type", "kitColor");
        Analytics.CustomEvent(name, dict);
        H.sprite = ResourceCtrl.Ins.GetColor(MainMenuCtrl.Ins.user.teamdata.homeshirt);
        A.sprite = ResourceCtrl.Ins.GetColor(MainMenuCtrl.Ins.user.teamdata.awayshirt);
        // When GetColor returns null for a stored shirt name, the previews fall back to the
        // sprites named "R" and "B".
        if (H.sprite == null)
        {
            H.sprite = ResourceCtrl.Ins.GetColor("R");
        }
        if (A.sprite == null)
        {
            A.sprite = ResourceCtrl.Ins.GetColor("B");
        }

        gameObject.SetActive(true);


    }
    public void SelHome(int Index) 
    {

        // Index comes from the caller and must be inside Color_Kit.
        H.sprite = ResourceCtrl.Ins.Color_Kit[Index];

    }
    public void SelAway(int Index)
    {
        A.sprite = ResourceCtrl.Ins.Color_Kit[Index];
    }
    public void ChangeLogo() 
    {
        WindowsCtrl.Ins.loading.StartLoading();
        JsonObject pram = new JsonObject();
        pram.Add("id", MainMenuCtrl.Ins.user.id);
        pram.Add("homeshirt", H.sprite.name);
        pram.Add("awayshirt", A.sprite.name);
      
        BacktoryCloudcode.RunInBackground<string>("set_team_data", pram, backtoryResponse =>
        {
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {
                MainLogoH.sprite = H.sprite;
                MainLogoA.sprite = A.sprite;
                // The shirt fields store sprite names; these are the same fields the kit window
                // writes.
                MainMenuCtrl.Ins.user.teamdata.homeshirt = H.sprite.name;
                MainMenuCtrl.Ins.user.teamdata.awayshirt = A.sprite.name;
                
                  gameObject.SetActive(false);                 
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, gameObject, true);
            }
        });
    }

}
