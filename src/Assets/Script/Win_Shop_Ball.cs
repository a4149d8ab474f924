/*
 * Browses the ball sprites from ResourceCtrl.Ins.BallIcon one at a time, shows which ones the
 * player owns, and saves the chosen ball. Next and Previous wrap the shared index around the list,
 * and each then calls LockState. LockState uses the index and the user's purchases to decide
 * whether LockObj is shown, and it relabels the button. ChangeBall then either sends the ball's
 * sprite name to "set_team_data" or, for a locked ball, opens the utility shop.
 */
using UnityEngine;
using UnityEngine.UI;
using Backtory.Core;
using RestSharp;
using SimpleJSON;
using Backtory.Core.Public;
using System.Collections.Generic;

public class Win_Ball : MonoBehaviour
{
    public MeldarioMultiLanguageClient Donebtn;
    public GameObject LockObj;
    public SoundCtrl ButtonSound;
    /// <summary>
    /// Position in BallList; Show resets it to 0, and Next and Previous keep it inside the list.
    /// </summary>
    int index = 0;
    public List<Sprite> BallList = new List<Sprite>();
    public Image BallImage;
    public Image MainBall;
    public Text CurNum;

    // Use this for initialization
    void Start()
    {

    }
    public void Show()
    {

        index = 0;
        // The list is taken from ResourceCtrl each time the window opens, replacing anything set
        // in the inspector.
        BallList = ResourceCtrl.Ins.BallIcon;
        BallImage.sprite = BallList[index];
        gameObject.SetActive(true);
        LockState();
    }
    public void Next()
    {
        index++;
        // Wraps past the end. With 22 balls, index 21 becomes 22, which is above 21, so it returns
        // to 0.
        if (index > BallList.Count - 1)
        {
            index = 0;
        }
        BallImage.sprite = BallList[index];
        LockState();
    }
    public void Previous()
    {
        if (index > 0)
        {
            index--;
        }
        else
        {
            index =BallList.Count - 1;
        }
        BallImage.sprite = BallList[index];
        LockState();
    }
    public void LockState() 
    {
        // The counter is one-based, so index 19 shows as 20/N.
        CurNum.text = (index + 1) + "/" + BallList.Count;
        // Ranges are tested from the top down. Index 20 and above needs ShopPint_Ball2, index 19
        // needs ShopPint_Ball1, indexes 1 to 18 need Ball1 or ALL, and index 0 is never locked.
        if (index >= 20)
        {
            //shop point ball2
            if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ShopPint_Ball2.ToString()))
            {
                LockObj.gameObject.SetActive(false);
            }
            else
            {
                LockObj.gameObject.SetActive(true);
            }
        }
        else if(index >= 19)
        {
            //shop point ball1
            if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ShopPint_Ball1.ToString()))
            {
                LockObj.gameObject.SetActive(false);
            }
            else
            {
                LockObj.gameObject.SetActive(true);
            }
        }
        else if ( index >= 1)
        {
            if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.Ball1.ToString()) || MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ALL.ToString()))
            {
                LockObj.gameObject.SetActive(false);
            }
            else
            {
                LockObj.gameObject.SetActive(true);
            }
        }
        else {
            LockObj.gameObject.SetActive(false);
        }

       
        // activeInHierarchy mirrors LockObj's own flag only while this window is active, which is
        // why Show activates the window before calling LockState.
        if (!LockObj.activeInHierarchy)
        {
            Donebtn.Key = "text_done";
            Donebtn.StartSync();
        }
        else {
            Donebtn.Key = "text_goshop";
            Donebtn.StartSync();
        }
    }
    public void ChangeBall() 
    {
        if (!LockObj.activeInHierarchy)
        {

            ButtonSound.PlaySound1();
            WindowsCtrl.Ins.loading.StartLoading();
            JsonObject pram = new JsonObject();
            pram.Add("id", MainMenuCtrl.Ins.user.id);
            // The sprite name is the ball id, later stored in teamdata.ballid.
            pram.Add("ballid", BallList[index].name);
            BacktoryCloudcode.RunInBackground<string>("set_team_data", pram, backtoryResponse =>
            {
                WindowsCtrl.Ins.loading.End();
                if (backtoryResponse.Successful)
                {
                    // index is read when the reply arrives, so this uses the ball on display at
                    // that moment.
                    MainBall.sprite = BallList[index];
                    MainMenuCtrl.Ins.user.teamdata.ballid = BallList[index].name;

                    gameObject.SetActive(false);

                    WindowsCtrl.Ins.submenu_myclub.SetImages();
                }
                else
                {
                    WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, gameObject, true);
                }
            });
        }
        else {
            WindowsCtrl.Ins.GoShopUtility();
            ButtonSound.PlaySound2();
        }
    }
}
