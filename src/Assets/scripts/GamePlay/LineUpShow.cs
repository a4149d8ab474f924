/*
 * Fills a panel that has two modes: a row of player cards, or a home-versus-away match card. Each
 * draw call first sets which of PlayRoot and MatchRoot is active, then fills that mode's fields,
 * and any exception is swallowed.
 */
using System.Collections.Generic;
using MeldarioMultiLanguage;
using UnityEngine;
using UnityEngine.UI;

public class LineUpShow : MonoBehaviour
{
    public PlayerCardDraw[] Players;
    public GameObject PlayRoot;
    public GameObject MatchRoot;

    public Text HomeName;
    public Text AwayName;
    public Text HomeFan;
    public Text AwayFan;
    public Image HomeLogo;
    public Image AwayLogo;

    public GameObject HomeFanRoot;
    public GameObject AwayFanRoot;

	/// <summary>
	/// Cards are filled by index, so P[i] goes to Players[i]. If P has fewer entries than Players,
	/// the index error ends the loop silently, and later cards keep whatever they showed before.
	/// </summary>
	public void DrawPlayer(List<player> P)
    {
        PlayRoot.gameObject.SetActive(true);
        MatchRoot.gameObject.SetActive(false);
        try
        {
            for (int i = 0; i < Players.Length; i++)
                Players[i].draw(P[i], PlayerCardDraw.UsageType.NONE, false);
        }
        catch { }
    }

    /// <summary>
    /// Unlike DrawPlayer, this also activates the whole object first.
    /// </summary>
    public void Draw(List<player> P)
    {
        gameObject.SetActive(true);
        DrawPlayer(P);
    }


    public void DrawMatch(string hn, string an ,int hf, int af,int hl,int al)
    {
        PlayRoot.gameObject.SetActive(false);
        MatchRoot.gameObject.SetActive(true);

        try
        {

            HomeName.text = hn;
            AwayName.text = an;
            HomeFan.text = WindowsCtrl.Ins.FanConvert(hf).ToString();
            AwayFan.text = WindowsCtrl.Ins.FanConvert(af).ToString();
            HomeLogo.sprite = ResourceCtrl.Ins.GetLogo(hl.ToString());
            AwayLogo.sprite = ResourceCtrl.Ins.GetLogo(al.ToString());
            // A fan value of -1 hides that side's fan row. Its text is still set from
            // FanConvert(-1) above.
            HomeFanRoot.gameObject.SetActive(hf==-1?false:true);
            AwayFanRoot.gameObject.SetActive(af==-1?false:true);
        }
        catch { }


    }
}
