/*
 * Shows the user's tournament list, with one row per tournament plus a persistent new-tournament
 * entry kept last, and fills the fan reward range texts from server values. Refresh asks each
 * drawn row to refresh itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class SubMenu_Tournament : MonoBehaviour
{
    public GameObject List;
    public GameObject ObjDraw;
    public Transform Root;
    public GameObject NewObj;
    public GameObject MaxTorPanel;

    public Text win_fanmin;
    public Text win_fanmax;

    public Text loss_fanmin;
    public Text loss_fanmax;

    public List<MyTournamentObj> AllObj = new List<MyTournamentObj>();

    public void show(bool fromGetData)
    {
        // When not called from a data fetch and no tournaments are held, a fetch is requested; the
        // list below is still drawn from the current contents.
        if (!fromGetData && Tournament_Ctrl.Ins.tornoment_center.All_Tornoment.Count <= 0)
        {

            Tournament_Ctrl.Ins.GetData();
        }

        List.SetActive(true);
        AllObj.Clear();
        for (int a = 0; a < Root.childCount; a++)
        {
            // NewObj is also a child of Root, so it is kept while the other rows are destroyed.
            if (Root.GetChild(a).gameObject != NewObj)
            {
                Destroy(Root.GetChild(a).gameObject);
            }
        }
        for (int a = 0; a < Tournament_Ctrl.Ins.tornoment_center.All_Tornoment.Count; a++)
        {
            GameObject Tem = Instantiate(ObjDraw, Root.position, Root.rotation);
            Tem.transform.SetParent(Root);
            Tem.transform.localScale = new Vector3(1, 1, 1);

            Tem.GetComponent<MyTournamentObj>().Draw(Tournament_Ctrl.Ins.tornoment_center.All_Tornoment[a]);
            AllObj.Add(Tem.GetComponent<MyTournamentObj>());
        }
        // The max panel appears at three or more tournaments.
        if (Tournament_Ctrl.Ins.tornoment_center.All_Tornoment.Count >= 3)
        {
            MaxTorPanel.gameObject.SetActive(true);
        }
        else
        {
            MaxTorPanel.gameObject.SetActive(false);
        }

        NewObj.transform.SetAsLastSibling();

        // The win texts use a 3-2 win (3 set wins, 2 set losses) and a 3-0 win; the loss texts use
        // a 0-3 and a 2-3 loss, with each set priced by setwin or setloss.
        win_fanmin.text = ((MainMenuCtrl.Ins.server.rewardvalue_tournament.fan.setwin * 3) + (MainMenuCtrl.Ins.server.rewardvalue_tournament.fan.setloss * 2)).ToString();
        win_fanmax.text = ((MainMenuCtrl.Ins.server.rewardvalue_tournament.fan.setwin * 3) + (MainMenuCtrl.Ins.server.rewardvalue_tournament.fan.setloss * 0)).ToString();

        loss_fanmax.text = ((MainMenuCtrl.Ins.server.rewardvalue_tournament.fan.setwin * 0) + (MainMenuCtrl.Ins.server.rewardvalue_tournament.fan.setloss * 3)).ToString();
        loss_fanmin.text = ((MainMenuCtrl.Ins.server.rewardvalue_tournament.fan.setwin * 2) + (MainMenuCtrl.Ins.server.rewardvalue_tournament.fan.setloss * 3)).ToString();

    }

    public void Refresh()
    {
        for(int a =0; a < AllObj.Count;a++)
        {
            AllObj[a].refresh();
        }
    }

    void Update()
    {

    }
}
