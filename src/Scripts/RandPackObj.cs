/*
 * One face-down card in the random energy-pack window. Init gives it a card type and reward count
 * and raises it. Click reveals the reward once, provided the window still allows a pick, and
 * passes the pick to PostEnergyChoseWin.SelRandome. deactive clears the card for the next round,
 * and the advert offer button hands off to the window's ShowVedio.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class RandPackObj : MonoBehaviour {

      /// <summary>
      /// Position of this card; the window also uses it as an index into its MyPack array.
      /// </summary>
      public  int  PackNum;
      /// <summary>
      /// Reward count shown after the reveal and sent with the pick; 0 means no reward.
      /// </summary>
      public  int  C;

      public Image Card;
      public Text cunttxt;
      /// <summary>
      /// Set on reveal so the same card cannot be picked twice in a round; only deactive clears it.
      /// </summary>
      private bool issel;

      private CardType t;

      public GameObject Offer;


      public void GoVedio()
       {
         WindowsCtrl.Ins.postEnergychoseWin.ShowVedio();
       }


      public void deactive()
      {
        this.GetComponent<Button>().interactable = false;
        Offer.gameObject.SetActive(false);
        Card.gameObject.SetActive(false);
        issel = false;
        
      }

      public void Down()
      {
        this.GetComponent<Animator>().enabled = true;
        this.GetComponent<Animator>().Play("Down");
      }

      public void Up()
      {
        this.GetComponent<Animator>().enabled = true;
        this.GetComponent<Animator>().Play("Up");
      }



      public void Init(CardType T,int Count)
      {
        // Init hides the offer and clears issel but leaves the revealed card as it was; Reset
        // hides the card first through deactive.
        Offer.gameObject.SetActive(false);
        issel         = false;
        t             = T;
        C             = Count;
        // Card backs come from RandPack[0..3] in Bronze, Silver, Gold, Elite order.
        if (T==CardType.Bronze)
        {
            GetComponent<Image>().sprite =  ResourceCtrl.Ins.RandPack[0];
        }

       else if (T == CardType.Silver)
       {
            GetComponent<Image>().sprite = ResourceCtrl.Ins.RandPack[1];
       }

       else if (T == CardType.Gold)
       {
           GetComponent<Image>().sprite = ResourceCtrl.Ins.RandPack[2];
       }

        else if (T == CardType.Elite)
       {
           GetComponent<Image>().sprite = ResourceCtrl.Ins.RandPack[3];
       }

         this.GetComponent<Button>().interactable = true;
         Up();

       }

      public void Click()
      {
        // Checks the window's pick count, which SelRandome then lowers, so once the count is used
        // up the other cards ignore taps.
        if(WindowsCtrl.Ins.postEnergychoseWin.validcoiunt>0 && !issel)
        {
            issel = true;
            if (t == CardType.Bronze)
            {
                Card.sprite = ResourceCtrl.Ins.Packs[0];
            }

            else if (t == CardType.Silver)
            {
                Card.sprite = ResourceCtrl.Ins.Packs[1];
            }

            else if (t == CardType.Gold)
            {
                Card.sprite = ResourceCtrl.Ins.Packs[2];
            }

            else if (t == CardType.Elite)
            {
                Card.sprite = ResourceCtrl.Ins.Packs[3];
            }
            // Shows the reward as +3 for a count of 3.
            cunttxt.text = "+" + C.ToString();
            Card.gameObject.SetActive(true);

            Analytics.CustomEvent("RandPack", new Dictionary<string, object> { { "PackNum", PackNum.ToString() } });

            WindowsCtrl.Ins.postEnergychoseWin.SelRandome(PackNum, C, t);
          }
      }
      public void showVedioOffer()
     {
        Offer.gameObject.SetActive(true);
     }
     void Start () {
		
	  }
	
	  void Update () {
		
	  }
}
