/*
 * Builds and shows a tournament standings table. Draw stores the tournament and the team list,
 * CalculateTabe turns finished matches into one Rank per joined user, Sort orders them, and one
 * row object is instantiated per Rank and matched to its team data by id. CalculateTabe reads
 * MyTor and AllTeamData as fields, so callers that skip Draw must set them first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class SubMenu_Table : MonoBehaviour
{ 

    public Transform root;
    public GameObject objdraw;

    public tornoment MyTor = new tornoment();
    public List<TornomentTeamData> AllTeamData = new List<TornomentTeamData>();

    /// <summary>
    /// Rebuilt from scratch on every CalculateTabe call; other menus read it after calling
    /// CalculateTabe.
    /// </summary>
    public List<Rank> Table = new List<Rank>();
  

    public void Draw(tornoment T,List<TornomentTeamData> TeamData,bool full)
    {
        AllTeamData = TeamData;
        MyTor = T;
        CalculateTabe(full);
        // Destroy runs at the end of the frame, so childCount does not shrink during this loop,
        // and the old rows vanish while the new ones stay.
        for (int a = 0; a < root.childCount; a++)
        {
            Destroy(root.GetChild(a).gameObject);
        }
        for (int a = 0; a < Table.Count; a++)
        {
            GameObject C = Instantiate(objdraw, root.position, root.rotation);
            // SetParent keeps the world transform, so the local scale is reset to 1 afterwards.
            C.transform.SetParent(root);
            C.transform.localScale = new Vector3(1, 1, 1);
            // Links each row to its team by the Rank's Team id.
            int index = GetIndex(Table[a].Team);
            C.GetComponent<Tournament_Table>().Draw(a, Table[a], AllTeamData[index]);
        }
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Linear search for the team with this id; it returns -1 when none matches, and the last match
    /// when ids repeat.
    /// </summary>
    public int GetIndex(string id)
    {
        int re = -1;
        for (int a = 0; a < AllTeamData.Count; a++)
        {
            if (AllTeamData[a].id == id)
            {
                re = a;
            }
        }
        return re;
    }

    /// <summary>
    /// With Full false, only each team's home matches count; with true, its away matches are added
    /// too.
    /// </summary>
    public void CalculateTabe(bool Full)
    {
        Table.Clear();
        for (int a = 0; a < MyTor.joineduserid.Count; a++)
        {
            Rank R = new Rank();
            string OwnerID = MyTor.joineduserid[a];
            R.Team = MyTor.joineduserid[a];
            for (int b = 0; b < MyTor.matchs.Count; b++)
            {
                MatchResult M = MyTor.matchs[b].MatchResultState();
                // Only finished matches count, meaning one side has taken three sets; matches
                // still in progress add nothing.
                if ((M.HomeSetWins > 2 || M.AwaySetWins > 2))
                {
                    if (MyTor.matchs[b].home == OwnerID)
                    {
                        if (M.HomeSetWins > M.AwaySetWins)
                        {
                            R.mathW++;
                        }
                        else
                        {
                            R.matchL++;
                        }
                        R.Math++;
                        R.SetWon += M.HomeSetWins;
                        R.SetLost += M.AwaySetWins;
                        R.PointWon += M.HomePointWins;
                        R.PointLost += M.AwayPointWins;

                        // Points for the home side: 3-0 or 3-1 gives 3, 3-2 gives 2, and a 2-3
                        // loss gives 1 through the AwaySetWins == 3 branch; 0-3 and 1-3 give
                        // nothing, since HomeSetWins is below 2.
                        if (M.HomeSetWins >= 2)
                        {
                            if(M.AwaySetWins == 2)
                            {
                                R.Point += 2;
                            }
                            if(M.AwaySetWins == 3)
                            {
                                R.Point += 1;
                            }
                            else if(M.AwaySetWins == 1 ||M.AwaySetWins == 0)
                            {
                                R.Point += 3;
                            }
                        }
                    }
                    if(Full == true &&  MyTor.matchs[b].away == OwnerID)
                    {
                        if (M.AwaySetWins > M.HomeSetWins)
                        {
                            R.mathW++;
                        }
                        else
                        {
                            R.matchL++;
                        }
                        R.Math++;
                        R.SetWon += M.AwaySetWins;
                        R.SetLost += M.HomeSetWins;
                        R.PointLost += M.HomePointWins;
                        R.PointWon += M.AwayPointWins;
                        // Same scoring from the away side, e.g. a 3-2 away win adds 2 and a 2-3
                        // away loss adds 1.
                        if (M.AwaySetWins >= 2)
                        {
                            if (M.HomeSetWins == 2)
                            {
                                R.Point += 2;
                            }
                            if (M.HomeSetWins == 3)
                            {
                                R.Point += 1;
                            }
                            else if (M.HomeSetWins == 1 || M.HomeSetWins == 0)
                            {
                                R.Point += 3;
                            }
                        }
                    }
                }
            }
            // With SetLost zero the division gives infinity or NaN, so the ratio is replaced by
            // the raw count: 6 sets won and 0 lost gives 6.
            R.SetRatio = (float)R.SetWon / (float)R.SetLost;
            R.PointRatio = (float)R.PointWon / (float)R.PointLost;

            if(R.SetLost == 0)
            {
                R.SetRatio = R.SetWon;
            } 

            if(R.PointLost == 0)
            {
                R.PointRatio = R.PointWon;
            }

            Table.Add(R);
            R = new Rank();
        }
        Sort();

    }
    /// <summary>
    /// Exchange sort into descending order: points first, then set ratio, then point ratio; rows
    /// equal on all three are not swapped.
    /// </summary>
    public void Sort()
    {
        for (int a = 0; a < Table.Count - 1; a++)
        {
            for (int b = a + 1; b < Table.Count; b++)
            {
                if (Table[a].Point != Table[b].Point)
                {
                    if (Table[a].Point < Table[b].Point)
                    {
                        Rank r = new Rank();
                        r = Table[a];
                        Table[a] = Table[b];
                        Table[b] = r;
                    }
                }
                else if (Table[a].SetRatio != Table[b].SetRatio)
                {
                    if (Table[a].SetRatio < Table[b].SetRatio)
                    {
                        Rank r = new Rank();
                        r = Table[a];
                        Table[a] = Table[b];
                        Table[b] = r;
                    }
                }
                else if (Table[a].PointRatio != Table[b].PointRatio)
                {
                    if (Table[a].PointRatio < Table[b].PointRatio)
                    {
                        Rank r = new Rank();
                        r = Table[a];
                        Table[a] = Table[b];
                        Table[b] = r;
                    }
                }

            }
        }

    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
