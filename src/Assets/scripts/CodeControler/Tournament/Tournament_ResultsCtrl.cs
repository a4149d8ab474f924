/*
 * Shows a tournament's match results. Draw stores the given team data and clears the old rows. It
 * then creates one ResultsObj row per match, finding the home and away team data by id through
 * GetIndex, and activates the window.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using RestSharp;
using Backtory.Core.Public;

public class Tournament_ResultsCtrl : MonoBehaviour
{

    public Transform root;
    public GameObject objDraw;
    public List<TornomentTeamData> AllTeamData = new List<TornomentTeamData>();

    public void Draw(tornoment T, List<TornomentTeamData> TeamData)
    {
        AllTeamData = TeamData;
        for (int i = 0; i < root.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays the same while
            // this loop runs.
            Destroy(root.GetChild(i).gameObject);
        }
        for (int i = 0; i < T.matchs.Count; i++)
        {
            // GetIndex returns -1 for an unknown id. Every home and away id must therefore be
            // present in TeamData, or the indexing below throws.
            int Hindex = GetIndex(T.matchs[i].home);
            int Aindex = GetIndex(T.matchs[i].away);
            GameObject row = Instantiate(objDraw, root.position, root.rotation);
            row.transform.SetParent(root);
            row.transform.localScale = new Vector3(1f, 1f, 1f);
            row.GetComponent<ResultsObj>().Draw(T.matchs[i], AllTeamData[Hindex], AllTeamData[Aindex]);

        }
        this.gameObject.SetActive(true);

    }

    public int GetIndex(string id)
    {
        int index = -1;
        // The loop never breaks, so with duplicate ids the last match wins.
        for (int i = 0; i < AllTeamData.Count; i++)
        {
            if (AllTeamData[i].id == id)
            {
                index = i;
            }
        }
        return index;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
