/*
 * Button for one training pack type. draw sets the pack sprite and shows how many packs of this
 * type the user owns, minus those used here. Each Click spends one pack to add energy to the
 * player in the attributes window.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUp_EnergyPack : MonoBehaviour
{
    public CardType Type;
    public Text count;
    public int Used;
    private int nowcount;
    public bool Clickable;

    public void Click()
    {
        // A click counts only while the button is clickable and the player's energy is below the
        // maximum needed.
        if (Clickable && WindowsCtrl.Ins.Attributes.pdata.energy < WindowsCtrl.Ins.Attributes.MaxNeedEnergy)
        {
            if (Type == WindowsCtrl.Ins.Attributes.pdata.Type)
            {
                // Example: with 3 owned packs and 1 used, 2 are left and the click is accepted;
                // with 0 left, the user is offered the shop.
                if (nowcount - Used > 0)
                {
                    // Used must also stay below MaxNeedEnergy.
                    if (WindowsCtrl.Ins.Attributes.MaxNeedEnergy > Used)
                    {
                        Used++;
                        count.text = (nowcount - Used).ToString();
                        WindowsCtrl.Ins.Attributes.AddEnergy(Type);
                    }
                }
                else
                {
                    WindowsCtrl.Ins.msgctrl.ShowMessage("back", MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_pack_select_no_energy"), MsgBoxType.warning, this.gameObject, true);
                }
            }
            else
            {
                // A pack whose type differs from the player's card type only gets a warning.
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_pack_select_defrend_type"), MsgBoxType.warning, this.gameObject, true);
            }
        }
    }
    public void MsgCallback(MsgResult R)
    {
        // Only the back key, which comes from the no-packs message, opens the pack shop and
        // returns to this player's attributes.
        if (R.Key == "back")
        {
            WindowsCtrl.Ins.GoShopPack();
            BackingCtrl.INS.ShowBack(BackingCtrl.BackPos.playerattrebute, WindowsCtrl.Ins.Attributes.pdata.id);
        }
    }
    public void draw()
    {
        if (Type == CardType.Bronze)
        {
            // Packs sprites are ordered Bronze, Silver, Gold, Elite at indices 0 to 3.
            GetComponent<Button>().image.sprite = ResourceCtrl.Ins.Packs[0];
        }
        if (Type == CardType.Silver)
        {
            GetComponent<Button>().image.sprite = ResourceCtrl.Ins.Packs[1];
        }
        if (Type == CardType.Gold)
        {
            GetComponent<Button>().image.sprite = ResourceCtrl.Ins.Packs[2];
        }
        if (Type == CardType.Elite)
        {
            GetComponent<Button>().image.sprite = ResourceCtrl.Ins.Packs[3];
        }
        count.text = "0";
        for (int i = 0; i < MainMenuCtrl.Ins.user.postenergy.Count; i++)
        {
            if (MainMenuCtrl.Ins.user.postenergy[i].type == Type)
            {
                nowcount = MainMenuCtrl.Ins.user.postenergy[i].energyCount;
                count.text = (nowcount - Used).ToString();
            }
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
