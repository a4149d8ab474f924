/*
 * Runs a three-stage national league tournament and keeps each stage as JSON in PlayerPrefs so it
 * can be reloaded later. Create builds a 120-match first stage for sixteen fixed teams. Init
 * reloads the saved stages and, when a stage's matches are all ended, calls GoLevel2 or GoZarbdari
 * to advance. Each advance simulates any unplayed matches, ranks the teams through the shared
 * table controller, and continues only if Level1's creator team qualifies; otherwise TorReset
 * deletes every saved stage. TorLevel picks the stage that Draw shows and that SetResult updates,
 * and results and stage changes are written back through the save methods.
 */
using SimpleJSON;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Init fills Tornoment_TeamData, which Draw and the ranking steps in GoLevel2 and GoZarbdari pass
/// on, so Init should run before Create or any advance.
/// </summary>
public class NationalLegue_Tor : MonoBehaviour
{
    public SubMenu_Table TableCtrl;
    /// <summary>
    /// Screen that renders whichever stage Draw picks; SetResult makes it visible again after
    /// storing a result.
    /// </summary>
    public SubMenu_TornumnetMatch main;
    bool InTor;
    /// <summary>
    /// Shown when no first stage is saved or after TorReset, and hidden once Init loads a saved
    /// first stage.
    /// </summary>
    public GameObject CreateRoot;
    /// <summary>
    /// Current stage: 0 is the sixteen-team first stage, 1 the two three-team groups, and 2 the two
    /// cross-over matches. Draw and SetResult branch on it, and any other value leaves both with
    /// nothing to update.
    /// </summary>
    int TorLevel;
    /// <summary>
    /// First stage. Its creatoruserid ("IRI" after Create) is the team whose qualification decides
    /// whether GoLevel2 and GoZarbdari continue or reset.
    /// </summary>
    public tornoment Level1 = new tornoment();
    /// <summary>
    /// Second-stage groups built from table ranks 1-3 (G1) and 4-6 (G2). Whichever group holds
    /// Level1's creator receives that id as its creatoruserid, and Draw and SetResult use this to
    /// find the active group.
    /// </summary>
    public tornoment Level2_G1 = new tornoment();
    public tornoment Level2_G2 = new tornoment();
    /// <summary>
    /// Final stage holding two cross-over matches between the top two of each second-stage group.
    /// </summary>
    public zarbdari zarbdari = new zarbdari();


    //Normal Teams
    public List<string> G1 = new List<string>();
    public List<string> G2 = new List<string>();
    public List<string> G3 = new List<string>();
    public List<string> G4 = new List<string>();


    /// <summary>
    /// Rebuilt by Init from the national league team list, with one entry per team id. It is handed
    /// to the drawing screen and to the table controller when ranking.
    /// </summary>
    private List<TornomentTeamData> Tornoment_TeamData = new List<TornomentTeamData>();

    public List<string> G5 = new List<string>();

    public List<string> temp = new List<string>();


    /// <summary>
    /// Builds the first stage: sixteen teams, then five sessions of 24 matches with ids 1 to 120 in
    /// order, and the last Match argument equal to the session number. In each session the teams
    /// form four groups of four, and each group plays a full round robin of six matches. Across all
    /// five sessions every team meets each of the other fifteen exactly once, giving 16*15/2 = 120
    /// matches. Entries are appended, so Level1 must start empty, as the field initializer and
    /// TorReset leave it.
    /// </summary>
    public void Create()
    {
        // Puts the stage back to 0 so Draw shows Level1.
        TorLevel = 0;
        Debug.Log("Create");
        //Level 1
        Level1.id = "NL_Level1";
        // The creator is also joined team index 0.
        Level1.creatoruserid = "IRI";
        Level1.joineduserid.Add("IRI");
        Level1.joineduserid.Add("ARG");
        Level1.joineduserid.Add("GER");
        Level1.joineduserid.Add("USA");
        Level1.joineduserid.Add("AUS");
        Level1.joineduserid.Add("ITA");
        Level1.joineduserid.Add("BRZ");
        Level1.joineduserid.Add("BUL");

        Level1.joineduserid.Add("CHI");
        Level1.joineduserid.Add("RUS");
        Level1.joineduserid.Add("JPN");
        Level1.joineduserid.Add("SRB");
        Level1.joineduserid.Add("FRA");
        Level1.joineduserid.Add("POL");
        Level1.joineduserid.Add("CAN");
        Level1.joineduserid.Add("KOR");
        // Each block of six uses the same order: the first listed index plays the other three,
        // then the remaining three play each other. Here that gives 0v1, 0v2, 0v3, 1v2, 1v3, 2v3.
        // Session one's groups are indexes 0-3, 4-7, 8-11 and 12-15.
        Match m = new Match();
        m = new Match(Level1.joineduserid[0], Level1.joineduserid[1], 1, 1);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[0], Level1.joineduserid[2], 2, 1);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[0], Level1.joineduserid[3], 3, 1);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[1], Level1.joineduserid[2], 4, 1);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[1], Level1.joineduserid[3], 5, 1);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[2], Level1.joineduserid[3], 6, 1);
        Level1.matchs.Add(m);


        m = new Match(Level1.joineduserid[4], Level1.joineduserid[5], 7, 1);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[4], Level1.joineduserid[6], 8, 1);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[4], Level1.joineduserid[7], 9, 1);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[5], Level1.joineduserid[6], 10, 1);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[5], Level1.joineduserid[7], 11, 1);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[6], Level1.joineduserid[7], 12, 1);
        Level1.matchs.Add(m);



        m = new Match(Level1.joineduserid[8], Level1.joineduserid[9], 13, 1);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[8], Level1.joineduserid[10], 14, 1);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[8], Level1.joineduserid[11], 15, 1);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[9], Level1.joineduserid[10], 16, 1);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[9], Level1.joineduserid[11], 17, 1);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[10], Level1.joineduserid[11], 18, 1);
        Level1.matchs.Add(m);


        m = new Match(Level1.joineduserid[12], Level1.joineduserid[13], 19, 1);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[12], Level1.joineduserid[14], 20, 1);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[12], Level1.joineduserid[15], 21, 1);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[13], Level1.joineduserid[14], 22, 1);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[13], Level1.joineduserid[15], 23, 1);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[14], Level1.joineduserid[15], 24, 1);
        Level1.matchs.Add(m);



        //Session2
        m = new Match(Level1.joineduserid[0], Level1.joineduserid[5], 25, 2);
        // From session two on, each group of four takes exactly one team from each session-one
        // group. For example, {0,5,10,15} draws from 0-3, 4-7, 8-11 and 12-15, so no pair that has
        // already met meets again.
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[0], Level1.joineduserid[10], 26, 2);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[0], Level1.joineduserid[15], 27, 2);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[5], Level1.joineduserid[10], 28, 2);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[5], Level1.joineduserid[15], 29, 2);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[10], Level1.joineduserid[15], 30, 2);
        Level1.matchs.Add(m);


        // The first listed team of a group is not always the lowest index. Here 12 leads
        // {12,3,11,7}, so it is the first Match argument in its three matches.
        m = new Match(Level1.joineduserid[12], Level1.joineduserid[3], 31, 2);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[12], Level1.joineduserid[11], 32, 2);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[12], Level1.joineduserid[7], 33, 2);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[3], Level1.joineduserid[11], 34, 2);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[3], Level1.joineduserid[7], 35, 2);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[11], Level1.joineduserid[7], 36, 2);
        Level1.matchs.Add(m);

        m = new Match(Level1.joineduserid[4], Level1.joineduserid[8], 37, 2);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[4], Level1.joineduserid[2], 38, 2);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[4], Level1.joineduserid[14], 39, 2);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[8], Level1.joineduserid[2], 40, 2);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[8], Level1.joineduserid[14], 41, 2);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[2], Level1.joineduserid[14], 42, 2);
        Level1.matchs.Add(m);



        m = new Match(Level1.joineduserid[6], Level1.joineduserid[1], 43, 2);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[6], Level1.joineduserid[13], 44, 2);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[6], Level1.joineduserid[9], 45, 2);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[1], Level1.joineduserid[13], 46, 2);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[1], Level1.joineduserid[9], 47, 2);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[13], Level1.joineduserid[9], 48, 2);
        Level1.matchs.Add(m);

        //Session3
        m = new Match(Level1.joineduserid[0], Level1.joineduserid[8], 49, 3);
        // Session three groups: {0,8,13,7}, {5,14,3,9}, {12,6,2,10} and {4,1,15,11}.
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[0], Level1.joineduserid[13], 50, 3);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[0], Level1.joineduserid[7], 51, 3);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[8], Level1.joineduserid[13], 52, 3);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[8], Level1.joineduserid[7], 53, 3);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[13], Level1.joineduserid[7], 54, 3);
        Level1.matchs.Add(m);


        m = new Match(Level1.joineduserid[5], Level1.joineduserid[14], 55, 3);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[5], Level1.joineduserid[3], 56, 3);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[5], Level1.joineduserid[9], 57, 3);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[14], Level1.joineduserid[3], 58, 3);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[14], Level1.joineduserid[9], 59, 3);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[3], Level1.joineduserid[9], 60, 3);
        Level1.matchs.Add(m);

        m = new Match(Level1.joineduserid[12], Level1.joineduserid[6], 61, 3);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[12], Level1.joineduserid[2], 62, 3);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[12], Level1.joineduserid[10], 63, 3);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[6], Level1.joineduserid[2], 64, 3);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[6], Level1.joineduserid[10], 65, 3);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[2], Level1.joineduserid[10], 66, 3);
        Level1.matchs.Add(m);



        m = new Match(Level1.joineduserid[4], Level1.joineduserid[1], 67, 3);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[4], Level1.joineduserid[15], 68, 3);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[4], Level1.joineduserid[11], 69, 3);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[1], Level1.joineduserid[15], 70, 3);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[1], Level1.joineduserid[11], 71, 3);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[15], Level1.joineduserid[11], 72, 3);
        Level1.matchs.Add(m);


        //Session4
        m = new Match(Level1.joineduserid[0], Level1.joineduserid[6], 73, 4);
        // Session four groups: {0,6,14,11}, {4,13,3,10}, {2,9,15,7} and {12,5,8,1}.
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[0], Level1.joineduserid[14], 74, 4);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[0], Level1.joineduserid[11], 75, 4);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[6], Level1.joineduserid[14], 76, 4);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[6], Level1.joineduserid[11], 77, 4);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[14], Level1.joineduserid[11], 78, 4);
        Level1.matchs.Add(m);


        m = new Match(Level1.joineduserid[4], Level1.joineduserid[13], 79, 4);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[4], Level1.joineduserid[3], 80, 4);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[4], Level1.joineduserid[10], 81, 4);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[13], Level1.joineduserid[3], 82, 4);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[13], Level1.joineduserid[10], 83, 4);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[3], Level1.joineduserid[10], 84, 4);
        Level1.matchs.Add(m);



        m = new Match(Level1.joineduserid[2], Level1.joineduserid[9], 85, 4);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[2], Level1.joineduserid[15], 86, 4);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[2], Level1.joineduserid[7], 87, 4);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[9], Level1.joineduserid[15], 88, 4);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[9], Level1.joineduserid[7], 89, 4);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[15], Level1.joineduserid[7], 90, 4);
        Level1.matchs.Add(m);


        m = new Match(Level1.joineduserid[12], Level1.joineduserid[5], 91, 4);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[12], Level1.joineduserid[8], 92, 4);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[12], Level1.joineduserid[1], 93, 4);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[5], Level1.joineduserid[8], 94, 4);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[5], Level1.joineduserid[1], 95, 4);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[8], Level1.joineduserid[1], 96, 4);
        Level1.matchs.Add(m);


        //Session5
        m = new Match(Level1.joineduserid[4], Level1.joineduserid[0], 97, 5);
        // Session five pairs off each team with the last three opponents it has not yet met. For
        // index 0 these are 4, 12 and 9.
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[4], Level1.joineduserid[12], 98, 5);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[4], Level1.joineduserid[9], 99, 5);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[0], Level1.joineduserid[12], 100, 5);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[0], Level1.joineduserid[9], 101, 5);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[12], Level1.joineduserid[9], 102, 5);
        Level1.matchs.Add(m);


        m = new Match(Level1.joineduserid[8], Level1.joineduserid[6], 103, 5);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[8], Level1.joineduserid[3], 104, 5);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[8], Level1.joineduserid[15], 105, 5);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[6], Level1.joineduserid[3], 106, 5);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[6], Level1.joineduserid[15], 107, 5);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[3], Level1.joineduserid[15], 108, 5);
        Level1.matchs.Add(m);

        m = new Match(Level1.joineduserid[5], Level1.joineduserid[13], 109, 5);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[5], Level1.joineduserid[2], 110, 5);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[5], Level1.joineduserid[11], 111, 5);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[13], Level1.joineduserid[2], 112, 5);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[13], Level1.joineduserid[11], 113, 5);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[2], Level1.joineduserid[11], 114, 5);
        Level1.matchs.Add(m);

        m = new Match(Level1.joineduserid[1], Level1.joineduserid[14], 115, 5);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[1], Level1.joineduserid[10], 116, 5);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[1], Level1.joineduserid[7], 117, 5);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[14], Level1.joineduserid[10], 118, 5);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[14], Level1.joineduserid[7], 119, 5);
        Level1.matchs.Add(m);
        m = new Match(Level1.joineduserid[10], Level1.joineduserid[7], 120, 5);
        Level1.matchs.Add(m);



        // Saved before drawing, so a later Init finds the new first stage and hides the create UI.
        saveTor();
        Draw();
    }
    /// <summary>
    /// Hands the current stage to the screen. At level 1 only one of the two groups is shown: the
    /// one whose creatoruserid equals Level1's creator, as GoLevel2 assigns it.
    /// </summary>
    public void Draw()
    {
        if (TorLevel == 0)
        {
            main.draw(Level1, Tornoment_TeamData, SubMenu_TornumnetMatch.TorType.NatioalLegue);
        }
        else if (TorLevel == 1)
        {
            // When neither group holds Level1's creator, this test fails and G2 is drawn.
            if(Level2_G1.creatoruserid == Level1.creatoruserid)
            {
                main.draw(Level2_G1 , Tornoment_TeamData, SubMenu_TornumnetMatch.TorType.NatioalLegue);
            }
            else
            {
                main.draw(Level2_G2, Tornoment_TeamData, SubMenu_TornumnetMatch.TorType.NatioalLegue);
            }
        }
        else if (TorLevel == 2)
        {
            Debug.Log("Zarbdari");
            main.draw(zarbdari, Tornoment_TeamData, SubMenu_TornumnetMatch.TorType.NatioalLegue);
        }
    }

    /// <summary>
    /// Rebuilds the team data, then restores the saved stages in order and advances past any stage
    /// whose matches are all ended. With no saved first stage it only shows the create UI. Level 2
    /// is loaded only when a saved G1 exists, and the final stage only when G1 is finished and a
    /// saved final stage exists.
    /// </summary>
    public void Init()
    {
        Tornoment_TeamData.Clear();
        for (int i = 0; i < WindowsCtrl.Ins.SubMenu_NationalLeuge.AllTeam.Count; i++)
        {
            // LocalTeamToTeam maps the team id to its teamdata. That data is cloned into a new
            // TornomentTeamData keyed by the same id.
            teamdata td = WindowsCtrl.Ins.SubMenu_NationalLeuge.LocalTeamToTeam(WindowsCtrl.Ins.SubMenu_NationalLeuge.AllTeam[i].teamid);
            TornomentTeamData ltd = new TornomentTeamData();
            ltd.team.Clone(td);
            ltd.id = WindowsCtrl.Ins.SubMenu_NationalLeuge.AllTeam[i].teamid;
            Tornoment_TeamData.Add(ltd);
        }

        InTor = false;
        // "Null" is the default returned for a missing key, so it marks a stage that was never
        // saved or was deleted by TorReset.
        string json = PlayerPrefs.GetString("NationalLeague_Level1", "Null");
        string json_G1 = PlayerPrefs.GetString("NationalLeague_Level2_G1", "Null");
        string json_G2 = PlayerPrefs.GetString("NationalLeague_Level2_G2", "Null");
        string json_zarbdari = PlayerPrefs.GetString("NationalLeague_zarbdari", "Null");
        if (json == "Null")
        {
            // Returns without drawing; Create is what starts a new tournament.
            CreateRoot.gameObject.SetActive(true);
        }
        else
        {
            Debug.Log(json);
            CreateRoot.gameObject.SetActive(false);
            // Fresh objects so parsed data is not added on top of lists left from an earlier load
            // or Create.
            Level1 = new tornoment();
            Level2_G1 = new tornoment();
            Level2_G2 = new tornoment();
            this.zarbdari = new zarbdari();
            Level1.init_with_json(JSONNode.Parse(json));
            TorLevel = 0;
            // The stage stays at 0 unless every first-stage match has ended.
            if (Level1.ISAllMatchEnd())
            {
                Debug.Log("Level1End");
                if (json_G1 == "Null")
                {
                    Debug.Log("Level2Null");
                    // GoLevel2 either builds and saves the two groups or calls TorReset when the
                    // creator misses the top six.
                    GoLevel2();
                }
                else
                {
                    // G2 is parsed together with G1 because saveTorLevel2 always writes both keys
                    // together.
                    Level2_G1.init_with_json(JSONNode.Parse(json_G1));
                    Level2_G2.init_with_json(JSONNode.Parse(json_G2));
                    TorLevel = 1;
                    Debug.Log("Level2 NOT Null");
                    // Only G1's completion is tested before moving on; GoZarbdari then simulates
                    // any G2 match that has no sets.
                    if (Level2_G1.ISAllMatchEnd())
                    {
                        Debug.Log("Level2 End");
                        // GoZarbdari sets TorLevel to 2 itself, or back to 0 through TorReset.
                        if (json_zarbdari == "Null") this.GoZarbdari();
                        else { this.zarbdari.init_with_json(JSONNode.Parse(json_zarbdari)); TorLevel = 2; }
                    }      
                }
            }
            // Draws whatever the steps above left. GoLevel2 and GoZarbdari also call Draw when
            // they advance, so the screen can be drawn twice.
            Draw();
        }
    }
    /// <summary>
    /// Stores a finished match in the current stage by matching on matchid and copying m over the
    /// stored entry. It then saves that stage and refreshes the match screen. Every stored entry
    /// with the same id is overwritten, and none is added when no id matches.
    /// </summary>
    public void SetResult(string tor_id, Match m, List<string> Pname, bool ForLeave)
    {
        if (TorLevel == 0)
        {
            for (int i = 0; i < Level1.matchs.Count; i++)
            {
                if (Level1.matchs[i].matchid == m.matchid)
                {
                    // torlevel is read before Clone and written back afterwards, so the stored
                    // session number survives whatever value m carries.
                    int level = Level1.matchs[i].torlevel;
                    Level1.matchs[i].Clone(m);
                    Level1.matchs[i].torlevel = level;
                }
            }
            saveTor();
            WindowsCtrl.Ins.subMenutornumnetmatch.refresh(Level1);
        }
        // This is not an else-if, but the level-0 branch leaves TorLevel unchanged, so at most one
        // stage is updated per call.
        if (TorLevel == 1)
        {
            // Both groups number their matches 1 to 3, so the group holding Level1's creator must
            // be chosen before searching by id.
            if (Level2_G1.creatoruserid == Level1.creatoruserid)
            {
                for (int i = 0; i < Level2_G1.matchs.Count; i++)
                {
                    if (Level2_G1.matchs[i].matchid == m.matchid)
                    {
                        int level = Level2_G1.matchs[i].torlevel;
                        Level2_G1.matchs[i].Clone(m);
                        Level2_G1.matchs[i].torlevel = level;
                    }
                }
                // saveTorLevel2 writes both groups even though only one changed.
                saveTorLevel2();
                WindowsCtrl.Ins.subMenutornumnetmatch.refresh(Level2_G1);
            }
            else
            {
                for (int i = 0; i < Level2_G2.matchs.Count; i++)
                {
                    if (Level2_G2.matchs[i].matchid == m.matchid)
                    {
                        int level = Level2_G2.matchs[i].torlevel;
                        Level2_G2.matchs[i].Clone(m);
                        Level2_G2.matchs[i].torlevel = level;
                    }
                }
                saveTorLevel2();
                WindowsCtrl.Ins.subMenutornumnetmatch.refresh(Level2_G2);
            }
        }
        else if (TorLevel == 2)
        {
            // The final stage's match ids are 1 (A1 v B2) and 2 (B1 v A2), as GoZarbdari creates
            // them.
            for (int i = 0; i < zarbdari.matchs.Count; i++)
            {
                if (zarbdari.matchs[i].matchid == m.matchid)
                {
                    int level = zarbdari.matchs[i].torlevel;
                    zarbdari.matchs[i].Clone(m);
                    zarbdari.matchs[i].torlevel = level;
                }
            }
            saveZarbdari();
            WindowsCtrl.Ins.subMenutornumnetmatch.refresh(zarbdari);
        }
        // Runs for every TorLevel, including values that updated nothing.
        main.gameObject.SetActive(true);

    }

    /// <summary>
    /// Closes the first stage and builds the second. Unplayed matches are simulated, the full table
    /// is ranked, and the top six are kept. If Level1's creator is among them, ranks 1-3 form G1
    /// and ranks 4-6 form G2, each playing a three-match round robin; otherwise the tournament is
    /// reset.
    /// </summary>
    public void GoLevel2()
    {
        for (int i = 0; i < Level1.matchs.Count; i++)
        {
            // A match with no sets counts as unplayed and gets a simulated result from both teams'
            // data.
            if (Level1.matchs[i].sets.Count <= 0)
            {
                teamdata td1 = WindowsCtrl.Ins.SubMenu_NationalLeuge.LocalTeamToTeam(Level1.matchs[i].home);
                teamdata td2 = WindowsCtrl.Ins.SubMenu_NationalLeuge.LocalTeamToTeam(Level1.matchs[i].away);
                Level1.matchs[i].Similation(td1, td2);
            }

        }
        // Saved so the simulated results persist before the ranking decides the next stage.
        saveTor();

        List<string> GroupAQ = new List<string>();
        // The shared table controller is pointed at Level1 and the team data before CalculateTabe.
        // Its Table rows are then read in order as the ranking.
        WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.MyTor = Level1;
        WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.AllTeamData = Tornoment_TeamData;
        WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.CalculateTabe(true);

        for (int i = 0; i < WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.Table.Count; i++)
        {
            // Only the first six rows qualify. With fewer than six rows GroupAQ is shorter, and
            // the GroupAQ[5] lookup below would throw once the creator is found.
            if (i < 6)
            {
                GroupAQ.Add(WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.Table[i].Team);
            }
        }

        bool On = false;
        for (int i = 0; i < GroupAQ.Count; i++)
        {
            if (GroupAQ[i] == Level1.creatoruserid)
            {
                On = true;
            }
        }
        // The tournament continues only if the creator finished in the top six.
        if (On)
        {
            TorLevel = 1;
            Level2_G1.joineduserid.Clear();
            Level2_G2.joineduserid.Clear();
            Level2_G1.id = "NL_Level2";
            Level2_G2.id = "NL_Level2";
            Level2_G1.joineduserid.Add(GroupAQ[0]);
            Level2_G1.joineduserid.Add(GroupAQ[1]);
            Level2_G1.joineduserid.Add(GroupAQ[2]);
            // Each group's creator defaults to its top-ranked team, then the loops below replace
            // it with Level1's creator in the group that holds that team. For example, if "IRI"
            // finished 5th, G2's creatoruserid becomes "IRI" while G1 keeps GroupAQ[0].
            Level2_G1.creatoruserid = GroupAQ[0];

            Level2_G2.joineduserid.Add(GroupAQ[3]);
            Level2_G2.joineduserid.Add(GroupAQ[4]);
            Level2_G2.joineduserid.Add(GroupAQ[5]);
            Level2_G2.creatoruserid = GroupAQ[3];
            for (int i = 0; i < Level2_G1.joineduserid.Count; i++)
            {
                if (Level2_G1.joineduserid[i] == Level1.creatoruserid)
                {
                    Level2_G1.creatoruserid = Level1.creatoruserid;
                }
            }

            for (int i = 0; i < Level2_G2.joineduserid.Count; i++)
            {
                if (Level2_G2.joineduserid[i] == Level1.creatoruserid)
                {
                    Level2_G2.creatoruserid = Level1.creatoruserid;
                }
            }

            // Both match lists are cleared first, so rerunning this replaces the groups instead of
            // adding to them. The fourth argument is 1 for every second-stage match.
            Match m = new Match();
            Level2_G1.matchs.Clear();
            Level2_G2.matchs.Clear();
            m = new Match(Level2_G1.joineduserid[0], Level2_G1.joineduserid[1], 1, 1);
            Level2_G1.matchs.Add(m);
            m = new Match(Level2_G1.joineduserid[0], Level2_G1.joineduserid[2], 2, 1);
            Level2_G1.matchs.Add(m);
            m = new Match(Level2_G1.joineduserid[1], Level2_G1.joineduserid[2], 3, 1);
            Level2_G1.matchs.Add(m);

            m = new Match(Level2_G2.joineduserid[0], Level2_G2.joineduserid[1], 1, 1);
            Level2_G2.matchs.Add(m);
            m = new Match(Level2_G2.joineduserid[0], Level2_G2.joineduserid[2], 2, 1);
            Level2_G2.matchs.Add(m);
            m = new Match(Level2_G2.joineduserid[1], Level2_G2.joineduserid[2], 3, 1);
            Level2_G2.matchs.Add(m);

            saveTorLevel2();
            Draw();
            Debug.Log("TorCoutinui");
        }
        else
        {
            // The creator missed the top six, so every saved stage is deleted and the create UI
            // returns.
            TorReset();
        }
    }

    /// <summary>
    /// Closes the second stage and builds the final. Unplayed matches in both groups are simulated,
    /// each group is ranked in turn, and the top two of each become A1, A2, B1 and B2. If the
    /// creator is one of these four, the two cross-over matches are created and saved; otherwise
    /// the tournament is reset.
    /// </summary>
    public void GoZarbdari()
    {
        // Set before the qualification check; TorReset puts it back to 0 if the creator is out.
        TorLevel = 2;

        //CheckG1
        for (int i = 0; i < Level2_G1.matchs.Count; i++)
        {
            if (Level2_G1.matchs[i].sets.Count <= 0)
            {
                teamdata td1 = WindowsCtrl.Ins.SubMenu_NationalLeuge.LocalTeamToTeam(Level2_G1.matchs[i].home);
                teamdata td2 = WindowsCtrl.Ins.SubMenu_NationalLeuge.LocalTeamToTeam(Level2_G1.matchs[i].away);
                Level2_G1.matchs[i].Similation(td1, td2);
            }

        }
        for (int i = 0; i < Level2_G2.matchs.Count; i++)
        {
            if (Level2_G2.matchs[i].sets.Count <= 0)
            {
                teamdata td1 = WindowsCtrl.Ins.SubMenu_NationalLeuge.LocalTeamToTeam(Level2_G2.matchs[i].home);
                teamdata td2 = WindowsCtrl.Ins.SubMenu_NationalLeuge.LocalTeamToTeam(Level2_G2.matchs[i].away);
                Level2_G2.matchs[i].Similation(td1, td2);
            }

        }

        // These stay empty when a group's table has fewer than two rows.
        string GR_A_1 = string.Empty;
        string GR_A_2 = string.Empty;
        string GR_B_1 = string.Empty;
        string GR_B_2 = string.Empty;

      
        // The same table controller ranks G1 and then G2, so each group's result must be read
        // before the controller is repointed. It is left pointing at G2.
        WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.MyTor = Level2_G1;
        WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.AllTeamData = Tornoment_TeamData;
        WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.CalculateTabe(true);

        for (int i = 0; i < WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.Table.Count; i++)
        {
            if (i == 0)
            {
                GR_A_1 = WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.Table[i].Team;
            }
            else if(i == 1)
            {
                GR_A_2 = WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.Table[i].Team;
            }
            Debug.Log(i + ":" + WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.Table[i].Team);
        }
       
        Debug.Log("**************************************************************");
        WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.MyTor = Level2_G2;
        WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.AllTeamData = Tornoment_TeamData;
        WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.CalculateTabe(true);
        for (int i = 0; i < WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.Table.Count; i++)
        {
            if (i == 0)
            {
                GR_B_1 = WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.Table[i].Team;
            }
            else if (i == 1)
            {
                GR_B_2 = WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.Table[i].Team;
            }
            Debug.Log(i + ":" + WindowsCtrl.Ins.subMenutornumnetmatch.TableCtrl.Table[i].Team);
        }

        // The creator qualifies by finishing first or second in either group.
        if (GR_A_1 == Level1.creatoruserid || GR_A_2 == Level1.creatoruserid || GR_B_1 == Level1.creatoruserid || GR_B_2 == Level1.creatoruserid)
        {

            // Matches are appended without clearing, so zarbdari must be fresh, as Init and
            // TorReset leave it.
            zarbdari.Gr_A_1 = GR_A_1;
            zarbdari.Gr_A_2 = GR_A_2;
            zarbdari.Gr_B_1 = GR_B_1;
            zarbdari.Gr_B_2 = GR_B_2;
            zarbdari.id = "NL_zarbdari";
            zarbdari.creatoruserid = Level1.creatoruserid;

            // Cross-over pairing: A1 plays B2 and B1 plays A2.
            zarbdari.matchs.Add(new Match(zarbdari.Gr_A_1, zarbdari.Gr_B_2,  1 ,  1));
            zarbdari.matchs.Add(new Match(zarbdari.Gr_B_1, zarbdari.Gr_A_2,  2 , 1));

            // Level 2 is saved again so its simulated results persist along with the new final
            // stage.
            saveTorLevel2();
            saveZarbdari();
            Draw();
        }
        else
        {
            // Runs when the creator did not finish in either group's top two. Simulated group
            // results are discarded with the rest.
            TorReset();
        }
    }

    /// <summary>
    /// Deletes all four saved stages and replaces every stage object, so a later Init or Create
    /// starts from an empty tournament. Tornoment_TeamData is left as it is.
    /// </summary>
    public void TorReset()
    {
        PlayerPrefs.DeleteKey("NationalLeague_Level1");
        PlayerPrefs.DeleteKey("NationalLeague_Level2_G1");
        PlayerPrefs.DeleteKey("NationalLeague_Level2_G2");
        PlayerPrefs.DeleteKey("NationalLeague_zarbdari");
        this.Level1 = new tornoment();
        this.Level2_G1 = new tornoment();
        Level2_G2 = new tornoment();
        this.zarbdari = new zarbdari();
        TorLevel = 0;
        // Lets the player start a new tournament through Create.
        CreateRoot.gameObject.SetActive(true);
        Debug.Log("TorEnd");
    }

    /// <summary>
    /// The keys used by these save methods must match the ones Init reads and TorReset deletes.
    /// </summary>
    public void saveTor()
    {
        PlayerPrefs.SetString("NationalLeague_Level1" , Level1.ToJson().ToString());
    }
    /// <summary>
    /// Both groups are written together so Init can always parse G2 whenever G1 exists.
    /// </summary>
    public void saveTorLevel2()
    {
        PlayerPrefs.SetString("NationalLeague_Level2_G1", Level2_G1.ToJson().ToString());
        PlayerPrefs.SetString("NationalLeague_Level2_G2", Level2_G2.ToJson().ToString());
    }
    public void saveZarbdari()
    {
        PlayerPrefs.SetString("NationalLeague_zarbdari", zarbdari.ToJson().ToString());
    }
    // Update is called once per frame
    void Update()
    {

    }
}
