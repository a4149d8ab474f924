/*
 * Prepares the transfer submenu: Show initializes the young-player finder, hides the player search
 * panel and selects the first tab.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;

public class SubMenuTransfer : MonoBehaviour
{
    public MeldarioTAB Mytab;

    public WinFindYoungPlayer  Young;
    public FindPlayer findplayer;
    public void Show()
    {
        Young.Init();
        findplayer.gameObject.SetActive(false);
        
        Mytab.Btn1Sel();
    }
    void Start()
    {

       
    }

    // Update is called once per frame
    void Update()
    {

    }
}
