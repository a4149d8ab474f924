/*
 * Drives a Unity window that shows one player card's attributes and lets the user spend resources
 * on it: refilling stamina with gems or a rewarded video, healing an injury, selling, queuing
 * energy toward a level-up, leveling up, and crafting with another card of the same type. Draw is
 * the entry point. It loads the chosen player into pdata, fills the stat bars and buttons, and for
 * tab index 1 builds the level-up, craft or max panel. Each server action sends a JsonObject to a
 * Backtory cloud-code function and shows the loading overlay until the reply arrives. On success
 * most actions write the changed player back through teamdata.ApplayPlayer and redraw; on failure
 * they show a network warning. AddedEnergy holds energy queued but not yet sent, and Draw resets
 * it to zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RestSharp;
using Backtory;
using RestSharp.Serializers;
using RestSharp.Deserializers;
using SimpleJSON;
using Backtory.Core.Public;
using UnityEngine.Analytics;

public class Win_Attributes : MonoBehaviour {
	public Text age, posttxt, Fullname;
	public Text noplayerForCraft;
	public GameObject CarftObj, LevelUpObj, MaxObj;
	public PlayerCardDraw CraftedCard;
	/// <summary>
	/// Nine stat rows in the order Draw fills them: service accuracy, service power, receive, pass,
	/// spike, block, speed, jump, stamina. Each row needs a Text at child 1 and an Image at child
	/// 2's first child.
	/// </summary>
	public GameObject[] fill = new GameObject[9];
	public GameObject Root_PlayerCraft;
	public GameObject PlyaerCarfObj;
	public Animator InjuriAghrabe;
	public PlayerCardDraw PL;
	public Text SellCost;
	public player pdata = new player();
	public GameObject Help;
	public SoundCtrl sound1;
	/// <summary>
	/// Card views built by InitCraftState for every candidate partner; SelPlayerForCraft and
	/// DeselectPlayerForCraft lock and unlock them as a group.
	/// </summary>
	private List<PlayerCardDraw> PosibleCraft_Card = new List<PlayerCardDraw>();
	public Image ApplayedLevelUpFill, NoApplayedLevelUpFill;
	public Text ApplayTxt,NowLevel,NextLevel;
	/// <summary>
	/// Energy a card needs before its level-up button replaces the Apply button. Draw overwrites it
	/// from the card-level table on every call, so the initial 4 only matters before the first
	/// Draw.
	/// </summary>
	public float MaxNeedEnergy = 4; 
	public Button RefeilStaminaBtn,Stamina_VedioOffer_Btn;
	public Text FillCoin;
	/// <summary>
	/// Gem price of a stamina refill, kept positive here; ReFillStamina negates it before sending.
	/// RefreshStaminaFill sets it, so it follows the card type last drawn.
	/// </summary>
	private int RefellStaminaCost;
	public MeldarioTAB MyTab;
	public Button ApplaBtn;
	public Button LevelUpBtn;
	public Button CraftBtn;
	public Sprite BtnActiveSp;
	public Sprite BtnDeActiveSp;
	/// <summary>
	/// Set by CheckInjuri each time it runs while the player is injured, so RecoverInjuri sends the
	/// price shown on screen at that moment.
	/// </summary>
	int InjuryCost;
	public Text InjuriLeftTime,InjuriCost,LevelUpCost;
	public GameObject RecoveryStmainaWin,InjuriWin;
	public LevelUp_EnergyPack Pack;
	/// <summary>
	/// XP the account gains from a level-up, looked up in InitLevelUpState and sent with
	/// levelup_player.
	/// </summary>
	int AddXp;
	public GameObject HelpTrPack;
	public GameObject[] LevelUpParticalObj;
	public LevelUpObjDraw LUD;
	public GameObject CraftEffect;
	
	// Update is called once per frame
	void Update () {
		// While injured, CheckInjuri runs every frame so the remaining-time label and the recovery
		// price count down live.
		if (pdata.Injuri.IsInjuri) {
			CheckInjuri ();
		}
	}
	//injuri
	public void RecoverInjuri () {
		// Sends the recovery price as a negative cost. On success it zeroes the injury length,
		// lets the Injuri object re-check itself, then stores the player and refreshes the injury
		// panel.
		WindowsCtrl.Ins.loading.StartLoading ();

		JsonObject jsonedata = new JsonObject ();
		jsonedata.Add ("id", MainMenuCtrl.Ins.user.id);
		jsonedata.Add ("idplayer", pdata.id);
		jsonedata.Add ("cost", InjuryCost * -1);

		BacktoryCloudcode.RunInBackground<string> ("recovery_Injuri", jsonedata, delegate (IBacktoryResponse<string> backtoryResponse) {
			WindowsCtrl.Ins.loading.End ();
			if (backtoryResponse.Successful) {
				
				pdata.Injuri.len = 0;
				pdata.Injuri.CheckInjuri ();
				MainMenuCtrl.Ins.user.teamdata.ApplayPlayer (pdata);
				CheckInjuri ();
			} else {
				WindowsCtrl.Ins.msgctrl.ShowMessage (string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey ("msg_networkproblem"), MsgBoxType.warning,gameObject, true);
			}
		});
	}
	/// <summary>
	/// Only starts the ad and the loading overlay; the stamina reward is granted in EndVedio.
	/// </summary>
	public void RequestVedio () {
		WindowsCtrl.Ins.loading.StartLoading ();
		TapsellCtrl.ins.ShowAds (false, TapsellCtrl.adstype.statusUp);
	}
	public void StatusUpClick () {
		// Paid refill straight to the top stamina value of 4, charged at RefellStaminaCost gems.
		ReFillStamina (4, false);
	}
	public void EndVedio () {
		// The video reward scales down with card rarity and is capped at 4. Example: a Gold card
		// at status 1 asks for 1+2=3; a Bronze card always reaches 4, since any non-negative
		// status plus 5 clamps to 4.
		if (pdata.Type == CardType.Bronze) {
			ReFillStamina (Mathf.Clamp (pdata.status + 5, 0, 4), true);
		} else if (pdata.Type == CardType.Silver) {
			ReFillStamina (Mathf.Clamp (pdata.status + 3, 0, 4), true);
		} else if (pdata.Type == CardType.Gold) {
			ReFillStamina (Mathf.Clamp (pdata.status + 2, 0, 4), true);
		} else if (pdata.Type == CardType.Elite) {
			ReFillStamina (Mathf.Clamp (pdata.status + 1, 0, 4), true);
		}
	}
	/// <summary>
	/// c is the target stamina value, not an increment. cost is negative (a charge), or zero for a
	/// video reward, so the local check compares gems with its absolute value. Example: Silver
	/// card, price 10, cost -10, needs at least 10 gems.
	/// </summary>
	public void ReFillStamina (int c, bool FromVedio) {
		int cost = RefellStaminaCost * -1;
		if (FromVedio) {
			cost = 0;
		}
		if (MainMenuCtrl.Ins.user.gem >= -cost) {
			WindowsCtrl.Ins.loading.StartLoading ();
			JsonObject jsonedata = new JsonObject ();
			jsonedata.Add ("id", MainMenuCtrl.Ins.user.id);
			jsonedata.Add ("cost", cost);
			jsonedata.Add ("idplayer", pdata.id);
			jsonedata.Add ("status", c);
			BacktoryCloudcode.RunInBackground<string> ("StatusUp", jsonedata, delegate (IBacktoryResponse<string> backtoryResponse) {
				WindowsCtrl.Ins.loading.End ();
				if (backtoryResponse.Successful) {
					// The server replies with plain sentinel strings for known refusals; any other
					// body is parsed as JSON holding the new status.
					if (backtoryResponse.Body == "NotFind") {
						WindowsCtrl.Ins.msgctrl.ShowMessage (string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey ("msg_player_notfind"), MsgBoxType.warning,gameObject, true);
					} else if (backtoryResponse.Body == "gemneeded") {
						WindowsCtrl.Ins.msgctrl.ShowMessage ("neddeGEM", MeldarioMultiLanguage.INS.LanguageCenter.GetKey ("msg_gem_nedded"), MsgBoxType.question,gameObject, true);
					} else {
						Analytics.CustomEvent ("ReFillStamina");
						var N = JSONNode.Parse (backtoryResponse.Body);
						pdata.status = N ["status"].AsInt;
						MainMenuCtrl.Ins.user.teamdata.ApplayPlayer (pdata);
						// cost is negative here, so adding it deducts the gems locally to match
						// the server.
						MainMenuCtrl.Ins.AddTimingGEM (cost);
						PL.draw (pdata, PlayerCardDraw.UsageType.ForAtt,false);
						RefreshStaminaFill ();
					}
				} else {
					WindowsCtrl.Ins.msgctrl.ShowMessage (string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey ("msg_networkproblem"), MsgBoxType.warning,gameObject, true);
				}
			});
		} else {
			WindowsCtrl.Ins.msgctrl.ShowMessage ("neddeGEM", MeldarioMultiLanguage.INS.LanguageCenter.GetKey ("msg_gem_nedded"), MsgBoxType.question,gameObject, true);
		}

	}
	/// <summary>
	/// The "not enough gems" question boxes above use the key neddeGEM; a positive answer to that
	/// box opens the gem shop, and other keys or a negative answer do nothing.
	/// </summary>
	public void MsgCallback (MsgResult Res) {
		if (Res.Result) {
			if (Res.Key == "neddeGEM") {
				WindowsCtrl.Ins.GoShopGem ();
			}
		}
	}
	public void SellPlayer () {
		// Refuses unless the team has more than 10 players, so a team of exactly 10 cannot sell.
		// Players in the first team are refused as well.
		if (MainMenuCtrl.Ins.user.teamdata.players.Count > 10) {
			if (!MainMenuCtrl.Ins.user.CheckPlayerInFirstTeam (pdata.id)) {
				// Sale price comes from the card's own value and is sent as a positive cost, then
				// credited with AddTimingCoin once the server agrees.
				int coin = pdata.CalcValue ();
				WindowsCtrl.Ins.loading.StartLoading ();

				JsonObject jsonedata = new JsonObject ();
				jsonedata.Add ("id", MainMenuCtrl.Ins.user.id);
				jsonedata.Add ("cost", coin);
				jsonedata.Add ("idplayer", pdata.id);
				sound1.PlaySound1 ();
				BacktoryCloudcode.RunInBackground<string> ("SelPlayer", jsonedata, delegate (IBacktoryResponse<string> backtoryResponse) {
					WindowsCtrl.Ins.loading.End ();
					if (backtoryResponse.Successful) {
						if (backtoryResponse.Body == "NotFind") {
							WindowsCtrl.Ins.msgctrl.ShowMessage (string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey ("msg_player_notfind"), MsgBoxType.warning,gameObject, true);
							WindowsCtrl.Ins.ButtonSound.PlaySound2 ();
						} else {

							var eventparameters = new Dictionary<string, object> ();
							eventparameters.Add ("Rate", pdata.Rate);
							Analytics.CustomEvent ("SellPlayer", eventparameters);

							MainMenuCtrl.Ins.user.teamdata.removePlayer (pdata.id);
							MainMenuCtrl.Ins.AddTimingCoin (coin);
							// After removal this window's pdata no longer refers to a team player,
							// so the window closes and the player list opens.
							WindowsCtrl.Ins.Go_PlayerWin ();
							gameObject.SetActive (false);
						}
					} else {
						WindowsCtrl.Ins.msgctrl.ShowMessage (string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey ("msg_networkproblem"), MsgBoxType.warning, gameObject, true);
					}
				});
			} else {
				WindowsCtrl.Ins.msgctrl.ShowMessage (string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey ("msg_sell_playerinfirstteam"), MsgBoxType.warning, gameObject, true);
				WindowsCtrl.Ins.ButtonSound.PlaySound2 ();
			}
		} else {
			WindowsCtrl.Ins.msgctrl.ShowMessage (string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey ("msg_sellplayer_countunder10"), MsgBoxType.warning, gameObject, true);
			WindowsCtrl.Ins.ButtonSound.PlaySound2 ();
		}
	}
	public void RefreshStaminaFill () {
		// Status 4 is full stamina: both refill buttons are disabled and the shown price becomes
		// 0. Below 4 the gem price is 5, 10, 20 or 30 for Bronze, Silver, Gold and Elite.
		if (pdata.status >= 4) {
			Stamina_VedioOffer_Btn.interactable = false;
			RefeilStaminaBtn.interactable = false;
			RefellStaminaCost = 0;
			FillCoin.text = RefellStaminaCost.ToString ();
		} else {
			Stamina_VedioOffer_Btn.interactable = true;
			if (pdata.Type == CardType.Bronze) {
				RefellStaminaCost = 5;
			} else if (pdata.Type == CardType.Silver) {
				RefellStaminaCost = 10;
			} else if (pdata.Type == CardType.Gold) {
				RefellStaminaCost = 20;
			} else if (pdata.Type == CardType.Elite) {
				RefellStaminaCost = 30;
			}
			FillCoin.text = RefellStaminaCost.ToString ();
			RefeilStaminaBtn.interactable = true;
		}
		WindowsCtrl.Ins.subplayer.show ();
	}
	/// <summary>
	/// indx selects the tab and decides whether the level-up or craft panel is built. It runs on
	/// first open and again after energy, level-up and craft replies.
	/// </summary>
	public void Draw (player p,int indx) {
		MyTab.SellNumBtn (indx);
		// The first-time help pages show only once per device, because the PlayerPrefs flag is set
		// right after they are queued.
		if(PlayerPrefs.GetInt("Win_Attributes_Help",0)==0)
		{
			List<string> pageset = new List<string> ();
			pageset.Add ("توی دنیای والیبال 4 نوع بازیکن داریم" + System.Environment.NewLine + "برنزی, نقره ای, طلایی و نخبه");
			pageset.Add ("بازیکنای تو اکثرا برنزی هستن یعنی آماتور هستن");
			pageset.Add ("پس باید تمرینشون بدی تا نخبه بشن");
			pageset.Add ("حالا به بخش تمرین برو");
			WindowsCtrl.Ins.Coath_help.Show (	pageset,CoathHelp.CoathHelpType.winattribute);
			PlayerPrefs.SetInt ("Win_Attributes_Help",1);
		}
		// Clears any energy queued for a previously shown card, so queued energy never carries
		// over between draws.
		AddedEnergy = 0;
		PL.draw (p, PlayerCardDraw.UsageType.ForAtt,false);
		// Later steps read pdata after this call and ignore p, so pdata must be filled before the
		// labels, costs and panels are built.
		pdata.Clone (p);
		age.text = pdata.GetAge ().ToString ();
		posttxt.text = MeldarioMultiLanguage.INS.LanguageCenter.GetKey (pdata.post.ToString ());
		if (MeldarioMultiLanguage.INS.LanguageCenter.CurrentLanguage == "en") //english
		{
			Fullname.text = pdata.en_name;

		}
		else
		{
			Fullname.text = pdata.fr_name;
		}

		// Energy target is the packcost of the level entry for the card's current rate.
		MaxNeedEnergy = MainMenuCtrl.Ins.CardUpCtrl.GetLevel (p.Rate).packcost;
		Pack.Used = 0;
		Pack.Type = pdata.Type;
		Pack.draw ();
		// With the custom "###,###,###,###" format, 1234567 becomes "1,234,567", and a value of 0
		// gives an empty string rather than "0".
		SellCost.text = pdata.CalcValue ().ToString ("###,###,###,###") + "   " + MeldarioMultiLanguage.INS.LanguageCenter.GetKey ("text_player_sell");
		gameObject.SetActive (true);

		// Runs after SetActive(true), so the stamina buttons and price reflect the newly loaded
		// pdata.
		RefreshStaminaFill ();

		fill [0].transform.GetChild (1).GetComponent<Text> ().text = p.serviceaccuracy.ToString ();
		fill [1].transform.GetChild (1).GetComponent<Text> ().text = p.servicepower.ToString ();
		fill [2].transform.GetChild (1).GetComponent<Text> ().text = p.resive.ToString ();
		fill [3].transform.GetChild (1).GetComponent<Text> ().text = p.pass.ToString ();
		fill [4].transform.GetChild (1).GetComponent<Text> ().text = p.spack.ToString ();
		fill [5].transform.GetChild (1).GetComponent<Text> ().text = p.block.ToString ();
		fill [6].transform.GetChild (1).GetComponent<Text> ().text = p.speed.ToString ();
		fill [7].transform.GetChild (1).GetComponent<Text> ().text = p.jump.ToString ();
		fill [8].transform.GetChild (1).GetComponent<Text> ().text = p.stamina.ToString ();

		// Stats are treated as 0 to 100, so a stat of 75 fills its bar to 0.75.
		fill [0].transform.GetChild (2).GetChild (0).GetComponent<Image> ().fillAmount = p.serviceaccuracy / 100f;
		fill [1].transform.GetChild (2).GetChild (0).GetComponent<Image> ().fillAmount = p.servicepower / 100f;
		fill [2].transform.GetChild (2).GetChild (0).GetComponent<Image> ().fillAmount = p.resive / 100f;
		fill [3].transform.GetChild (2).GetChild (0).GetComponent<Image> ().fillAmount = p.pass / 100f;
		fill [4].transform.GetChild (2).GetChild (0).GetComponent<Image> ().fillAmount = p.spack / 100f;
		fill [5].transform.GetChild (2).GetChild (0).GetComponent<Image> ().fillAmount = p.block / 100f;
		fill [6].transform.GetChild (2).GetChild (0).GetComponent<Image> ().fillAmount = p.speed / 100f;
		fill [7].transform.GetChild (2).GetChild (0).GetComponent<Image> ().fillAmount = p.jump / 100f;
		fill [8].transform.GetChild (2).GetChild (0).GetComponent<Image> ().fillAmount = p.stamina / 100f;

		CheckInjuri ();
		if (indx == 1) {
			DrawTab2 ();
			LUD.Draw ();
		}

		// Once stored energy reaches the target, the Apply button is swapped for the level-up
		// button.
		if (p.energy >= MaxNeedEnergy) {
			ApplaBtn.gameObject.SetActive (false);
			LevelUpBtn.gameObject.SetActive (true);
		} else {
			ApplaBtn.gameObject.SetActive (true);
			LevelUpBtn.gameObject.SetActive (false);
		}
	}
	public void CheckInjuri () {
		if (pdata.Injuri.IsInjuri) {
			RecoveryStmainaWin.gameObject.SetActive (false);
			InjuriWin.gameObject.SetActive (true);
			// Disables the second tab action while injured, which blocks the training and craft
			// tab; the else branch enables it again.
			MyTab.AllActions [1].Btn.interactable = false;
			// Remaining time is injury start plus length minus the server's current time, all in
			// the units of Now_unix.
			int t = (pdata.Injuri.Start + pdata.Injuri.len) - MainMenuCtrl.Ins.server.Now_unix;
			InjuriLeftTime.text = WindowsCtrl.Ins.IntToShortTime (t);
			int MulNum = 1;
			if (pdata.Type == CardType.Silver) {
				MulNum = 2;
			} else if (pdata.Type == CardType.Gold) {
				MulNum = 4;
			} else if (pdata.Type == CardType.Elite) {
				MulNum = 6;
			}
			// Integer division charges per whole 4200 units left, times a rarity multiplier of 1,
			// 2, 4 or 6. Example: 10000 left on a Silver card gives 10000/4200=2, times 2, so 4;
			// under 4200 left costs 0.
			InjuryCost = (t / 4200) * MulNum;
			InjuriCost.text = InjuryCost.ToString ();
		} else {
			RecoveryStmainaWin.gameObject.SetActive (true);
			InjuriWin.gameObject.SetActive (false);
			MyTab.AllActions [1].Btn.interactable = true;
		}
	}
	public void DrawTab2 () {
		int _compalete = WindowsCtrl.Ins.Attributes.pdata.Rate;
		LevelUpMinMax cmax = MainMenuCtrl.Ins.server.GetMinLevelUpCard (WindowsCtrl.Ins.Attributes.pdata.Rate, WindowsCtrl.Ins.Attributes.pdata.Type);
		// Rate 99 or more shows the max panel. A rate above the bracket's max for this type shows
		// crafting. Otherwise the level-up panel is shown, with levels counted from the bracket's
		// min.
		if (pdata.Rate >= 99) {
			CarftObj.gameObject.SetActive (false);
			LevelUpObj.gameObject.SetActive (false);
			MaxObj.gameObject.SetActive (true);
		} else if (_compalete > cmax.max) {
			CarftObj.gameObject.SetActive (true);
			LevelUpObj.gameObject.SetActive (false);
			MaxObj.gameObject.SetActive (false);
			InitCraftState ();
		} else {
			CarftObj.gameObject.SetActive (false);
			LevelUpObj.gameObject.SetActive (true);
			MaxObj.gameObject.SetActive (false);
			InitLevelUpState (_compalete, cmax.min);
		}

	}
	public void InitLevelUpState (int Complete,int min)
	{
		if (AddedEnergy > 0) {
			ApplaBtn.image.sprite = BtnActiveSp;
		} else {
			ApplaBtn.image.sprite = BtnDeActiveSp;
		}
		Debug.Log (string.Concat("1:",pdata.CalcUpCost()));
		// Recalculates the rate before pricing, so the level-up cost and the AddXp lookup below
		// use the current stats.
		pdata.ClacRate();
		LevelUpCost.text = pdata.CalcUpCost().ToString("###,###,###,###") + "   " + MeldarioMultiLanguage.INS.LanguageCenter.GetKey ("text_player_levelup");
		AddXp = MainMenuCtrl.Ins.CardUpCtrl.GetLevel (pdata.Rate-1).xp;
		RefrehFill (false);
		// Levels are shown relative to the bracket. Example: rate 65 with min 60 shows 6LVL now
		// and 7LVL next.
		NowLevel.text = (Complete - min + 1).ToString () + "LVL";
		NextLevel.text = (Complete - min + 2).ToString () + "LVL";
	}

	//craft
	public void InitCraftState () {
		if(PlayerPrefs.GetInt("Craf_Help",0)==0)
		{
			List<string> pageset = new List<string> ();
			pageset.Add ("هر بازیکن بر اساس نوعش تا سطح خاصی ارتقاء پیدا میکنه");
			pageset.Add ("وقتی به اون سطح رسید باید با یک بازیکن هم نوع ترکیب بشه");
			pageset.Add ("وقتی بازیکن ترکیب شد به نوع بالاتر میره و میتونی قویترش کنی");
			WindowsCtrl.Ins.Coath_help.Show (	pageset,CoathHelp.CoathHelpType.info);
			PlayerPrefs.SetInt ("Craf_Help",1);
		}
		// Resets the craft selection, because the candidate cards are about to be rebuilt.
		CraftBtn.image.sprite = BtnDeActiveSp;
		CraftedCard.gameObject.SetActive(false);
		PosibleCraft_Card.Clear ();
		for (int i = 0; i < Root_PlayerCraft.transform.childCount; i++) {
			// Unity's Destroy is deferred to the end of the frame, so childCount and GetChild(i)
			// stay valid while this loop runs.
			Destroy (Root_PlayerCraft.transform.GetChild(i).gameObject);
		}
		List<player> ThisPTypePlayer = new List<player> ();
		for (int i = 0; i < MainMenuCtrl.Ins.user.teamdata.players.Count; i++) {
			// Candidates share this card's type, are not this card, and are not in the first team.
			if (MainMenuCtrl.Ins.user.teamdata.players [i].Type == pdata.Type && MainMenuCtrl.Ins.user.teamdata.players[i].id!=pdata.id) {
				if (!MainMenuCtrl.Ins.user.CheckPlayerInFirstTeam (MainMenuCtrl.Ins.user.teamdata.players [i].id)) {
					player p = new player ();
					p.Clone (MainMenuCtrl.Ins.user.teamdata.players [i]);
					ThisPTypePlayer.Add (p);
				}
			}
		}
		for (int i = 0; i < ThisPTypePlayer.Count; i++) {
			GameObject _PlayerCardobj = Instantiate (PlyaerCarfObj, Root_PlayerCraft.transform) as GameObject;
			// Forces unit local scale after parenting, so the card keeps its prefab size inside
			// the layout container.
			_PlayerCardobj.transform.SetParent (Root_PlayerCraft.transform);
			_PlayerCardobj.transform.localScale = new Vector3 (1, 1, 1);
			PosibleCraft_Card.Add (_PlayerCardobj.GetComponent<PlayerCardDraw> ());
			PosibleCraft_Card [PosibleCraft_Card.Count-1].draw (ThisPTypePlayer [i], PlayerCardDraw.UsageType.ForCraft,false);
		}
		// With no candidates, a "no player" text replaces the empty list.
		if (ThisPTypePlayer.Count > 0) {
			noplayerForCraft.gameObject.SetActive (false);
		} else {
			noplayerForCraft.gameObject.SetActive (true);
		}
	}
	public void SelPlayerForCraft (player P) {
		// Picking a partner locks every candidate card, so only one can be chosen, and shows the
		// partner in the craft slot. CraftPlayer reads that slot.
		CraftBtn.image.sprite = BtnActiveSp;
		for (int i = 0; i < PosibleCraft_Card.Count; i++) {
			PosibleCraft_Card [i].LockCard ();
		}
		CraftedCard.gameObject.SetActive (true);
		CraftedCard.draw (P, PlayerCardDraw.UsageType.InCraftPlase,false);
	}
	public void DeselectPlayerForCraft () {
		CraftBtn.image.sprite = BtnDeActiveSp;
		CraftedCard.gameObject.SetActive (false);
		for (int i = 0; i < PosibleCraft_Card.Count; i++) {
			PosibleCraft_Card [i].UNLockCard ();
		}
	}

	//reel
	public void RefrehFill (bool isnew) {
		// isnew is true while energy is only being queued, so the bar for stored energy stays put
		// and only the pending bar grows. Example: energy 2, queued 1, target 4 gives 0.5, 0.75
		// and "3/4".
		if (!isnew) {
			ApplayedLevelUpFill.fillAmount = (float)pdata.energy / MaxNeedEnergy;
		}
		NoApplayedLevelUpFill.fillAmount = (float)(pdata.energy + AddedEnergy) / MaxNeedEnergy;
		ApplayTxt.text = (pdata.energy + AddedEnergy) + "/" + MaxNeedEnergy;
	}
	public void ApplayEnergy () {

		// Sending zero energy is refused locally with a warning, and no request is made.
		if (AddedEnergy > 0) {
			JsonObject jsonedata = new JsonObject ();
			jsonedata.Add ("id", MainMenuCtrl.Ins.user.id);
			jsonedata.Add ("idplayer", pdata.id);
			jsonedata.Add ("energy", AddedEnergy);
			WindowsCtrl.Ins.loading.StartLoading ();
			BacktoryCloudcode.RunInBackground<string> ("post_energy_to_player", jsonedata, delegate (IBacktoryResponse<string> backtoryResponse) {
				WindowsCtrl.Ins.loading.End ();
				if (backtoryResponse.Successful) {

					var eventparameters = new Dictionary<string, object>();
					// AddedEnergy is read here before Draw below resets it to zero, so this order
					// keeps the analytics value correct.
					eventparameters.Add("AddedEnergy", AddedEnergy);
					Analytics.CustomEvent("ApplayEnergy",eventparameters);
					var N = JSONNode.Parse (backtoryResponse.Body);
					// The reply returns the user's remaining energy packs of one type, which
					// replaces the local count.
					CardType tpe = (CardType)System.Enum.Parse (typeof(CardType), N ["postenergy"] ["type"].Value);
					int count = N ["postenergy"] ["energyCount"].AsInt;
					MainMenuCtrl.Ins.user.SetPostEnergy (tpe, count);
					pdata.energy = N ["energy"].AsInt;
					// Each successful apply also raises stamina by one, capped at 4.
					pdata.status = Mathf.Clamp (pdata.status + 1, 0, 4);
					MainMenuCtrl.Ins.user.teamdata.ApplayPlayer (pdata);
					ApplaBtn.image.sprite = BtnDeActiveSp;
					// Redrawing on tab 1 clears AddedEnergy and rebuilds the level-up panel with
					// the new stored energy.
					Draw (pdata, 1);
					WindowsCtrl.Ins.subplayer.show ();
				} else {
					WindowsCtrl.Ins.msgctrl.ShowMessage (string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey ("msg_networkproblem"), MsgBoxType.warning,gameObject, true);
				}
			});

		} else {
			WindowsCtrl.Ins.msgctrl.ShowMessage (string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey ("msg_player_applay0energy"), MsgBoxType.warning,gameObject, true);
		}
	}

	//levelup
	public void levelup_player () {
		// LevelUp yields the upgraded stats. Only the per-stat differences from the current pdata
		// are sent, with price, XP and the energy the level consumes.
		player newp = pdata.LevelUp ();
		int UpCost = pdata.CalcUpCost ();
		// Coins are checked locally first; the server can still refuse with the goldneded
		// sentinel.
		if (MainMenuCtrl.Ins.user.coin >= UpCost) {
			JsonObject jsonedata = new JsonObject ();
			jsonedata.Add ("id", MainMenuCtrl.Ins.user.id);
			jsonedata.Add ("idplayer", pdata.id);
			jsonedata.Add ("upcost",UpCost);
			jsonedata.Add ("xp", AddXp);
			jsonedata.Add ("needenergy",(int) MaxNeedEnergy);
			jsonedata.Add ("jump", newp.jump - pdata.jump);
			jsonedata.Add ("speed", newp.speed - pdata.speed);
			jsonedata.Add ("servicepower", newp.servicepower - pdata.servicepower);
			jsonedata.Add ("serviceaccuracy", newp.serviceaccuracy - pdata.serviceaccuracy);
			jsonedata.Add ("resive", newp.resive - pdata.resive);
			jsonedata.Add ("pass", newp.pass - pdata.pass);
			jsonedata.Add ("spack", newp.spack - pdata.spack);
			jsonedata.Add ("block", newp.block - pdata.block);
			WindowsCtrl.Ins.loading.StartLoading ();
			BacktoryCloudcode.RunInBackground<string> ("levelup_player", jsonedata, delegate (IBacktoryResponse<string> backtoryResponse) {
				WindowsCtrl.Ins.loading.End ();
				if (backtoryResponse.Successful) {
					if (backtoryResponse.Body == "goldneded") {
						WindowsCtrl.Ins.msgctrl.ShowMessage (string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey ("msg_coin_need"), MsgBoxType.warning,gameObject, true);
					} else {

						List<Send_Achievement> list = new List<Send_Achievement> ();
						list.Add (new Send_Achievement (Achievementvar.levelup, 1));
						MainMenuCtrl.Ins.applay_achievement (list);
						// Random.Range with ints excludes its upper bound, so this adds 6 to 11
						// activity points.
						BackGroundActivityCtrl.INS.AddPoint (6 + UnityEngine.Random.Range (0, 6));
						var N = JSONNode.Parse (backtoryResponse.Body);
						// Deducts the level-up price locally to match the server.
						MainMenuCtrl.Ins.AddTimingCoin (UpCost * -1);
						player p = new player ();
						// The upgraded player is rebuilt from the server's resplayer, stored, and
						// then passed to Draw, which reloads pdata from it.
						p.init_with_json (N ["resplayer"]);
						MainMenuCtrl.Ins.user.teamdata.ApplayPlayer (p);

						pdata.energy = N ["energy"].AsInt;

						MainMenuCtrl.Ins.AddTimingXP (AddXp);
						Draw (p, 1);
						LUD.Draw ();
						p.ClacRate ();
						var eventparameters = new Dictionary<string, object> ();
						eventparameters.Add ("Rate", p.Rate);
						Analytics.CustomEvent ("levelup_player", eventparameters);
						PL.GetComponent<Animator> ().Play ("lvlup-card");
						// Shows the particle effect that matches the card type; DeactiveParti
						// hides all four after 3 seconds.
						if (pdata.Type == CardType.Bronze) {
							LevelUpParticalObj [0].gameObject.SetActive (true);
						} else if (pdata.Type == CardType.Silver) {
							LevelUpParticalObj [1].gameObject.SetActive (true);
						} else if (pdata.Type == CardType.Gold) {
							LevelUpParticalObj [2].gameObject.SetActive (true);
						} else if (pdata.Type == CardType.Elite) {
							LevelUpParticalObj [3].gameObject.SetActive (true);
						}

						Invoke ("DeactiveParti", 3);
						GetComponent<SoundCtrl> ().PlaySound1 ();
						int nblvl = N ["level"].AsInt;
						// If the account level went up, the XP, level and coin and gem gifts from
						// the reply are applied later by RunLevelUP.
						if(MainMenuCtrl.Ins.user.level < nblvl)
						{
							Analytics.CustomEvent ("Level"+nblvl);
							StartCoroutine(RunLevelUP (nblvl, N ["xp"].AsInt, N ["upcoingift"].AsInt, N ["upgemgift"].AsInt));
						}
						// One-time hint pointing at the training-pack shop, guarded by its own
						// PlayerPrefs flag with a default of 0.
						if(PlayerPrefs.GetInt("buy_energy_pack")==0)
						{
							PlayerPrefs.SetInt ("buy_energy_pack",1);
							List<string> pageset = new List<string> ();
							pageset.Add ("اگه پک تمرین لازم داشتی از اینجا بگیر");
							HelpTrPack.gameObject.SetActive(true);
							WindowsCtrl.Ins.Coath_help.Show (	pageset, CoathHelp.CoathHelpType.info);


						}
						WindowsCtrl.Ins.subplayer.show ();
					}
				} else {
					WindowsCtrl.Ins.msgctrl.ShowMessage (string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey ("msg_networkproblem"), MsgBoxType.warning,gameObject, true);
				}
			});
		} else {
			WindowsCtrl.Ins.msgctrl.ShowMessage (string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey ("msg_coin_need"), MsgBoxType.warning,gameObject, true);
		}}

	/// <summary>
	/// Waits 3 seconds, then sets the account level and XP, refreshes the main data, credits the
	/// coin and gem gifts and opens the level-up window.
	/// </summary>
	public IEnumerator RunLevelUP (int newlevel, int xp, int upcoingift, int upgemgift) {
		yield return new WaitForSeconds (3);
		MainMenuCtrl.Ins.user.level = newlevel;
		MainMenuCtrl.Ins.SetXp (xp);
		MainMenuCtrl.Ins.setMainData ();
		MainMenuCtrl.Ins.AddTimingCoin (upcoingift);
		MainMenuCtrl.Ins.AddTimingGEM (upgemgift);
		WindowsCtrl.Ins.winlevelup.show (upcoingift, upgemgift);
	}

	public void DeactiveParti () {
		LevelUpParticalObj [0].gameObject.SetActive (false);
		LevelUpParticalObj [1].gameObject.SetActive (false);
		LevelUpParticalObj [2].gameObject.SetActive (false);
		LevelUpParticalObj [3].gameObject.SetActive (false);
	}

	public void CraftPlayer () {
		// The craft slot is active only after SelPlayerForCraft, so an active slot means a partner
		// was chosen.
		if(CraftedCard.gameObject.activeInHierarchy)
		{
		JsonObject jsonedata = new JsonObject();
			jsonedata.Add("id",MainMenuCtrl.Ins.user.id);
			jsonedata.Add ("idplayer", pdata.id);
		jsonedata.Add("craftidplayer", CraftedCard.P.id);
			WindowsCtrl.Ins.loading.StartLoading();
		BacktoryCloudcode.RunInBackground<string>("CraftPlayer", jsonedata, delegate (IBacktoryResponse<string> backtoryResponse) {
			if (backtoryResponse.Successful) {
					
					List<Send_Achievement> list = new List<Send_Achievement> ();
					list.Add (new Send_Achievement (Achievementvar.craft, 1));
					MainMenuCtrl.Ins.applay_achievement (list);
					Invoke ("DesibleCraftEffectobj", 4);
					CraftEffect.gameObject.SetActive (true);
					GetComponent<SoundCtrl> ().PlaySound2 ();
					// Adds 50 to 65 activity points, because the int Random.Range excludes 16.
					BackGroundActivityCtrl.INS.AddPoint (50 + UnityEngine.Random.Range (0, 16));
				var eventparameters = new Dictionary<string, object>();
					eventparameters.Add("Type", pdata.Type.ToString());
					Analytics.CustomEvent("CraftPlayer",eventparameters);
					WindowsCtrl.Ins.loading.End();
				var N = JSONNode.Parse(backtoryResponse.Body) ;
				PL.GetComponent<Animator> ().Play ("craft-card");

					// The partner card is consumed: it is removed from the team, while this card
					// keeps its id and takes the type from the reply.
					MainMenuCtrl.Ins.user.teamdata.removePlayer (CraftedCard.P.id);

					pdata.Type = (CardType)System.Enum.Parse (typeof(CardType), N ["players"] ["type"].Value);
					MainMenuCtrl.Ins.user.teamdata.ApplayPlayer (pdata);
					WindowsCtrl.Ins.subplayer.show ();

					// Redrawing on tab 1 rebuilds the panels for the new type, including a fresh
					// candidate list that no longer contains the consumed card.
					Draw (pdata,1);
			} else {
						WindowsCtrl.Ins.loading.End();
						WindowsCtrl.Ins.msgctrl.ShowMessage (string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey ("msg_networkproblem"), MsgBoxType.warning,gameObject, true);
				}
			});}
		else
		{
			WindowsCtrl.Ins.msgctrl.ShowMessage (string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey ("msg_noplayerselforcraft"), MsgBoxType.info,gameObject, true);
		}
		}
	public void DesibleCraftEffectobj () {
		CraftEffect.gameObject.SetActive (false);
	}
	/// <summary>
	/// Energy queued on screen but not yet sent. ApplayEnergy sends it, and Draw resets it to zero.
	/// </summary>
	public int AddedEnergy;
	/// <summary>
	/// Queues one unit without contacting the server; only the pending bar moves, and the Apply
	/// button turns active.
	/// </summary>
	public void AddEnergy (CardType T) {
	AddedEnergy ++;
		RefrehFill (true);
		ApplaBtn.image.sprite = BtnActiveSp;

	}
}
