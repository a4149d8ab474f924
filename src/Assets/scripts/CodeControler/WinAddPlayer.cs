using UnityEngine;
using System.Collections.Generic;
using RestSharp;
using Backtory.Core.Public;
using SimpleJSON;

public class WinAddPlayer : MonoBehaviour
{
    public GameObject root;
    public GameObject Obj;
    bool ForFirst;
    public PlayerCircluate Player_Circulate;
    public TextAsset NationalPlayer;
    List<player> newplayer = new List<player>();
    // Use this for initialization
    void Start()
    {

    }
    public void Show(int Count)
    {
        if (Count >= 9)
        {
            ForFirst = true;
        }
        else
        {
            ForFirst = false;
        }
        newplayer = new List<player>();
        List<string> OwnID = new List<string>();
        for (int i = 0; i < root.transform.childCount; i++)
        {
            Destroy(root.transform.GetChild(i).gameObject);
        }
        if (MainMenuCtrl.Ins.Player_Circulate.BacePlayerList.Count <= 0)
        {
            MainMenuCtrl.Ins.Player_Circulate.Full_BacePlayerList(MainMenuCtrl.Ins.BacePlayer.text);
        }

        for (int i = 0; i < MainMenuCtrl.Ins.user.teamdata.players.Count; i++)
        {
            OwnID.Add(MainMenuCtrl.Ins.user.teamdata.players[i].id);
        }
        if (ForFirst == true)
        {
            if (Player_Circulate.BacePlayerList.Count <= 0)
            {
                Player_Circulate.Full_BacePlayerList(NationalPlayer.text);
            }
            player p = new player();
            p.Clone(Player_Circulate.GetOnePlayerWithtype(OwnID, CardType.Silver));
            p.status = Random.Range(2, 4);
            newplayer.Add(p);
            OwnID.Add(p.id);
            GameObject Gj = Instantiate(Obj, root.transform) as GameObject;
            Gj.transform.SetParent(root.transform);
            Gj.transform.localScale = new Vector3(1f, 1f, 1f);
            Gj.GetComponent<PlayerCardDraw>().draw(p, PlayerCardDraw.UsageType.ForCard);

            p = new player();
            p.Clone(Player_Circulate.GetOnePlayerWithtype(OwnID, CardType.Gold));
            p.status = Random.Range(2, 4);
            newplayer.Add(p);
            OwnID.Add(p.id);
            Gj = Instantiate(Obj, root.transform) as GameObject;
            Gj.transform.SetParent(root.transform);
            Gj.transform.localScale = new Vector3(1f, 1f, 1f);
            Gj.GetComponent<PlayerCardDraw>().draw(p, PlayerCardDraw.UsageType.ForCard);
            Count = Count - 2;
        }
        for (int i = 0; i < Count; i++)
        {
            player p = new player();
            p.Clone(MainMenuCtrl.Ins.Player_Circulate.GetOnePlayer(OwnID, PlayerPost.None));
            p.status = Random.Range(2, 4);
            newplayer.Add(p);
            OwnID.Add(p.id);
            GameObject Gj = Instantiate(Obj, root.transform) as GameObject;
            Gj.transform.SetParent(root.transform);
            Gj.transform.localScale = new Vector3(1f, 1f, 1f);
            Gj.GetComponent<PlayerCardDraw>().draw(p, PlayerCardDraw.UsageType.ForCard);
        }

        this.gameObject.SetActive(true);
    }

    public void ShowPlayer(List<player> newp)
    {
        newplayer = newp;
        for (int i = 0; i < root.transform.childCount; i++)
        {
            Destroy(root.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < newplayer.Count; i++)
        {
            GameObject Gj = Instantiate(Obj, root.transform) as GameObject;
            Gj.transform.SetParent(root.transform);
            Gj.transform.localScale = new Vector3(1f, 1f, 1f);
            Gj.GetComponent<PlayerCardDraw>().draw(newplayer[i], PlayerCardDraw.UsageType.ForCard);
        }

        this.gameObject.SetActive(true);
    }

    public void UpdateTeam()
    {
        RestSharp.JsonArray arr = new RestSharp.JsonArray();
        for (int i = 0; i < newplayer.Count; i++)
        {
            arr.Add(newplayer[i].ToJson());
            MainMenuCtrl.Ins.user.teamdata.players.Add(newplayer[i]);
        }
        arange OldArange = MainMenuCtrl.Ins.user.arange;
        MainMenuCtrl.Ins.user.arange = MainMenuCtrl.Ins.user.BestArange();
        RestSharp.JsonObject param2 = new RestSharp.JsonObject();
        param2.Add("s", MainMenuCtrl.Ins.user.arange.s);
        param2.Add("lh", MainMenuCtrl.Ins.user.arange.lh);
        param2.Add("ch", MainMenuCtrl.Ins.user.arange.ch);
        param2.Add("rh", MainMenuCtrl.Ins.user.arange.rh);
        param2.Add("oh", MainMenuCtrl.Ins.user.arange.oh);
        param2.Add("l", MainMenuCtrl.Ins.user.arange.l);
        param2.Add("auotl", MainMenuCtrl.Ins.user.arange.auotl);

        RestSharp.JsonObject param = new RestSharp.JsonObject();
        param.Add("id", MainMenuCtrl.Ins.user.id);
        param.Add("players", arr);
        param.Add("arange", param2);
        WindowsCtrl.Ins.loading.StartLoading();
        BacktoryCloudcode.RunInBackground<string>("AddPlayer", param, (backtoryResponse) =>
        {
            WindowsCtrl.Ins.loading.End();
            if (backtoryResponse.Successful)
            {
                BackGroundActivityCtrl.INS.reset();
                MainMenuCtrl.Ins.user.teamdata.players.Clear();
                JSONNode output = JSON.Parse(backtoryResponse.Body);
                for (int i = 0; i < output.Count; i++)
                {
                    player p = new player();
                    p.init_with_json(output[i]);
                    MainMenuCtrl.Ins.user.teamdata.players.Add(p);
                }
                this.gameObject.SetActive(false);
                if (ForFirst == true)
                {
                    List<string>sss = new List<string>();
                    sss.Add("خوبه, تیمت آمادست");
                    sss.Add("حالا باید تمرین کنی چندتا تمرین برات آماده کردم ");
                    WindowsCtrl.Ins.Coath_help.Show(sss, CoathHelp.CoathHelpType.info);
                }
            }
            else
            {
                for (int i = 0; i < newplayer.Count; i++)
                {
                    MainMenuCtrl.Ins.user.teamdata.players.Remove(newplayer[i]);
                }
                MainMenuCtrl.Ins.user.arange = OldArange;
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, this.gameObject);
            }
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
