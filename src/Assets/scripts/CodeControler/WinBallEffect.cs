/*
 * A picker for the team's ball effect. Show loads the effect sprites from ResourceCtrl and starts
 * at the first one. Next and Previous step through them, wrapping at both ends. LockState updates
 * the counter, the localized name, the lock overlay and the done or go-shop label. ChangeBall uses
 * the overlay's state to decide: when unlocked it saves the chosen sprite name through
 * "set_team_data", otherwise it opens the utility shop.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using RestSharp;
using Backtory.Core.Public;

public class WinBallEffect : MonoBehaviour
{

    public MeldarioMultiLanguageClient Donebtn;
    public GameObject LockObj;
    public SoundCtrl ButtonSound;
    int index;
    public Image BallImage;
    public Image MainBall;
    public Text CurNum;
    public MeldarioMultiLanguageClient SKUName;
    public List<Sprite> EffectList = new List<Sprite>();

    // Use this for initialization
    public void Show()
    {
        // Show must run before Next, Previous or ChangeBall, because it loads EffectList.
        index = 0;
        EffectList = ResourceCtrl.Ins.BallEffect;
        BallImage.sprite = EffectList[index];
        gameObject.SetActive(true);
        LockState();
    }

    public void Next()
    {
        index = index + 1;
        // This wraps past the end; with 10 effects, index 9 goes to 0.
        if (index > EffectList.Count - 1)
        {
            index = 0;
        }
        BallImage.sprite = EffectList[index];
        LockState();
    }
    public void Previous()
    {
        if (index > 0)
        {
            index = index - 1;
        }
        else
        {
            // This wraps before the start; index 0 goes to the last effect.
            index = EffectList.Count - 1;
        }
        BallImage.sprite = EffectList[index];
        LockState();
    }

    public void LockState()
    {
        // For example, index 0 of 10 effects shows "1/10".
        CurNum.text = (index + 1) + "/" + EffectList.Count;
        // The localized name key is built from the sprite's name.
        SKUName.Key = "BallEffect" + EffectList[index].name;
        SKUName.StartSync();
        // Effects at index 8 and above unlock only with the ShopPint_Partical1 purchase. Indices 0
        // to 7 unlock with BallEffect or ALL, and ALL does not unlock index 8 and above.
        if (index >= 8)
        {
            if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ShopPint_Partical1.ToString()))
            {
                LockObj.gameObject.SetActive(false);
            }
            else
            {
                LockObj.gameObject.SetActive(true);
            }
        }
        else if (index >= 0)
        {
            if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.BallEffect.ToString()) || MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ALL.ToString()))
            {
                LockObj.gameObject.SetActive(false);
            }
            else
            {
                LockObj.gameObject.SetActive(true);
            }
        }
        else
        {
            LockObj.gameObject.SetActive(false);
        }
        // The button label follows the overlay: done when it is hidden, go-shop when it is shown.
        if (LockObj.activeInHierarchy == false)
        {
            Donebtn.Key = "text_done";
            Donebtn.StartSync();
        }
        else
        {
            Donebtn.Key = "text_goshop";
            Donebtn.StartSync();
        }
    }

    public void ChangeBall()
    {
        if (LockObj.activeInHierarchy == false)
        {

            ButtonSound.PlaySound1();
            WindowsCtrl.Ins.loading.StartLoading();
            RestSharp.JsonObject param = new RestSharp.JsonObject();
            param.Add("id", MainMenuCtrl.Ins.user.id);
            // The sprite name is sent as the effect id and is also the value stored in
            // teamdata.balleffect.
            param.Add("balleffect", EffectList[index].name);
            BacktoryCloudcode.RunInBackground<string>("set_team_data", param, (backtoryResponse) =>
            {
                WindowsCtrl.Ins.loading.End();
                if (backtoryResponse.Successful)
                {
                    // index is read when the reply arrives, so the effect shown at that moment is
                    // the one applied.
                    MainBall.sprite = EffectList[index];
                    MainMenuCtrl.Ins.user.teamdata.balleffect = EffectList[index].name;
                    this.gameObject.SetActive(false);
                    // The club screen images are refreshed after the team data holds the new
                    // effect name.
                    WindowsCtrl.Ins.submenu_myclub.SetImages();
                }
                else
                {
                    WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject);
                }
            });
        }
        else
        {
            WindowsCtrl.Ins.GoShopUtility();
            ButtonSound.PlaySound2();
        }
    }

    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {

    }
}
