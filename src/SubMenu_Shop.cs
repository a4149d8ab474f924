/*
 * Fills each shop item with the server's data for its SKU and draws it, then selects the first
 * tab; ReCheckLook asks every item to refresh its look again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class SubMenu_Shop : MonoBehaviour
{

    public List<ShopItem> AllItem = new List<ShopItem>();
    public MeldarioTAB MyTab;
    public void draw()
    {
        for (int a = 0; a != AllItem.Count; a++)
        {
            AllItem[a].Shopdata = MainMenuCtrl.Ins.server.GetShopItemWithSKU(AllItem[a].SKU);
            AllItem[a].Draw();
        }
        MyTab.Btn1Sel();
    }

    public void ReCheckLook()
    {
        for (int a = 0; a != AllItem.Count; a++)
        {
            AllItem[a].CheckLook();
        }
    }

    void Update()
    {

    }
}
