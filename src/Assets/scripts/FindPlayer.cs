/*
 * Player search screen. Init clears old result cards and nation highlights, then after half a
 * second makes sure the shared PlayerCircluate base list is loaded from the source text. Each
 * StartSearch overload replaces Posible with the players filtered by the typed text or by a
 * nation. It then creates one BuyPlayerObj card per player under root, priced in gems from the
 * card level table. EndBuyPlayer drops a bought player from Posible.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FindPlayer : MonoBehaviour
{
    /// <summary>
    /// Holds the latest search results. Each StartSearch replaces it, and EndBuyPlayer removes
    /// entries from it.
    /// </summary>
    private List<player> Posible = new List<player>();
    public Text Info;
    public GameObject root;
    public GameObject Obj;
    public List<NationNode> AllNationNode = new List<NationNode>();
    public InputField filter;
    public PlayerCircluate Player_Circulate;
    public TextAsset source;
    // Use this for initialization
    public void Init()
    {
        // Destroy is deferred to the end of the frame, so childCount stays stable while this loop
        // walks the children.
        for (int i = 0; i < root.transform.childCount; i++)
        {
            Destroy(root.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < AllNationNode.Count; i++)
        {
            AllNationNode[i].Deselct();
        }
        Info.gameObject.SetActive(true);
        // Invoke calls ListPlayer by its name 0.5 seconds later, so renaming that method breaks
        // this call.
        Invoke("ListPlayer", 0.5f);
    }
    public void ListPlayer()
    {
        // Fills the base list only when it is empty, so repeated Init calls parse the source text
        // once.
        if(Player_Circulate.BacePlayerList.Count<=0)
        Player_Circulate.Full_BacePlayerList(source.text);
    }
    public void StartSearch()
    {
        Info.gameObject.SetActive(false);
        Posible.Clear();
        for (int i = 0; i < root.transform.childCount; i++)
        {
            Destroy(root.transform.GetChild(i).gameObject);
        }
        Posible = Player_Circulate.Filter(filter.text);

        for (int i = 0; i < Posible.Count; i++)
        {
            GameObject card = Instantiate(Obj, root.transform);
            card.transform.SetParent(root.transform);
            card.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // The gem price comes from the card level entry for the player's Rate, and the nation
            // search uses the same lookup.
            int gemprice = MainMenuCtrl.Ins.CardUpCtrl.GetLevel(Posible[i].Rate).DirectByGem;
            card.GetComponent<BuyPlayerObj>().Draw(Posible[i],gemprice, BuyPlayerObj.EndBuyEffect.findplayer);
        }
    }
    public void StartSearch(string natinal)
    {
        string name = "SearchNation";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("national", natinal);
        UnityEngine.Analytics.Analytics.CustomEvent(name, parameters);

        Info.gameObject.SetActive(false);
        for (int i = 0; i < AllNationNode.Count; i++)
        {
            // Nodes are matched by their GameObject name: those named like the argument are
            // highlighted and every other node is cleared.
            if (AllNationNode[i].name == natinal)
            {
                AllNationNode[i].Select();
            }
            else
            {
                AllNationNode[i].Deselct();
            }
        }

        Posible.Clear();
        for (int i = 0; i < root.transform.childCount; i++)
        {
            Destroy(root.transform.GetChild(i).gameObject);
        }
        Posible = Player_Circulate.FilterByNation(natinal);

        for (int i = 0; i < Posible.Count; i++)
        {
            GameObject card = Instantiate(Obj, root.transform);
            card.transform.SetParent(root.transform);
            card.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            int gemprice = MainMenuCtrl.Ins.CardUpCtrl.GetLevel(Posible[i].Rate).DirectByGem;
            card.GetComponent<BuyPlayerObj>().Draw(Posible[i], gemprice, BuyPlayerObj.EndBuyEffect.findplayer);
        }
    }

    public void EndBuyPlayer(string ID)
    {
        // Removes only the first player with this id from Posible; the cards under root stay as
        // they are.
        for (int i = 0; i < Posible.Count; i++)
        {
            if (Posible[i].id==ID)
            {
                Posible.RemoveAt(i);
                break;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
