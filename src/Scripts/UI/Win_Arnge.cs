/*
 * Pre-match lineup editor. Draw works on ResTeam, puts its first seven players on the fixed court
 * cards and builds a bench card for each further player. All cards are kept in ALLPlayerCardDraw,
 * with the court cards at indices 0 to 6. Selectplayer takes two taps: the first marks a player
 * and locks the cards it may not swap with under libero rules, and the second either cancels or
 * swaps the two cards' players. After a swap, UpdateArange reads the seven court ids into an
 * arange and pushes it to ResTeam and Pre_Match.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Win_Arnge : MonoBehaviour {
    public PlayerCardDraw S, LH, CH, RH, OS, L,outplayer;
    public GameObject Root, Obj;
    /// <summary>
    /// Holds the players beyond the seventh and is rebuilt on each Draw.
    /// </summary>
    List<player> SecendTeam = new List<player>();
    teamdata ResTeam = new teamdata();
    /// <summary>
    /// True between the first and second tap; FirstSelID holds the first tap's player id.
    /// </summary>
    bool FirstSel;
    public string FirstSelID;
    /// <summary>
    /// The order matters: indices 5 and 6 are the L and outplayer cards, which Selectplayer reaches
    /// by index.
    /// </summary>
    List<PlayerCardDraw> ALLPlayerCardDraw = new List<PlayerCardDraw>();
    public void Draw(teamdata MyTeam)
    {
        ResTeam.Clone(MyTeam);
        ALLPlayerCardDraw.Clear();
        ALLPlayerCardDraw.Add(S);
        ALLPlayerCardDraw.Add(LH);
        ALLPlayerCardDraw.Add(CH);
        ALLPlayerCardDraw.Add(RH);
        ALLPlayerCardDraw.Add(OS);
        ALLPlayerCardDraw.Add(L);
        ALLPlayerCardDraw.Add(outplayer);

        SecendTeam.Clear();
        // Syncs ResTeam with a freshly constructed arange before its players are read in order.
        ResTeam.SyncWitchArange(new arange());

        for (int i = 0; i < ResTeam.players.Count; i++)
        {
            // Players fill S, RH, CH, LH, OS, L and outplayer in turn, which differs from the card
            // list order; for example, players[1] goes to RH, which is list index 3.
            if (i == 0) { S.draw(ResTeam.players[i], PlayerCardDraw.UsageType.for_Prematch_Arnage); }
            else if (i == 1) { RH.draw(ResTeam.players[i], PlayerCardDraw.UsageType.for_Prematch_Arnage); }
            else if (i == 2) { CH.draw(ResTeam.players[i], PlayerCardDraw.UsageType.for_Prematch_Arnage); }
            else if (i == 3) { LH.draw(ResTeam.players[i], PlayerCardDraw.UsageType.for_Prematch_Arnage); }
            else if (i == 4) { OS.draw(ResTeam.players[i], PlayerCardDraw.UsageType.for_Prematch_Arnage); }
            else if (i == 5) { L.draw(ResTeam.players[i], PlayerCardDraw.UsageType.for_Prematch_Arnage); }
            else if (i == 6) { outplayer.draw(ResTeam.players[i], PlayerCardDraw.UsageType.for_Prematch_Arnage); }
            else
            {
                SecendTeam.Add(ResTeam.players[i]);
            }
        }

        for (int i = 0; i < Root.transform.childCount; i++)
        {
            // Destroy is deferred to frame end, so this index loop still visits every old child.
            Destroy(Root.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < SecendTeam.Count; i++)
        {
            GameObject obj = Instantiate(Obj, Root.transform);
            obj.transform.SetParent(Root.transform);
            obj.transform.localScale = new Vector3(1, 1, 1);
            // Bench cards join the list after the seven court cards, from index 7 on.
            ALLPlayerCardDraw.Add(obj.GetComponent<PlayerCardDraw>());
            ALLPlayerCardDraw[ALLPlayerCardDraw.Count - 1].draw(SecendTeam[i], PlayerCardDraw.UsageType.for_Prematch_Arnage);
        }
        FirstSel = false;
        this.gameObject.SetActive(true);
        
    }
    public void UnlockAllCard()// فعال کردن کارت های بازیکنان
    {
        for (int i = 0; i < ALLPlayerCardDraw.Count; i++)
        {
            ALLPlayerCardDraw[i].UNLockCard();
        }
        S.UNLockCard();
        LH.UNLockCard();
        RH.UNLockCard();
        CH.UNLockCard();
        OS.UNLockCard();
        L.UNLockCard();
        outplayer.UNLockCard();
    }
    public void LockCourtPlayer()//قفل کردن بازیکنان تیم اصلی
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
    /// Locks the court cards and sends their current player ids, with outplayer's id as auotl, as
    /// the new arrangement.
    /// </summary>
    void UpdateArange()
    {
        S.LockCard();
        LH.LockCard();
        RH.LockCard();
        CH.LockCard();
        OS.LockCard();
        L.LockCard();
        outplayer.LockCard();
        arange AT = new arange();
        AT.s = S.P.id;
        AT.rh = RH.P.id;
        AT.ch = CH.P.id;
        AT.lh = LH.P.id;
        AT.oh = OS.P.id;
        AT.l = L.P.id;
        AT.auotl = outplayer.P.id;
        Debug.Log("AT.s:" + AT.s);
        Debug.Log("AT.rh:" + AT.rh);
        Debug.Log("AT.ch:" + AT.ch);
        Debug.Log("AT.lh:" + AT.lh);
        Debug.Log("AT.oh:" + AT.oh);
        Debug.Log("AT.l:" + AT.l);

        ResTeam.SyncWitchArange(AT);

        MainMenuCtrl.Ins.Pre_Match.syncArange(AT);
    }
    public void Selectplayer(player P)
    {
        if (!FirstSel)
        {
            for (int i = 0; i < ALLPlayerCardDraw.Count; i++)
            {
                if (ALLPlayerCardDraw[i].P.id == P.id)
                {
                    ALLPlayerCardDraw[i].Select();
                }
            }
            FirstSel = true;
            FirstSelID = P.id;
            // When a libero is picked first, the court cards lock. The L card reopens only if the
            // outplayer card holds no libero, and the outplayer card reopens only if the L card
            // holds none.
            if (P.post == PlayerPost.L)
            {
                LockCourtPlayer();
                if (ALLPlayerCardDraw[6].P.post == PlayerPost.L)
                {
                    L.LockCard();
                }
                else
                {
                    L.UNLockCard();
                }
                if (ALLPlayerCardDraw[5].P.post == PlayerPost.L)
                {
                    outplayer.LockCard();
                }
                else
                {
                    outplayer.UNLockCard();
                }
            }
            else
            {
                // A non-libero on the court locks whichever of cards 5 and 6 holds a libero.
                for (int i = 0; i < 7; i++)
                {
                    if (P.id == ALLPlayerCardDraw[i].P.id)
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
                // && binds before ||, so bench liberos stay open only when the player sits on card
                // 5 with no libero on card 6, or on card 6 with no libero on card 5. In every
                // other case, bench liberos from index 7 on are locked.
                if (ALLPlayerCardDraw[5].P.id == P.id && ALLPlayerCardDraw[6].P.post != PlayerPost.L || ALLPlayerCardDraw[6].P.id == P.id && ALLPlayerCardDraw[5].P.post != PlayerPost.L)
                {
                    Debug.Log("");
                }
                else
                {
                    for (int i = 7; i < ALLPlayerCardDraw.Count; i++)
                    {
                        if (ALLPlayerCardDraw[i].P.post == PlayerPost.L)
                        {
                            ALLPlayerCardDraw[i].LockCard();
                        }
                    }
                }
            }
            


        }
        else
       if (FirstSelID == P.id) { FirstSel = false; UnlockAllCard();
                // Tapping the first player again cancels the selection, unlocks every card and
                // deselects that player's card.
                for (int i = 0; i < ALLPlayerCardDraw.Count; i++)
                {
                    if (ALLPlayerCardDraw[i].P.id == P.id)
                    {
                        ALLPlayerCardDraw[i].DeSelect();
                    }
                }
            }
        else
        {
            // A tap on a different player finds both cards and swaps their players.
            for (int i = 0; i < ALLPlayerCardDraw.Count; i++)
            {
                if (ALLPlayerCardDraw[i].P.id == FirstSelID)
                {
                    for (int j = 0; j < ALLPlayerCardDraw.Count; j++)
                    {
                        if (ALLPlayerCardDraw[j].P.id == P.id)
                        {
                            // The first card's player is cloned before that card is redrawn, so
                            // the second card can still receive it.
                            player T = new player();
                            T.Clone(ALLPlayerCardDraw[i].P);
                            ALLPlayerCardDraw[i].draw(ALLPlayerCardDraw[j].P, PlayerCardDraw.UsageType.for_Prematch_Arnage);
                            ALLPlayerCardDraw[j].draw(T, PlayerCardDraw.UsageType.for_Prematch_Arnage);
                        }
                    }
                }
            }
            // The arrangement is rebuilt from the court cards after the swap, then every card
            // unlocks for the next selection.
            UpdateArange();
            set_arange();
            FirstSel = false;
            UnlockAllCard();
        }
    }
    public void set_arange()
    {
    }
}
