using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoathHelp : MonoBehaviour
{
    public enum CoathHelpType { firstname, addplayer, getlike, info, winattribute, winlevelup }

    public Text Desc;
    public WinAddPlayer Win_AddPlayer;
    public int Var1;
    List<string> Pages = new List<string>();
    int page;
    CoathHelpType type;

    public void Show(List<string> pages, CoathHelpType t)
    {
        Pages = pages;
        type = t;
        page = 0;
        Desc.text = Pages[0];
        gameObject.SetActive(true);
    }

    public void Next()
    {
        page++;
        if (page < Pages.Count)
        {
            Desc.text = Pages[page];
            return;
        }
        gameObject.SetActive(false);
        if (type == CoathHelpType.firstname)
        {
            MainMenuCtrl.Ins.MyClub.Show(1);
        }
        else if (type == CoathHelpType.addplayer)
        {
            Win_AddPlayer.Show(Var1);
        }
    }
}
