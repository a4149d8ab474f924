using UnityEngine;
using UnityEngine.UI;

public class BackingCtrl : MonoBehaviour {
    /// <summary>
    /// هنگامی که کاربر به عقب بر می گردد او به صفحه ای که  از آن آمده است بر می گردد
    /// این همان قسمت های عقب زدن می باشد
    /// </summary>
    /// 
    Button Back;
    Text txt;
    /// <summary>
    /// Set in Start, so calls made before this object has started find it null.
    /// </summary>
    public static BackingCtrl INS;
    public BackPos LastPos=BackPos.Home;
    object metadata;
    public enum BackPos {Home,frendly, myclube,player,playerattrebute }
    public Image home_img;
    public Image back_img;
	// Use this for initialization
	void Start () {
        INS = this;
        Back = GetComponent<Button>();
        txt = GetComponentInChildren<Text>();
        Hide();
        
    }
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// LastPos is where the next press of Baking goes: Home shows the home icon, any other value
    /// the back icon.
    /// </summary>
    public void ShowBack(BackPos B, object m)
    {
        metadata = m;
        LastPos = B;
        if (LastPos == BackPos.Home)
        {
            home_img.gameObject.SetActive(true);
            back_img.gameObject.SetActive(false);

        }
        else
        {
            back_img.gameObject.SetActive(true);
            home_img.gameObject.SetActive(false);
        }
        Back.gameObject.SetActive(true);
    }

    public  void Hide() {
        Back.gameObject.SetActive(false);

    }
    /// <summary>
    /// Each press re-arms the button one level up: playerattrebute, then player, then Home, then
    /// hidden.
    /// </summary>
    public void Baking() {
        if (LastPos == BackPos.frendly)
        {
            WindowsCtrl.Ins.Go_FrendlyWin();
            ShowBack(BackPos.Home, null);
        }
        else if(LastPos == BackPos.player)
        {
            WindowsCtrl.Ins.subplayer.show();
            ShowBack(BackPos.Home, null);
        }
        else if(LastPos == BackPos.myclube)
        {
            WindowsCtrl.Ins.Go_MyClubWine();
            ShowBack(BackPos.Home, null);
        }
        else if (LastPos == BackPos.playerattrebute)
        {
            WindowsCtrl.Ins.Go_PlayerWin();
            // metadata must be the player id string given to ShowBack; List.Find returns null when
            // no player matches.
            WindowsCtrl.Ins.Attributes.Draw(MainMenuCtrl.Ins.user.teamdata.players.Find(p => p.id == (string)metadata), 1);
            ShowBack(BackPos.player, null);
        }
        else if (LastPos == BackPos.Home)
        {
            WindowsCtrl.Ins.GoHome();
            Hide();

        }
    }
}
