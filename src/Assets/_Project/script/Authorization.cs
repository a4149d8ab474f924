/*
 * Drives the account flow against the Backtory user service: choosing at launch between the menu
 * and the login screen, logging in with typed or passed-in credentials, guest login, full
 * registration, turning a guest into a registered account, changing email and password, password
 * recovery and logout. A PlayerPrefs integer "IsLogin" is the shared flag: successful logins and
 * registrations set it to 1, Exit sets it to 0, and StartLunchGame and Register read it to choose
 * a path. Each Backtory call is asynchronous and reports through a callback, which on success
 * usually opens the menu and asks MainMenuCtrl for the profile, and on failure shows a message box
 * through WindowsCtrl. Registration input is checked on the client by three regular expressions
 * and an ASCII character test, with Stars toggled as per-field error markers.
 */
using System.Collections.Generic;
using UnityEngine;
using Backtory.Core.Public;
using Backtory.Core;
using RestSharp;
using SimpleJSON;
using Backtory.InAppPurchase;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using UnityEngine.Analytics;


public class Authorization : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that ran it, so other scripts reach this component through the
    /// static field.
    /// </summary>
    public static Authorization INS;
    public InputField RegisterUsername;
    public InputField RegisterEmail;
    public InputField RegisterPassword;
    public InputField RegisterRe_Password;
    /// <summary>
    /// Username rule: 3 to 18 characters of ASCII letters, digits, '.' or '_', not starting or
    /// ending with '.' or '_', and no two of those in a row; "a_b" passes, while "ab", "_ab" and
    /// "a__b" fail.
    /// </summary>
    Regex usernameregex = new Regex(@"^(?=.{3,18}$)(?![_.])(?!.*[_.]{2})[a-zA-Z0-9._]+(?<![_.])$");
    /// <summary>
    /// Email pattern used by both registration paths and by UpdtaeUser; registration treats the
    /// email as optional, so an empty field skips this check.
    /// </summary>
    Regex emailregex = new Regex(@"^[\w-\.]+@([\w-]+\.)+[\w-]{2,4}$");
    /// <summary>
    /// Password rule: 3 to 14 word characters; "abc" passes, "ab" and "a b" fail.
    /// </summary>
    Regex passwordregex = new Regex(@"^\w{3,14}$");
    public InputField LoginUsername;
    public InputField LoginPassword;

    /// <summary>
    /// Cached copy of the PlayerPrefs "IsLogin" flag. StartLunchGame and Register refresh it and
    /// Exit zeroes it, but the login callbacks only write PlayerPrefs, so LoginAsGuest sees
    /// whatever value was last cached.
    /// </summary>
    int IsLogin;

    public MeldarioMultiLanguageClient Su_h;
    public MeldarioMultiLanguageClient Si_h;
    public MeldarioMultiLanguageClient gu_h;
    public MeldarioMultiLanguageClient go_h;
    /// <summary>
    /// Hidden once a guest completes registration in RegisterGuest.
    /// </summary>
    public GameObject SineupRoot;

    /// <summary>
    /// Error markers by index: 0 username, 1 email, 2 password, 3 password mismatch; the
    /// registration methods index all four, so the array needs at least four entries.
    /// </summary>
    public GameObject[] Stars;

    public void Awake()
    {
        INS = this;
    }

    public void StartLunchGame()
    {
		// Defaults to 0, so a first run with no saved flag goes to the login window.
		IsLogin = PlayerPrefs.GetInt("IsLogin", 0);
		
        if (IsLogin == 1)
        {
			// A saved flag skips the login request entirely: the loading overlay is shown, the
			// menu opened and the profile requested directly.
			WindowsCtrl.Ins.loading.StartLoading();
            WindowsCtrl.Ins.GoMenu();
            MainMenuCtrl.Ins.get_user_profile();
        }
        else
        {
			WindowsCtrl.Ins.GoLogin();
        }
    }
    public InputField UpdateUserText;
    public InputField ChengPass_OldPass;
    public InputField ChengPass_NewPassword;
    public InputField ChengPass_Re_Password;
    
    void Update()
    {

    }

 


    /// <summary>
    /// Sends a recovery request for the typed username and shows a message per outcome; 404 gets
    /// its own text and any other failure the network message. No loading overlay is used here.
    /// </summary>
    public void forgotpassword()
    {
        if (LoginUsername.text == string.Empty)
        {
            WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, "Please Enter UserName", MsgBoxType.warning, this.gameObject);
            return;
        }
        BacktoryUser.ForgotPasswordInBackground(LoginUsername.text, response =>
        {
            if (response.Successful)
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, "برای دریافت کلمه عیور جدید ایمیلی که ثبت کردید را چک کنید", MsgBoxType.warning, this.gameObject);


            }
            else if (response.Code == 404)
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, "کاربری با این نام کاربری پیدا نشد", MsgBoxType.warning, this.gameObject);

            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject);
            }
        });
    }
    /// <summary>
    /// Logs in with the two login fields; on success records the analytics user id, persists the
    /// flag, opens the menu and requests the profile. A 401 response shows the bad-credentials
    /// text, any other failure the network text, and both end the loading overlay first.
    /// </summary>
    public void Login()
    {
        WindowsCtrl.Ins.loading.StartLoading();
        BacktoryUser.LoginInBackground(LoginUsername.text, LoginPassword.text, loginResponse =>
        {
            if (loginResponse.Successful)
            {
                Analytics.SetUserId(BacktoryUser.CurrentUser.UserId);
                PlayerPrefs.SetInt("IsLogin",1);
                WindowsCtrl.Ins.GoMenu();
                MainMenuCtrl.Ins.get_user_profile();
                // The two cached offer keys are cleared on this path; LoginWithData leaves them in
                // place.
                PlayerPrefs.DeleteKey("YuungPlayerOffer");
                PlayerPrefs.DeleteKey("LocalOffer");

               
            }
            else if (loginResponse.Code == 401)
            {
                WindowsCtrl.Ins.loading.End();
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_login_baduserlogin"), MsgBoxType.warning, this.gameObject);
            }
            else
            {
                WindowsCtrl.Ins.loading.End();
                WindowsCtrl.Ins.msgctrl.ShowMessage("retry", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject);
            }
        });
    }
    /// <summary>
    /// Same flow as Login, but with credentials passed in by the caller and without clearing the
    /// offer keys.
    /// </summary>
    public void LoginWithData(string user,string pass)
    {
        WindowsCtrl.Ins.loading.StartLoading();
        BacktoryUser.LoginInBackground(user, pass, loginResponse =>
        {
            if (loginResponse.Successful)
            {
                Analytics.SetUserId(BacktoryUser.CurrentUser.UserId);
                PlayerPrefs.SetInt("IsLogin", 1);
                WindowsCtrl.Ins.GoMenu();
                MainMenuCtrl.Ins.get_user_profile();
               

            }
            else if (loginResponse.Code == 401)
            {
                WindowsCtrl.Ins.loading.End();
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_login_baduserlogin"), MsgBoxType.warning, this.gameObject);
            }
            else
            {
                WindowsCtrl.Ins.loading.End();
                WindowsCtrl.Ins.msgctrl.ShowMessage("retry", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject);
            }
        });
    }
    /// <summary>
    /// Message boxes shown with this gameObject report back here; the "retry" key is matched but no
    /// action is taken.
    /// </summary>
    public void MsgCallback(MsgResult msgresult)
    {
        if (msgresult.Key == "retry")
        {
        }
	}
    public void LoginAsGuest()
    {
        // Uses the cached field, so it depends on StartLunchGame or Register having run. With the
        // flag at 1 only a guest session continues to the menu; a registered session falls through
        // and nothing happens.
        if (IsLogin == 1)
        {
           if( BacktoryUser.CurrentUser.Guest)
            {
				WindowsCtrl.Ins.loading.StartLoading();
				WindowsCtrl.Ins.GoMenu();
				MainMenuCtrl.Ins.get_user_profile();
                
            }
        }
        else
        {
		 WindowsCtrl.Ins.loading.StartLoading();
		 BacktoryUser.LoginAsGuestInBackground(loginResponse =>
            {
                if (loginResponse.Successful)
                {
                    
                    Analytics.SetUserId(BacktoryUser.CurrentUser.UserId);
                    // Marks a new guest; Register sends the same event with "registered" set to
                    // true.
                    Analytics.CustomEvent("NewUser", new Dictionary<string, object>
                    {
                        {"registered",false}
                     });
                    PlayerPrefs.DeleteKey("YuungPlayerOffer");
                    PlayerPrefs.DeleteKey("LocalOffer");
                    PlayerPrefs.SetInt("IsLogin", 1);
                    MainMenuCtrl.Ins.get_user_profile();
                    WindowsCtrl.Ins.GoMenu();
                    
                    
                }
                else
                {
					WindowsCtrl.Ins.loading.End();
					WindowsCtrl.Ins.msgctrl.ShowMessage("retry", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject);
                }
            });
		   }
    }

    /// <summary>
    /// Turns the current guest session into a registered account; Register calls this instead of
    /// creating a new user when the flag is already 1. Username, password and repeat are required,
    /// email is optional.
    /// </summary>
    public void RegisterGuest()
    {
        if (RegisterUsername.text != string.Empty && RegisterPassword.text != string.Empty && RegisterRe_Password.text != string.Empty)
        {
			System.Text.RegularExpressions.Match usernameMatch = usernameregex.Match(RegisterUsername.text);
			System.Text.RegularExpressions.Match emailMatch = emailregex.Match(RegisterEmail.text);
			System.Text.RegularExpressions.Match passwordMatch = passwordregex.Match(RegisterPassword.text);

			// All markers are updated before any gate, so every invalid field is flagged in one
			// pass.
			Stars[0].SetActive(!usernameMatch.Success);

			// The email marker is only touched when an email was typed; with an empty field it
			// keeps its previous state until ResetStarts clears it.
			if (RegisterEmail.text!=string.Empty)
			{
				Stars[1].SetActive(!emailMatch.Success);
			}

			Stars[2].SetActive(!passwordMatch.Success);
			Stars[3].gameObject.SetActive(RegisterPassword.text != RegisterRe_Password.text);

			// The nested checks run in order username, email, password and repeat, then ASCII; the
			// first failure decides which message box is shown.
			if (usernameMatch.Success)
			{
				if (RegisterEmail.text == string.Empty || emailMatch.Success)
				{
					if (passwordMatch.Success && RegisterPassword.text == RegisterRe_Password.text)
					{
						if (Check_En(RegisterUsername.text))
						{
							
							BacktoryUser.GuestCompletionParam guestParam = new BacktoryUser.GuestCompletionParam();
											guestParam.NewUsername = RegisterUsername.text;
											// The completion request carries an email only when
											// one was typed.
											if (RegisterEmail.text!=string.Empty)
							{
											guestParam.Email = RegisterEmail.text;
							}
											guestParam.NewPassword = RegisterPassword.text;
											BacktoryUser.CurrentUser.CompleteRegistrationInBackgrond(guestParam, completedUserResponse => {
			if (completedUserResponse.Successful)
			{
					Analytics.SetUserId( BacktoryUser.CurrentUser.UserId);
							Analytics.CustomEvent("RegisterGuest");
							MainMenuCtrl.Ins.get_user_profile();
							// The "IsLogin" flag is not touched here because it is already 1 for
							// the guest session.
							WindowsCtrl.Ins.CheckActiveSubmitBtn();
							SineupRoot.gameObject.SetActive(false);
							WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, "اطلاعات شما با موفقیت ثبت شد", MsgBoxType.info, this.gameObject);
            }
            else if (completedUserResponse.Code == 409)
            {
                WindowsCtrl.Ins.loading.End();
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_register_userexist"), MsgBoxType.warning, this.gameObject);
            }
            else
            {

                WindowsCtrl.Ins.loading.End();
                WindowsCtrl.Ins.msgctrl.ShowMessage("retry", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject);
            }
			});
						}
						else
						{
							WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, "نام کاربری نمیتواند فارسی باشد", MsgBoxType.warning, this.gameObject);
						}
					}
					else
					{
						WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, "اطلاعات وارد شده مشکل دارد", MsgBoxType.warning, this.gameObject);
						
					}
				}
				else
				{
					WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, "اطلاعات وارد شده مشکل دارد", MsgBoxType.warning, this.gameObject);
					
				}
			}
			else
			{
				WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, "اطلاعات وارد شده مشکل دارد", MsgBoxType.warning, this.gameObject);
			}
        }
        else
        {
            WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, "اطلاعات را کامل وارد کنید", MsgBoxType.warning, this.gameObject);
        }
    }

    public void Register()
    {
        // Re-read from PlayerPrefs here so a guest session is routed to RegisterGuest rather than
        // creating a second account.
        IsLogin = PlayerPrefs.GetInt("IsLogin", 0);
        if (IsLogin == 1)
        {
            RegisterGuest();
            return;
        }

        if (RegisterUsername.text != string.Empty && RegisterPassword.text != string.Empty && RegisterRe_Password.text != string.Empty)
        {
            System.Text.RegularExpressions.Match usernameMatch = usernameregex.Match(RegisterUsername.text);
            System.Text.RegularExpressions.Match emailMatch = emailregex.Match(RegisterEmail.text);
            System.Text.RegularExpressions.Match passwordMatch = passwordregex.Match(RegisterPassword.text);

            Stars[0].SetActive(!usernameMatch.Success);

            if (RegisterEmail.text != string.Empty)
            {
                Stars[1].SetActive(!emailMatch.Success);
            }

            Stars[2].SetActive(!passwordMatch.Success);
            Stars[3].gameObject.SetActive(RegisterPassword.text != RegisterRe_Password.text);

            if (usernameMatch.Success)
            {
                if (RegisterEmail.text == string.Empty  || emailMatch.Success)
                {
                    if (passwordMatch.Success && RegisterPassword.text == RegisterRe_Password.text)
                    {

                        if (Check_En(RegisterUsername.text))
                        {
                            // The loading overlay starts only after every client-side check has
                            // passed, so validation failures never leave it showing.
                            WindowsCtrl.Ins.loading.StartLoading();
                            BacktoryUser user = new BacktoryUser();
                            if (RegisterUsername.text != string.Empty)
                            {
                                user.Username = RegisterUsername.text;
                            }

                            if (RegisterEmail.text != string.Empty)
                            {
                                user.Email = RegisterEmail.text;
                            }

                            if (RegisterPassword.text != string.Empty)
                            {
                                user.Password = RegisterPassword.text;
                            }

                            user.RegisterInBackground(response =>
                            {
                                if (response.Successful)
                                {
                                    // The analytics id is taken from the registration response
                                    // body here, not from CurrentUser as in the login paths.
                                    Analytics.SetUserId(response.Body.UserId);
                                    PlayerPrefs.SetInt("IsLogin", 1);

                                    Analytics.CustomEvent("NewUser", new Dictionary<string, object>
                                    {
                                        {"registered",true}
                                    });
                                    // Only "YuungPlayerOffer" is cleared on this path;
                                    // "LocalOffer" is left as it is.
                                    PlayerPrefs.DeleteKey("YuungPlayerOffer");
                                    WindowsCtrl.Ins.GoMenu();
                                    MainMenuCtrl.Ins.get_user_profile();
                                }
                                else if (response.Code == 409)
                                {
                                    WindowsCtrl.Ins.loading.End();
                                    WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_register_userexist"), MsgBoxType.warning, this.gameObject);
                                }
                                else
                                {

                                    WindowsCtrl.Ins.loading.End();
                                    WindowsCtrl.Ins.msgctrl.ShowMessage("retry", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject);
                                }
                            });
                        }
                        else
                        {
                            WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, "نام کاربری نمیتواند فارسی باشد", MsgBoxType.warning, this.gameObject);
                        }
                    }
                    else
                    {
                        WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, "اطلاعات وارد شده مشکل دارد", MsgBoxType.warning, this.gameObject);
                        
                    }
                }
                else
                {
                    WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, "اطلاعات وارد شده مشکل دارد", MsgBoxType.warning, this.gameObject);
                    
                }
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, "اطلاعات وارد شده مشکل دارد", MsgBoxType.warning, this.gameObject);
            }
        }
        else
        {
            WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, "اطلاعات را کامل وارد کنید", MsgBoxType.warning, this.gameObject);
        }
    }

    /// <summary>
    /// Sets the current user's email to the typed text when it matches the email pattern, and the
    /// same pattern then decides whether the update is sent. Success hides the GameObject this
    /// component sits on; any failure response shows the email-conflict text.
    /// </summary>
    public void UpdtaeUser()
    {
        string newemail = UpdateUserText.text;
        BacktoryUser user = BacktoryUser.CurrentUser;
        if (emailregex.IsMatch(newemail))
        {
            user.Email = newemail;
        }
        System.Text.RegularExpressions.Match emailMatch = emailregex.Match(newemail);
        if (emailMatch.Success)
        {
            WindowsCtrl.Ins.loading.StartLoading();
            user.UpdateUserInBackground(updatedUserResponse => {
                if (updatedUserResponse.Successful)
                {
                    WindowsCtrl.Ins.loading.End();
                    WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_email_submit"), MsgBoxType.warning, this.gameObject);
                    this.gameObject.SetActive(false);
                }
                else
                {
                    WindowsCtrl.Ins.loading.End();
                    WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_email_conflit"), MsgBoxType.warning, this.gameObject);
                }
            });
        }
        else
        {
            WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_invalid_email"), MsgBoxType.warning, this.gameObject);
        }

    }

    public void Exit()
    {
        // Order matters: the session is logged out and both the saved and cached flags cleared
        // before StartLunchGame runs, so it routes to the login window.
        WindowsCtrl.Ins.DeselectAll();
        BacktoryUser.LogoutInBackground();
        PlayerPrefs.SetInt("IsLogin", 0);
        IsLogin = 0;
        // Fresh profile and tournament objects replace the previous player's cached data.
        MainMenuCtrl.Ins.user = new profile();
        Tournament_Ctrl.Ins.tornoment_center = new TornomentCenter();
        StartLunchGame();
    }
    public void ChengPass()
    {
        // Guests are stopped locally and shown the user-exists text. Otherwise old and new
        // passwords must be non-empty and the new one must equal its repeat; the new password is
        // not checked against the password pattern.
        if (!BacktoryUser.CurrentUser.Guest)
        {
            if (ChengPass_OldPass.text != string.Empty)
            {
                if (ChengPass_NewPassword.text != string.Empty)
                {
                    if (ChengPass_NewPassword.text == ChengPass_Re_Password.text)
                    {

                        BacktoryUser.CurrentUser.ChangePasswordInBackground(ChengPass_OldPass.text, ChengPass_NewPassword.text, changePassResponse =>
                        {
                            if (changePassResponse.Successful)
                            {
                                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, "اطلاعات شما با موفقیت ثبت شد", MsgBoxType.info, this.gameObject);
                            }
                            else if (changePassResponse.Code == 403)
                            {
                                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_login_baduserlogin"), MsgBoxType.warning, this.gameObject);
                            }
                            else
                            {
                                WindowsCtrl.Ins.msgctrl.ShowMessage("retry", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject);
                            }
                        });
                    }
                    else
                    {
                        WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, "اطلاعات وارد شده مشکل دارد", MsgBoxType.warning, this.gameObject);
 
                    }
                }
                else
                {
                    WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, "اطلاعات را کامل وارد کنید", MsgBoxType.warning, this.gameObject);
 
                }
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, "اطلاعات را کامل وارد کنید", MsgBoxType.warning, this.gameObject);
 
            }
        }
        else
        {
            WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_register_userexist"), MsgBoxType.warning, this.gameObject);
        }
    }
    /// <summary>
    /// Hides every error marker, including the email marker that the registration methods may leave
    /// shown.
    /// </summary>
    public void ResetStarts()
    {
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns true only when every character is an ASCII letter, digit or one of _ - . * $; the
    /// loop does not stop early and logs once per accepted character. "ali_9" gives true, "a b"
    /// gives false because of the space, and an empty string gives true.
    /// </summary>
    public bool Check_En(string source)
    {
        bool Res = true;
        for (int i = 0; i < source.Length; i++)
        {


            var c = source[i];
            if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || (c == '_') || (c == '-') || (c == '.') || (c == '*') || (c == '$'))
            {
                Debug.Log("ff");
            }
            else
            {
                Res = false;
            }
        }
        return Res;
    }
}
