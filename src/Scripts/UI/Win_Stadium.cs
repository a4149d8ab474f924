/*
 * Lets the player browse arena images, marks those behind the arena purchase as locked, and saves
 * the chosen one as the team's stadium. Navigation wraps around the list and always ends in
 * LockState. The lock overlay it sets then decides in ChangeStadium between saving and opening the
 * shop.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Backtory.Core.Public;
using RestSharp;

public class Win_Stadium : MonoBehaviour
{
    public Text CurNum;
    public MeldarioMultiLanguageClient Donebtn;
    public GameObject LockObj;
    public SoundCtrl ButtonSound;
    int index;
    public Image StadiumImage;
    public List<Sprite> StadiumList=new List<Sprite>();
    public Image MainStadium;
    public Text imagenumber;
    public MeldarioMultiLanguageClient SKUName;
    /// <summary>
    /// Index of the first paid arena. With the default 2, the first two arenas are always free. In
    /// a list of 5, the third shows as "3/5" and is locked unless the arena or all pack is owned.
    /// </summary>
    public int StartArenaPack=2;
  

    // Use this for initialization
    void Start()
    {
       
    }

	public void Show()
	{
        // Browsing always starts at the first arena, whatever the player owns.
        index=0;
        StadiumList = ResourceCtrl.Ins.ArenaIcon;
        StadiumImage.sprite = StadiumList[index];
        gameObject.SetActive(true);
        LockState();
    }

	public void Next()
	{
        index++;
        // Wraps past the last arena back to the first.
        if (index > StadiumList.Count - 1)
        { index = 0; }
        StadiumImage.sprite = StadiumList[index];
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
            index = StadiumList.Count - 1;
        }
        StadiumImage.sprite = StadiumList[index];
        LockState();
	}

    public void LockState()
    {
        CurNum.text = (index + 1) + "/" + StadiumList.Count;
        SKUName.Key = "Arena" + StadiumList[index].name;
        SKUName.StartSync();
        if (index >= StartArenaPack)
        {
            if (MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.Arena.ToString())
                || MainMenuCtrl.Ins.user.IsBuyGoods(ShopSKU.ALL.ToString()))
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

	public void ChangeStadium()
	{
        if (!LockObj.activeInHierarchy)
        {
            ButtonSound.PlaySound1();
            WindowsCtrl.Ins.loading.StartLoading();

            JsonObject ParamList = new JsonObject();
            ParamList.Add("id", MainMenuCtrl.Ins.user.id);
            // The sprite name is sent as the stadium id and, on success, is stored locally as that
            // same string.
            ParamList.Add("stadiumid", StadiumList[index].name);
            BacktoryCloudcode.RunInBackground<string>("set_team_data", ParamList,
                  delegate(IBacktoryResponse<string> backtoryResponse)
                  {
                      WindowsCtrl.Ins.loading.End();
                      if (backtoryResponse.Successful)
                      {
                          MainStadium.sprite = StadiumList[index];
                          MainMenuCtrl.Ins.user.teamdata.stadiumid = StadiumList[index].name;
                          // The window closes before the club submenu refreshes its images with
                          // the new stadium.
                          this.gameObject.SetActive(false);
                        
                          WindowsCtrl.Ins.submenu_myclub.SetImages();
                      }
                      else
                      {
                          // On failure the window stays open with a network warning, and the
                          // current stadium is unchanged.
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

}
