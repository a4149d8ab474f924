/*
 * Settings panel that shows the account name, id and email, a volume slider stored under VSlid,
 * and one checkmark for each graphics quality level from 0 to 2. Support and developer-page
 * actions go through a CafeIntent found in Start. Logout goes through WindowsCtrl's message box,
 * whose answer comes back to MsgCallback. Quality changes run in a coroutine behind the loading
 * screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Backtory.Core.Public;
using RestSharp;
using SimpleJSON;

public class WinSetting : MonoBehaviour {
    /// <summary>
    /// Found once in Start; Mail and ourgame use it, so they depend on Start having run first.
    /// </summary>
    CafeIntent caf;
    public Text UserName, UserID, Email;
  
    public GameObject EmailRoot;
    public Button Submail;
    public GameObject EmailSub, ProfileSub;
    public Slider Slider;
    public Image check0, check1, check2;

    private void Start()
    {
        caf = FindObjectOfType<CafeIntent>();
    }
    public void Init() {
        // A null or empty email shows the submit button in place of the email row.
        if(BacktoryUser.CurrentUser.Email == string.Empty || BacktoryUser.CurrentUser.Email == null)
        {
            Submail.gameObject.SetActive(true);
            EmailRoot.gameObject.SetActive(false);
        }
        else
        {
            Submail.gameObject.SetActive(false);
            EmailRoot.gameObject.SetActive(true);
            Email.text = BacktoryUser.CurrentUser.Email;
        }
        // Volume defaults to 1.0 until Cheng saves a value, and it is applied to the global
        // AudioListener.
        Slider.value = PlayerPrefs.GetFloat("VSlid", 1.0f);
        AudioListener.volume = Slider.value;
        UserName.text = BacktoryUser.CurrentUser.Username;
        UserID.text = BacktoryUser.CurrentUser.UserId;

        // Only levels 0, 1 and 2 have a checkmark; any other level leaves the three checks as they
        // were.
        if (QualitySettings.GetQualityLevel() == 0)
        {
            check0.gameObject.SetActive(true);
            check1.gameObject.SetActive(false);
            check2.gameObject.SetActive(false);
        }
        else if (QualitySettings.GetQualityLevel() == 1)
        {
            check0.gameObject.SetActive(false);
            check1.gameObject.SetActive(true);
            check2.gameObject.SetActive(false);
        }
        else if (QualitySettings.GetQualityLevel() == 2)
        {
            check0.gameObject.SetActive(false);
            check1.gameObject.SetActive(false);
            check2.gameObject.SetActive(true);
        }
    }
    public void SubEmailClick()
    {
        // Guests get the profile form and registered users get the email form.
        if(BacktoryUser.CurrentUser.Guest)
        {
            ProfileSub.gameObject.SetActive(true);
        }
        else
        {
            EmailSub.gameObject.SetActive(true);
        }
    }
    void Update ()
    {
		
	}
    public void Mail()
    {
        string subject = "ایمیل پشتیبانی";
        string body = "مشکل خودتون رو بنویسید تا بررسی کنیم";
        caf.SendSupportEmail("support@game.example", subject, body ); 
    }
    public void ChengPassword()
    {

    }
    public void Exit()
    {
        // Guests see a data-loss warning instead; both messages use the key Exit, so MsgCallback
        // treats them the same way.
        if(BacktoryUser.CurrentUser.Guest)
        {
            WindowsCtrl.Ins.msgctrl.ShowMessage("Exit", "شما ثبت نام نکردید با خروج از اکانت اطلاعات شما از بین میرود", MsgBoxType.question, this.gameObject, true);
            return;
        }
        WindowsCtrl.Ins.msgctrl.ShowMessage("Exit", "آیا مایل به خروج از اکانت هستید؟", MsgBoxType.question, this.gameObject, true);
    }
    public void MsgCallback(MsgResult R)
    {
        // Logs out and returns to login only when the Exit question is answered yes.
        if (R.Key == "Exit" && R.Result)
        {
            Authorization.INS.Exit();
            WindowsCtrl.Ins.GoLogin();
        }
    }
    public void Telegram()
    {
        var data = new Dictionary<string, object>();
        data.Add("type", "Telegram");
        UnityEngine.Analytics.Analytics.CustomEvent("Sel_SettingBtn", data);

        Application.OpenURL("https://t.me/example_channel");
    }
    public void ourgame()
    {
        var data = new Dictionary<string, object>();
        data.Add("type", "ourgame");
        UnityEngine.Analytics.Analytics.CustomEvent("Sel_SettingBtn", data);
        caf.OpenDeveloperWeb("DEVELOPER_ID");
    }
    public void Cheng()
    {
        PlayerPrefs.SetFloat("VSlid", Slider.value);
        AudioListener.volume = Slider.value;
    }
    public void swighgrapic0()
    {
        check0.gameObject.SetActive(true);
        check1.gameObject.SetActive(false);
        check2.gameObject.SetActive(false);
        // The checkmark moves at once, but the reload only starts when the level actually changes.
        if (QualitySettings.GetQualityLevel() != 0)
        {
            WindowsCtrl.Ins.loading.StartLoading();
            StartCoroutine(SetQuality(0));
        }
    }
    public void swighgrapic1()
    {
        check0.gameObject.SetActive(false);
        check1.gameObject.SetActive(true);
        check2.gameObject.SetActive(false);
        if (QualitySettings.GetQualityLevel() != 1)
        {
            WindowsCtrl.Ins.loading.StartLoading();
            StartCoroutine(SetQuality(1));
        }
    }
    public void swighgrapic2()
    {
        check0.gameObject.SetActive(false);
        check1.gameObject.SetActive(false);
        check2.gameObject.SetActive(true);
        if (QualitySettings.GetQualityLevel() != 2)
        {
            WindowsCtrl.Ins.loading.StartLoading();
            StartCoroutine(SetQuality(2));
        }
    }
    /// <summary>
    /// Half-second waits before and after the change keep the loading screen up around the switch,
    /// for about one second in all.
    /// </summary>
    IEnumerator SetQuality(int level)
    {
        yield return new WaitForSeconds(0.5f);
        QualitySettings.SetQualityLevel(level);
        yield return new WaitForSeconds(0.5f);
        WindowsCtrl.Ins.loading.End();
    }
}
