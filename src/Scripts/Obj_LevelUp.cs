/*
 * Draws one level tile of a level-up track in one of three states: completed, not yet reached or
 * current. Each state picks a background from BakSp and, if asked, an arrow from ArrowSp. It also
 * sets the LVL label and the XP bonus text and toggles the lock, tick and txt1 objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class Obj_LevelUp : MonoBehaviour {

	public Image Back;
    public Image Arrow;
    public Text  LevName;
    public Image Lock;
	public Sprite[] BakSp;
    public Sprite[] ArrowSp;

    public Text txt1;
    public Image tick;

    public Text  xp;
    

	public void CompleteShow(int Lev ,bool SHowArrow ,int addxp)
    {
        xp.text = "+" + addxp.ToString();
        Lock.gameObject.SetActive(false);
		// Completed tiles use BakSp[0] and ArrowSp[0]; for all three states to work, BakSp needs
		// three sprites and ArrowSp needs two.
		Back.sprite = BakSp[0];
        if(SHowArrow)
        {
            Arrow.sprite = ArrowSp[0];
            Arrow.gameObject.SetActive(true);
        }
        else
        {
            Arrow.gameObject.SetActive(false);
        }
        LevName.text = "LVL" + Lev.ToString();

        tick.gameObject.SetActive(true);
        txt1.gameObject.SetActive(false);

    }

	public void NoCompleteShow(int Lev ,bool SHowArrow, int addxp)
	{
        // Tiles not yet reached show the lock and txt1 instead of the tick.
        Lock.gameObject.SetActive(true);

        xp.text = "+" + addxp.ToString();
        Back.sprite = BakSp[1];
        if (SHowArrow)
        {
            Arrow.sprite = ArrowSp[1];
            Arrow.gameObject.SetActive(true);
        }
        else
        {
            Arrow.gameObject.SetActive(false);
        }
        LevName.text = "LVL" + Lev.ToString();

        tick.gameObject.SetActive(false);
        txt1.gameObject.SetActive(true);

    }

    /// <summary>
    /// The current level shares the not-reached arrow and text but has its own background and no
    /// lock.
    /// </summary>
    public void CurLevel(int Lev, bool SHowArrow, int addxp)
    {
        xp.text = "+" + addxp.ToString();
        Lock.gameObject.SetActive(false);
        Back.sprite = BakSp[2];
        if (SHowArrow)
        {
            Arrow.sprite = ArrowSp[1];
            Arrow.gameObject.SetActive(true);
        }
        else
        {
            Arrow.gameObject.SetActive(false);
        }
        LevName.text = "LVL" + Lev.ToString();

        tick.gameObject.SetActive(false);
        txt1.gameObject.SetActive(true);

    }

    void Start () {
		
	}
	
	void Update () {
		
	}
}
