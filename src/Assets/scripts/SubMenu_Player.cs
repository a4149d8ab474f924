/*
 * Manages the lineup screen, where the user swaps players between the seven arrangement slots and
 * the bench. show draws the slot cards from the user's arrangement ids, builds a bench card for
 * every other player, and fills ALLPlayerCardDraw so indices 0 to 6 are S, LH, CH, RH, OS, L and
 * outplayer, with bench cards after them. Clicking a card opens a choice menu; its first button
 * marks that player as the first pick and locks cards it may not swap with. The next Selectplayer
 * call swaps the two cards, writes slot order back to the arrangement through UpdateArange and
 * sends it to the server with set_arange.
 */
using RestSharp;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Backtory.Core.Public;

public class SubMenu_Player : MonoBehaviour
{
    public Text RateText;
    public Text PlayerCount;
    public MeldarioTAB MyTab;
    public PlayerCardDraw S, LH, CH, RH, OS, L, outplayer;
    public GameObject Root;
    public GameObject Obj;
    /// <summary>
    /// Players matched by no arrangement slot; rebuilt on each show.
    /// </summary>
    private List<player> SecendTeam = new List<player>();

    /// <summary>
    /// Slot cards occupy indices 0 to 6 in the order UpdateArange reads them; bench cards follow.
    /// </summary>
    private List<PlayerCardDraw> ALLPlayerCardDraw = new List<PlayerCardDraw>();
    public GameObject PlayerObject;

    /// <summary>
    /// The player most recently clicked; the choice-menu buttons act on it.
    /// </summary>
    private player Last_Sel_Player = new player();
    /// <summary>
    /// True between a first pick from the choice menu and the click that swaps or cancels it;
    /// FirstSelID holds that player's id.
    /// </summary>
    private bool FirstSel;
    public string FirstSelID;
    public GameObject ChoseMenu;


   
    public void show()
    {
        // A PlayerPrefs flag shows the coach help only the first time this screen opens on the
        // device.
        if(PlayerPrefs.GetInt("SubMenu_Player_Help",0)==0)
        {            
            List<string> textts = new List<string>();
            textts.Add("برای اینکه بتونی راحت تر پیروز بشی باید بازیکنای قوی داشه باشی");
            textts.Add("یکی از بازیکناتو انتخاب کن");
            WindowsCtrl.Ins.Coath_help.Show(textts, CoathHelp.CoathHelpType.info);
            PlayerPrefs.SetInt("SubMenu_Player_Help", 1);
        }
        
        MyTab.Btn1Sel();
        ChoseMenu.gameObject.SetActive(false);
        // This order must match the indices UpdateArange and the libero checks use.
        ALLPlayerCardDraw.Clear();
        ALLPlayerCardDraw.Add(S);
        ALLPlayerCardDraw.Add(LH);
        ALLPlayerCardDraw.Add(CH);
        ALLPlayerCardDraw.Add(RH);
        ALLPlayerCardDraw.Add(OS);
        ALLPlayerCardDraw.Add(L);
        ALLPlayerCardDraw.Add(outplayer);
        SecendTeam.Clear();
        // Each player is tested against the slot ids in the order s, rh, lh, l, oh, auotl, ch; the
        // first match draws it, and a player matching none goes to the bench.
        for (int NN = 0; NN < MainMenuCtrl.Ins.user.teamdata.players.Count; NN++)
        {
            if (MainMenuCtrl.Ins.user.teamdata.players[NN].id == MainMenuCtrl.Ins.user.arange.s)
                S.draw(MainMenuCtrl.Ins.user.teamdata.players[NN], PlayerCardDraw.UsageType.ForSub, true);
            else if (MainMenuCtrl.Ins.user.teamdata.players[NN].id == MainMenuCtrl.Ins.user.arange.rh)
                RH.draw(MainMenuCtrl.Ins.user.teamdata.players[NN], PlayerCardDraw.UsageType.ForSub, true);
            else if (MainMenuCtrl.Ins.user.teamdata.players[NN].id == MainMenuCtrl.Ins.user.arange.lh)
                LH.draw(MainMenuCtrl.Ins.user.teamdata.players[NN], PlayerCardDraw.UsageType.ForSub, true);
            else if (MainMenuCtrl.Ins.user.teamdata.players[NN].id == MainMenuCtrl.Ins.user.arange.l)
                L.draw(MainMenuCtrl.Ins.user.teamdata.players[NN], PlayerCardDraw.UsageType.ForSub, true);
            else if (MainMenuCtrl.Ins.user.teamdata.players[NN].id == MainMenuCtrl.Ins.user.arange.oh)
                OS.draw(MainMenuCtrl.Ins.user.teamdata.players[NN], PlayerCardDraw.UsageType.ForSub, true);
            else if (MainMenuCtrl.Ins.user.teamdata.players[NN].id == MainMenuCtrl.Ins.user.arange.auotl)
                outplayer.draw(MainMenuCtrl.Ins.user.teamdata.players[NN], PlayerCardDraw.UsageType.ForSub, true);
            else if (MainMenuCtrl.Ins.user.teamdata.players[NN].id == MainMenuCtrl.Ins.user.arange.ch)
                CH.draw(MainMenuCtrl.Ins.user.teamdata.players[NN], PlayerCardDraw.UsageType.ForSub, true);
            else
                SecendTeam.Add(MainMenuCtrl.Ins.user.teamdata.players[NN]);
        }
        // Destroy takes effect at the end of the frame, so childCount stays fixed while the old
        // bench cards are removed.
        for (int NN = 0; NN < Root.transform.childCount; NN++)
            Destroy(Root.transform.GetChild(NN).gameObject);
        for (int NN = 0; NN < SecendTeam.Count; NN++)
        {
            GameObject card = Instantiate(Obj, Root.transform);
            card.transform.SetParent(Root.transform);
            card.transform.localScale = new Vector3(1f, 1f, 1f);
            ALLPlayerCardDraw.Add(card.GetComponent<PlayerCardDraw>());
            ALLPlayerCardDraw[ALLPlayerCardDraw.Count - 1].draw(SecendTeam[NN], PlayerCardDraw.UsageType.ForSub, true);
        }


        PlayerObject.gameObject.SetActive(true);
        // Clears any pending first pick, since the cards were just redrawn.
        FirstSel = false;

    }

    /// <summary>
    /// Unlocks every listed card, then the seven slot cards by field.
    /// </summary>
    public void UnlockAllCard()
    {
        for (int NN = 0; NN < ALLPlayerCardDraw.Count; NN++)
            ALLPlayerCardDraw[NN].UNLockCard();
            S.UNLockCard();
            LH.UNLockCard();
            RH.UNLockCard();
            CH.UNLockCard();
            OS.UNLockCard();
            L.UNLockCard();
        outplayer.UNLockCard();
    }
    /// <summary>
    /// Locks only the seven slot cards; bench cards keep their state.
    /// </summary>
    public void LockCourtPlayer()
    {
            S.LockCard();
            LH.LockCard();
            RH.LockCard();
            CH.LockCard();
            OS.LockCard();
            L.LockCard();
        outplayer.LockCard();
    }
    /// <summary>
    /// Writes the player now drawn at each slot index back to the arrangement: 0 s, 1 lh, 2 ch, 3
    /// rh, 4 oh, 5 l, 6 auotl.
    /// </summary>
    void UpdateArange()
    {
        MainMenuCtrl.Ins.user.arange.s = ALLPlayerCardDraw[0].P.id;
        MainMenuCtrl.Ins.user.arange.lh = ALLPlayerCardDraw[1].P.id;
        MainMenuCtrl.Ins.user.arange.ch = ALLPlayerCardDraw[2].P.id;
        MainMenuCtrl.Ins.user.arange.rh = ALLPlayerCardDraw[3].P.id;
        MainMenuCtrl.Ins.user.arange.oh = ALLPlayerCardDraw[4].P.id;
        MainMenuCtrl.Ins.user.arange.l = ALLPlayerCardDraw[5].P.id;
        MainMenuCtrl.Ins.user.arange.auotl = ALLPlayerCardDraw[6].P.id;
    }
    public void ChoseMenuBtn1()
    {
        // Acts only when no first pick is pending; the card holding the last clicked player is
        // highlighted and becomes the first pick.
        if (!FirstSel)
        {
            ChoseMenu.gameObject.SetActive(false);
            for (int NN = 0; NN < ALLPlayerCardDraw.Count; NN++)
            {
                if (ALLPlayerCardDraw[NN].P.id == Last_Sel_Player.id)
                    ALLPlayerCardDraw[NN].Select();
            }
            FirstSel = true;
            FirstSelID = Last_Sel_Player.id;
            bool LockPlayL = false;

            // A libero pick locks all slots, then reopens the L slot unless outplayer holds a
            // libero, and outplayer unless the L slot does; with a libero in L and a non-libero in
            // outplayer, only L stays open.
            if (Last_Sel_Player.post == PlayerPost.L)
            {
                LockCourtPlayer();//lock court players

                if (ALLPlayerCardDraw[6].P.post == PlayerPost.L)
                        L.LockCard();
                else
                        L.UNLockCard();
                if (ALLPlayerCardDraw[5].P.post == PlayerPost.L)
                    outplayer.LockCard();
                else
                    outplayer.UNLockCard();

            }
            else
            {
                // A non-libero pick that already sits in one of the seven slots locks whichever of
                // slots 5 and 6 holds a libero.
                for (int N = 0; N < 7; N++)
                {
                    if (Last_Sel_Player.id == ALLPlayerCardDraw[N].P.id)
                    {
                        if (ALLPlayerCardDraw[5].P.post == PlayerPost.L)
                        {
                            ALLPlayerCardDraw[5].LockCard();
                        }
                        if (ALLPlayerCardDraw[6].P.post == PlayerPost.L)
                        {
                            ALLPlayerCardDraw[6].LockCard();
                        }
                    }
                }
                // Bench liberos stay open only when the pick is in slot 5 with no libero in slot
                // 6, or in slot 6 with no libero in slot 5; in every other case bench cards
                // holding a libero are locked.
                if ((ALLPlayerCardDraw[5].P.id == Last_Sel_Player.id && ALLPlayerCardDraw[6].P.post != PlayerPost.L)
                    || (ALLPlayerCardDraw[6].P.id == Last_Sel_Player.id && ALLPlayerCardDraw[5].P.post != PlayerPost.L))
                {
                    Debug.Log(string.Empty);
                }

                else
                {
                    for (int NN = 7; NN < ALLPlayerCardDraw.Count; NN++)//lock bench players for L-Users
                    {
                        if (ALLPlayerCardDraw[NN].P.post == PlayerPost.L)
                            ALLPlayerCardDraw[NN].LockCard();
                    }
                }
              
            }

        }
    }
    /// <summary>
    /// Both remaining buttons close the menu and open the attributes window for the last clicked
    /// player, Btn2 passing 1 and Btn3 passing 0.
    /// </summary>
    public void ChoseMenuBtn2()
    {
        ChoseMenu.gameObject.SetActive(false);
        Debug.Log("Click:" + Last_Sel_Player.id);
        WindowsCtrl.Ins.Attributes.Draw(Last_Sel_Player, 1);
    }
    public void ChoseMenuBtn3()
    {
        ChoseMenu.gameObject.SetActive(false);
        Debug.Log("Click:" + Last_Sel_Player.id);
        WindowsCtrl.Ins.Attributes.Draw(Last_Sel_Player, 0);
    }

    public void Selectplayer(player P,Transform mypos)
    {
        // A second click on the same player object while the menu is open just closes it.
        if (Last_Sel_Player == P && ChoseMenu.activeInHierarchy == true)
        {
            ChoseMenu.gameObject.SetActive(false);
            return;
        }

        Last_Sel_Player = P;
        
        // Without a pending first pick the click only opens the choice menu beside the card.
        if (!FirstSel)
        {
            FirstSel = false;
            ChoseMenu.gameObject.SetActive(true);
            Vector3 vec = mypos.position - new Vector3(70, 0, 0);
            Debug.Log(vec.x);
            // The menu sits 70 units left of the card, with x at least 200 and y between 130 and
            // 480: a card at (150, 600) places it at (200, 480).
            ChoseMenu.transform.position = new Vector3(Mathf.Clamp(vec.x,200,200000),Mathf.Clamp(vec.y,130,480), 0);

            if (PlayerPrefs.GetInt("SubMenu_Player_train_Help", 0) == 0)
            {                
                List<string> textts = new List<string>();
                textts.Add("حالا تمرین و انتخاب کن");
                WindowsCtrl.Ins.Coath_help.Show(textts, CoathHelp.CoathHelpType.info);
                PlayerPrefs.SetInt("SubMenu_Player_train_Help", 1);
            }
        }
        else
        {
            // Clicking the first pick again cancels it, unlocking every card and removing its
            // highlight.
            if (FirstSelID == P.id)//deselect
            {
                FirstSel = false;
                UnlockAllCard();
                for (int NN = 0; NN < ALLPlayerCardDraw.Count; NN++)
                {
                    if (ALLPlayerCardDraw[NN].P.id == P.id)
                        ALLPlayerCardDraw[NN].DeSelect();
                }
            }
            else
            {

                for (int NN = 0; NN < ALLPlayerCardDraw.Count; NN++)
                {
                    if (ALLPlayerCardDraw[NN].P.id == FirstSelID)
                    {
                        for (int MM = 0; MM < ALLPlayerCardDraw.Count; MM++)
                        {
                            if (ALLPlayerCardDraw[MM].P.id == P.id)
                            {
                                // The first card's player is cloned into temp before that card is
                                // redrawn with the second's, and temp is then drawn on the second
                                // card.
                                player temp = new player();
                                temp.Clone(ALLPlayerCardDraw[NN].P);

                                ALLPlayerCardDraw[NN].draw(ALLPlayerCardDraw[MM].P, PlayerCardDraw.UsageType.ForSub, true);
                                ALLPlayerCardDraw[MM].draw(temp, PlayerCardDraw.UsageType.ForSub, true);
                            }
                        }

                    }
                }

                // The arrangement is changed locally before the request, and a failed request only
                // shows a message, so the local swap remains.
                UpdateArange();
                set_arange();// set arange

                FirstSel = false;
                bool LockPlayL = false;

                UnlockAllCard();

            }

        }
    }//User select a player

    /// <summary>
    /// Sends the user id and all seven slot ids to the set_arange cloud-code function; the loading
    /// screen stays up until the callback.
    /// </summary>
    public void set_arange()
    {       
        WindowsCtrl.Ins.loading.StartLoading();
        JsonObject PostData = new JsonObject();
        JsonObject arngdata = new JsonObject();
        arngdata.Add("s", MainMenuCtrl.Ins.user.arange.s);
        arngdata.Add("lh", MainMenuCtrl.Ins.user.arange.lh);
        arngdata.Add("ch", MainMenuCtrl.Ins.user.arange.ch);
        arngdata.Add("rh", MainMenuCtrl.Ins.user.arange.rh);
        arngdata.Add("oh", MainMenuCtrl.Ins.user.arange.oh);
        arngdata.Add("l", MainMenuCtrl.Ins.user.arange.l);
        arngdata.Add("auotl", MainMenuCtrl.Ins.user.arange.auotl);
        PostData.Add("id", MainMenuCtrl.Ins.user.id);
        PostData.Add("arange", arngdata);

        BacktoryCloudcode.RunInBackground<string>("set_arange", PostData, backtoryResponse =>
         {
             WindowsCtrl.Ins.loading.End();
             if (backtoryResponse.Successful)
             {
               
             }
             else
             {
                 WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject, true);
             }
         });
    }//set a player as new arange
}
