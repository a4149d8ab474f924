/*
 * Lets the player browse the logo sprites from the resource controller, shows which ones are
 * locked behind purchases, and saves the chosen one to the server. Show picks a start index and
 * loads the list. Next and Previous wrap the index around the list. Each of them ends in
 * LockState, which sets the counter, the name key, the lock overlay and the button label.
 * ChangeLogo then reads the overlay's active state to choose between saving the logo and opening
 * the shop.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Backtory.Core.Public;
using RestSharp;

public class Win_Logo : MonoBehaviour
{
    public MeldarioMultiLanguageClient Donebtn;
    public GameObject LockObj;
    public SoundCtrl ButtonSound;
    /// <summary>
    /// Position in LogosList of the logo on screen. Show, Next, Previous, LockState and the save
    /// callback all share it.
    /// </summary>
    int index;
    public Image LogoImage;
    public List<Sprite> LogosList;
    public Image MainLogo;
    public Win_Club My_Winclub;
    public int StartLogoPackID;
    public int StartshoppointlogoID;
    public Text CurNum;
    public MeldarioMultiLanguageClient SKUName;

    // Use this for initialization
    void Start()
    {
       
    }

	public void Show()
	{
        // Owners of the logo pack or the all-in-one pack open on the first pack logo. Everyone
        // else starts at the first logo.
        if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.Logo.ToString()) || MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ALL.ToString()))
        {
           index=StartLogoPackID;
        }
        else
        {
            index  = 0;
        }

        LogosList = ResourceCtrl.Ins.GetLogoList();
        LogoImage.sprite = LogosList[index];
        gameObject.SetActive(true);
        LockState();

	}

	public void Next()
	{
        index++;
        // Wraps past the end: with 8 logos, Next from index 7 goes to 0.
        if (index > LogosList.Count - 1)
        { index = 0; }
        LogoImage.sprite = LogosList[index];
        LockState();
	}

	public void Previous()
	{
        // Wraps before the start: with 8 logos, Previous from index 0 goes to 7.
        if (index > 0)
        {
            index--;
        }
        else
        {
            index = LogosList.Count - 1;
        }
        LogoImage.sprite = LogosList[index];
        LockState();
	}

	public void ChangeLogo()
	{
        // The overlay set by LockState is the only check here. A visible overlay sends the player
        // to the shop instead of saving.
        if(!LockObj.activeInHierarchy)
        {
         ButtonSound.PlaySound1();
          WindowsCtrl.Ins.loading.StartLoading();

          JsonObject ParamList = new JsonObject();
             ParamList.Add("id",MainMenuCtrl.Ins.user.id);
             // The sprite's name is what the server stores as the logo id.
             ParamList.Add("logoid",LogosList[index].name);
            BacktoryCloudcode.RunInBackground<string>("set_team_data", ParamList,
                  delegate(IBacktoryResponse<string> backtoryResponse)
                  {
                      WindowsCtrl.Ins.loading.End();
                      if (backtoryResponse.Successful)
                      {
                          MainLogo.sprite = LogosList[index];
                          // The local team data keeps the id as an integer, so this parse expects
                          // logo sprite names to be digit strings.
                          MainMenuCtrl.Ins.user.teamdata.logoid = int.Parse(MainLogo.sprite.name);

                          My_Winclub.Logo.sprite = MainLogo.sprite;
                          MainMenuCtrl.Ins.MyClub.setData();
                          WindowsCtrl.Ins.submenu_myclub.SetImages();
                          MainMenuCtrl.Ins.RefreshMainLogo();
                          gameObject.SetActive(false);
                      }
                      else
                      {

                          WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject, true);
                      }

                  });

        }
        else
        {
            WindowsCtrl.Ins.GoShopUtility();
            ButtonSound.PlaySound2();
        }



	}


    public void LockState()
    {
        // The counter is one-based, so index 2 of 8 logos shows "3/8".
        CurNum.text = (index + 1) + "/" + LogosList.Count;
        SKUName.Key = "Logo" + LogosList[index].name;
        SKUName.StartSync();
        // Pack logos sit at or above StartLogoPackID, and shop-point logos sit from
        // StartshoppointlogoID up to it. With 5 and 10, index 7 needs the ShopPint_Logo1 purchase,
        // index 12 needs the logo or all pack, and index 3 is free.
        if (index >= StartLogoPackID)
        {
            if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.Logo.ToString()) || MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ALL.ToString()))
            {
                LockObj.gameObject.SetActive(false);
            }
            else
            {
                LockObj.gameObject.SetActive(true);
            }

        }
        else
            if (index >= StartshoppointlogoID)
            {
                if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ShopPint_Logo1.ToString()))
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

        // The button label follows the overlay just set: done when unlocked, go-to-shop when
        // locked.
        if (!LockObj.activeInHierarchy)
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

    void Update()
    {

    }
}
