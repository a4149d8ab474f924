/*
 * Lists tournaments fetched from the "tornoment_list" cloud code, optionally filtered by name, and
 * rebuilds one TournamentListObj row per result. SHOW opens the window, loads the unfiltered list,
 * and allows creating a tournament only from user level 4. Closing any message box also reloads
 * the list.
 */
using UnityEngine;
using System.Collections.Generic;
using Backtory.Core;
using RestSharp;
using Backtory.Core.Public;
using SimpleJSON;
using UnityEngine.UI;


public class Win_ListTournament : MonoBehaviour {

    public GameObject root;
    public GameObject Obj;
    public GameObject Loding;
    public InputField searchbox;
    public Button CreateBtn;

    /// <summary>
    /// Replaced as a whole on every successful fetch and read by draw.
    /// </summary>
    public List<tornoment> tornomentList = new List<tornoment>();

    public void SHOW() 
    {
        WindowsCtrl.Ins.ButtonSound.PlaySound1();
        gameObject.SetActive(true);
        GetListOfTournament(string.Empty);
        // Below level 4 the create button is disabled and its "inf" child is shown instead.
        if (MainMenuCtrl.Ins.user.level >= 4)
        {
            CreateBtn.interactable = true;
            CreateBtn.transform.FindChild("inf").gameObject.SetActive(false);
        }
        else
        {
            CreateBtn.interactable = false;
            CreateBtn.transform.FindChild("inf").gameObject.SetActive(true);
        }

    }
    public void MsgCallback(MsgResult res) {
        GetListOfTournament(string.Empty);    
    }

    public void search_with_name() 
    {
        GetListOfTournament(searchbox.text);
    }

    public void GetListOfTournament(string seachname) 
    {
        Loding.gameObject.SetActive(true);
        JsonObject pram = new JsonObject();
        pram.Add("id", MainMenuCtrl.Ins.user.id);
        // An empty search leaves out the "name" field, which makes the request the same as the
        // unfiltered load.
        if (seachname != string.Empty)
        {
            pram.Add("name", seachname);
        }
        
        BacktoryCloudcode.RunInBackground<string>("tornoment_list", pram, backtoryResponse =>
        {
            Loding.gameObject.SetActive(false);
            if (backtoryResponse.Successful)
            {
                // The old list is cleared only on success, so a failed call keeps the previous
                // rows on screen.
                tornomentList.Clear();
                JSONNode json = JSON.Parse(backtoryResponse.Body);

                // Each element of the "RES" array becomes one tornoment.
                for (int i = 0; i < json["RES"].Count; i++)
                {
                    tornoment newone = new tornoment();
                    newone.init_with_json(json["RES"][i]);
                    tornomentList.Add(newone);
                }
                draw();

            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, gameObject, true);
            }
        });
    }
    public void draw() {
        // Destroy is deferred to the end of the frame, so childCount does not change while the old
        // rows are removed.
        for (int i = 0; i < root.transform.childCount; i++)
        {
            Destroy(root.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < tornomentList.Count; i++)
        {
            GameObject entry = Instantiate(Obj, root.transform);
            entry.transform.SetParent(root.transform);

            entry.transform.localScale = new Vector3(1, 1, 1);
            entry.GetComponent<TournamentListObj>().draw(tornomentList[i]);


        }

    }
    // Update is called once per frame
    void Update () {
	
	}
}
