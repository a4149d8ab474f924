/*
 * Shows a reward popup with a coin amount and a gem amount and plays a sound. Each particle effect
 * starts only for an amount above zero. On close, a reward shown with the tutorial flag opens one
 * coach help page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Win_Prize : MonoBehaviour
{
    public Text Unit1;
    public Text Unit2;
    public SoundCtrl MySound;
    public ParticleSystem Coin_Partical;
    public ParticleSystem Gem_Partical;

    /// <summary>
    /// Set by show. Close opens the coach help only when it is true.
    /// </summary>
    bool fortr;

	public void show(int un1,int un2,bool ForTr)
	{
        fortr = ForTr;
        Unit1.text = un1.ToString();
        Unit2.text = un2.ToString();
        this.gameObject.SetActive(true);
        MySound.Start();
        MySound.PlaySound1();
        if (un1 > 0)
        {
            Coin_Partical.Play();
        }
        if (un2 > 0)
        {
            Gem_Partical.Play();
        }
	}

    public void Close()
    {
        if (fortr)
        {
            List<string> pages = new List<string>();
            pages.Add("عالیه حالا مسابقات و شروع کن و پیروز شو");
            WindowsCtrl.Ins.Coath_help.Show(pages, CoathHelp.CoathHelpType.getlike);
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
