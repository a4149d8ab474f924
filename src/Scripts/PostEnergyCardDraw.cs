/*
 * Shows a position-energy card with a background for its card type and, when clickable, sends its
 * count to the player level-up submenu on tap.
 */
using UnityEngine;
using UnityEngine.UI;

public class PostEnergyCardDraw : MonoBehaviour {

    public Image Back;

    public Sprite Bronze_Back;
    public Sprite Silver_Back;
    public Sprite Gold_Back;
    public Sprite Elite_Back;

    public Text X;

    private bool AddClick;
    private int  Xcount;


    /// <summary>
    /// x is the amount that Click passes on, and C decides whether Click does anything; a type
    /// other than the four listed keeps the current background.
    /// </summary>
    public void Show(CardType Post,int x,bool C)
    {
        Xcount      = x;
        AddClick    = C;

        if (Post==CardType.Bronze)
        {
            Back.sprite = Bronze_Back;
        }

        if (Post == CardType.Silver)
        {
            Back.sprite = Silver_Back;
        }

        if (Post == CardType.Gold)
        {
            Back.sprite = Gold_Back;
        }
        if (Post == CardType.Elite)
        {
            Back.sprite = Elite_Back;
        }
    }

    public void Click()
    {
        if(AddClick)
        {
            WindowsCtrl.Ins.subMenuplayerLevelUp.post_energy_to_player(Xcount);
        }
    }

     

    void Start () {
		
	}
	
	void Update () {
		
	}
}
