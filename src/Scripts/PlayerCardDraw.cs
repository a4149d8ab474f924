/*
 * Renders a player card and sends taps on it to whichever screen the card was drawn for. draw
 * fills P from the given player through Clone and sets the rating, localised name, position,
 * background, face, flag and card-type label. It then clears the selection and the lock. onClick
 * reads MyUseType to pass P to the prematch arrangement, substitution or crafting screen, and
 * LockCard blocks this.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class PlayerCardDraw : MonoBehaviour {

    public GameObject SelObj;

    public Image StutusImg;
    public Text Level;
    public Text Name;
    public Text TypeName;
    public Image Face;
    public Image PostIco;
    public Image PostBg;
    public Image Nation;
    public enum UsageType
    {
        NONE,
        ForSub,
        ForCard,
        ForAtt,
        ForCraft,
        InCraftPlase,
        for_Prematch_Arnage
    }

    // این مقدار برای تصمیم گیری در اینکه بعد از کلیک کردن به چه صخفه ای انتقال داده شود می باشد

    public UsageType MyUseType;

    // آیا این کارت توسط سطح بنده قفل شده ؟

    public GameObject LockObj;
    public bool IsLock;


    public Image fillStaminaBack;
    public Image FillStamina;


    /// <summary>
    /// The card's own player record, filled by draw; onClick passes this one on.
    /// </summary>
    public player P = new player();

	public void LockCard()
    {
        LockObj.gameObject.SetActive(true);
        IsLock = true;
    }
    public void UNLockCard()
    {
        LockObj.gameObject.SetActive(false);
        IsLock = false;
    }

    public void Select()
    {
       SelObj.gameObject.SetActive(true);
    }

    public void DeSelect()
    {
        SelObj.gameObject.SetActive(false);
    }


    public void draw(player PL,UsageType T,bool ShowStamina = false)
    {
        MyUseType = T;
        P.Clone(PL);

        if (StutusImg!=null)
        {
            // The status is clamped to 0..4, so a status of 7 shows icon 4 and -1 shows icon 0.
            StutusImg.sprite = ResourceCtrl.Ins.StatusIco[Mathf.Clamp(P.status, 0, 4)];
        }
        

        Level.text = P.Rate.ToString();
            // Only "en" and "fa" set the name; with any other language the previous text stays.
            if(MeldarioMultiLanguage.INS.LanguageCenter.CurrentLanguage == "en")
            {
                Name.text = P.en_nikname;
            }
            else if(MeldarioMultiLanguage.INS.LanguageCenter.CurrentLanguage == "fa")
            {
                 Name.text = P.fr_nikname;
            }

  


        PostIco.sprite = ResourceCtrl.Ins.GetPostico(P.post);
        PostBg.sprite  = ResourceCtrl.Ins.GetCardBG(P.Type);
        // Face and flag sprites are loaded from Resources by player id and nation; if no asset
        // exists at that path, Load returns null.
        Face.sprite    = Resources.Load("Face/"+P.id, typeof(Sprite)) as Sprite;
        Nation.sprite  = Resources.Load("Nation-big/" + P.nation, typeof(Sprite)) as Sprite;
        // Every draw leaves the card unselected and unlocked, so LockCard has to be called after
        // draw.
        DeSelect();
        UNLockCard();

        if (P.Type == CardType.Bronze)
        {
            TypeName.text = MeldarioMultiLanguage.INS.LanguageCenter.GetKey("text_player_bronze");
        }
        if (P.Type == CardType.Silver)  {
            TypeName.text = MeldarioMultiLanguage.INS.LanguageCenter.GetKey("text_player_silver");
        }
        if (P.Type == CardType.Gold)
        {
            TypeName.text = MeldarioMultiLanguage.INS.LanguageCenter.GetKey("text_player_gold");
        }
        if (P.Type == CardType.Elite)
        {
            TypeName.text = MeldarioMultiLanguage.INS.LanguageCenter.GetKey("text_player_elite");
        }
        // The status icon and the stamina bar are optional parts, so both are null-checked.
        if (fillStaminaBack!=null)
        {
            fillStaminaBack.gameObject.SetActive(ShowStamina);
        }
    }

     




    // متند کلیک کردن روی بازیکن

    public void onClick()
    {
        // ForSub and ForCard go to the same handler; NONE and ForAtt do nothing on tap.
        if(!IsLock)
        {
        if (MyUseType == UsageType.for_Prematch_Arnage)
           {
                WindowsCtrl.Ins.WinArnge.Selectplayer(P);

           }


           else if (MyUseType == UsageType.ForSub || MyUseType == UsageType.ForCard)
           {
                WindowsCtrl.Ins.subplayer.Selectplayer(P, transform);
                WindowsCtrl.Ins.SelPlayerSound.PlaySound2();
           }

          else if (MyUseType == UsageType.ForCraft)
          {
                WindowsCtrl.Ins.Attributes.SelPlayerForCraft(P);
                WindowsCtrl.Ins.SelPlayerSound.PlaySound2();
          }

          else if (MyUseType == UsageType.InCraftPlase)
          {
                // A card already placed in the crafting slot removes itself from the slot when
                // tapped.
                WindowsCtrl.Ins.Attributes.DeselectPlayerForCraft();
                WindowsCtrl.Ins.SelPlayerSound.PlaySound2();
            }

        }

    }

}
