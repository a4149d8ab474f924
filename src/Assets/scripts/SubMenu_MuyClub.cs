/*
 * Fills the club menu: initializes the rep and node widgets, shows home and away shirt sprites
 * found by kit name, and sets a localized kit-name label.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubMenu_MuyClub : MonoBehaviour
{

    public MyClubeRep Rep;
    public MyClube_Sel_node SelNode;
    public Win_FcKit Kit;
    public MeldarioMultiLanguageClient  KitName;
    public MyClubeNode Ball,Logo,BallEffect,Arena;

    public void ShowKit()
    {
        // Goes through WindowsCtrl's submenu_myclub rather than this instance's SelNode.
        WindowsCtrl.Ins.submenu_myclub.SelNode.Init(myclubenode_type.kit);

    }

    public void SetImages()
    {
        Rep.Init();
        Ball.Init(myclubenode_type.ball);
        Logo.Init(myclubenode_type.logo);
        BallEffect.Init(myclubenode_type.balleffect);
        Arena.Init(myclubenode_type.stadiom);
        Kit.MainLogoH.sprite = ResourceCtrl.Ins.GetFromAllKit("" + MainMenuCtrl.Ins.user.teamdata.homeshirt);
        Kit.MainLogoA.sprite = ResourceCtrl.Ins.GetFromAllKit("" + MainMenuCtrl.Ins.user.teamdata.awayshirt);
        KitName.Key = "KitNation" + Kit.MainLogoH.sprite.name;
        KitName.StartSync();
        
        // If the KitNation key gives empty text after syncing, the label falls back to the KitClub
        // key and syncs again.
        if (KitName.GetComponent<Text>().text == string.Empty)
        {
            KitName.Key = "KitClub" + Kit.MainLogoH.sprite.name;
        }
        
        KitName.StartSync();
    }
}
