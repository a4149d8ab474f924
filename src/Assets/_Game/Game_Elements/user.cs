/*
 * Holds the serializable data model for a team game: teams, player cards, injuries, lineups,
 * gameplay tuning, a card level table, a pool of base cards and match records. Most types load
 * from SimpleJSON nodes, and player and PlayerInjuri write back to RestSharp JsonObject with the
 * same keys. teamdata owns an ordered roster whose order MakeArange and SyncWitchArange rewrite,
 * and CalsAbit turns that roster into the figures TeamRate averages. Several methods read the
 * global MainMenuCtrl.Ins for the server clock, the current year, the level table and the user's
 * own team, so that object and its CardUpCtrl table must be set up before those methods run.
 */
using UnityEngine;
using System.Collections.Generic;
using RestSharp;
using SimpleJSON;
using System;
using UnityEngine.UI;

#region Game_Elements

/// <summary>
/// Holds one team's identity fields, its ordered roster and an aggregate ability record. Roster
/// order matters, because SyncWitchArange rewrites it into lineup order.
/// </summary>
[Serializable]
public class teamdata
{
	public string teamname;
	public int logoid;
	public string homeshirt;
	public string awayshirt;
	public string slogan;
	public string stadiumid;
	public string ballid;
	public int capitan;
	public string balleffect;
	public List<player> players = new List<player> ();
	/// <summary>
	/// Filled only by CalsAbit; neither Clone nor the JSON loaders touch it.
	/// </summary>
	public TeamAbit Abit = new TeamAbit();

	public teamdata ()
	{
	}
	

	/// <summary>
	/// Reads only the identity fields. The roster and Abit are left untouched, so a player list
	/// that is already loaded survives this call.
	/// </summary>
	public void init_with_json(JSONNode s)
	{
		teamname = s ["teamname"].Value;
		logoid = s ["logoid"].AsInt;
		homeshirt = s ["homeshirt"].Value;
		awayshirt = s ["awayshirt"].Value;
		stadiumid = s ["stadiumid"].Value;
		ballid = s ["ballid"].Value;
        balleffect = s["balleffect"].Value;
        slogan = s ["slogan"].Value;
		capitan = s ["capitan"].AsInt;
	}



	/// <summary>
	/// Deep-copies T's identity and roster. Each player is a new object filled by player.Clone, so
	/// later edits to either team's players do not reach the other. Abit is not copied and keeps
	/// this team's own values.
	/// </summary>
	public void Clone(teamdata T)
	{
		teamname = T.teamname;
		logoid =T.logoid ;
		homeshirt = T.homeshirt ;
		awayshirt = T.awayshirt ;
		stadiumid = T.stadiumid ;
		ballid = T.ballid ;
		slogan = T.slogan ;
		capitan = T.capitan ;
        balleffect = T.balleffect;
        
		// Clearing first stops the copy from appending to a roster that is already here.
		players.Clear ();
		for (int u = 0; u < T.players.Count; u++)
		{
			player copy = new player ();
			copy.Clone(T.players[u]);
			players.Add(copy);
		}
    }
	
	/// <summary>
	/// Reads the same identity fields as init_with_json and also rebuilds the roster from the
	/// players array, keeping the JSON order.
	/// </summary>
	public void init_with_player_with_json(JSONNode s)
	{
        players.Clear ();
		teamname = s ["teamname"].Value;
		logoid = s ["logoid"].AsInt;
		homeshirt = s ["homeshirt"].Value;
		awayshirt = s ["awayshirt"].Value;
		stadiumid = s ["stadiumid"].Value;
		ballid = s ["ballid"].Value;
		slogan = s ["slogan"].Value;
		capitan = s ["capitan"].AsInt;
        balleffect = s["balleffect"].Value; 

        for (int i = 0; i < s ["players"].Count; i++)
		{
            player p = new player ();
			p.init_with_json (s ["players"] [i]);
			players.Add (p);
		}
	}



    /// <summary>
    /// Averages the five figures that CalsAbit fills, so call CalsAbit first. The cast drops the
    /// fraction: 70+65+72+68+71 = 346, and 346/5 gives 69.
    /// </summary>
    public int TeamRate()
    {
        return (int)((Abit.srv+ Abit.resive+ Abit.pass + Abit.spick + Abit.block ) / 5);
    }


	/// <summary>
	/// Recomputes Abit from the roster. spick averages the attackers (everyone except S and L),
	/// block averages the MB players, pass averages the S players, and srv and resive average the
	/// whole roster. When a group is empty, its figure falls back to the whole-roster average, so a
	/// team with no setter is still rated on pass.
	/// </summary>
	public void CalsAbit()
	{
		// Resets every figure, because the loop below adds onto them.
		Abit.age = 0;
		Abit.high = 0;
		Abit.speed = 0;
		Abit.spick = 0;
		Abit.block = 0;
		Abit.pass = 0;
		Abit.srv = 0;
		Abit.resive = 0;

		// These counters become the divisors for the three group averages.
		int PlayerOut = 0 ;
		int PlayerMid = 0 ;
		int PlayerOp = 0 ;

		for (int u = 0; u < players.Count; u++)
		{
            if (players[u].post != PlayerPost.S && players [u].post != PlayerPost.L) 
			{
				PlayerOut ++ ;
				Abit.spick += players[u].spack ; 
			}
			
			if (players[u].post == PlayerPost.MB ) 
			{
				PlayerMid ++ ;
				Abit.block += players[u].block ; 
			}

            if (players[u].post == PlayerPost.S)
			{
                PlayerOp++;
				Abit.pass += players[u].pass ;
			}
		
			// A player's serve is the integer mean of power and accuracy: 75 and 80 give 155/2 =
			// 77, so the half is lost before summing.
			Abit.srv += (players[u].servicepower + players[u].serviceaccuracy)/2 ;
			Abit.resive += players[u].resive ;
		}

		// Fallback when no setter was found: pass is summed over every player and the divisor
		// becomes the roster size. pass is still 0 at this point, since the first loop only added
		// it for setters.
		if (PlayerOp == 0)
		{
			for (int u = 0; u < players.Count; u++) 
			{
				PlayerOp ++ ;
				Abit.pass += players [u].pass;
			}
		}

		// Same fallback for attackers. It is reached only when every player is S or L.
		if (PlayerOut == 0) 
		{
			for (int u = 0; u < players.Count; u++) 
			{
				PlayerOut ++ ;
				Abit.spick += players [u].spack;
			}
		}

		// Same fallback for blockers when the roster has no MB.
		if (PlayerMid == 0) 
		{
			for (int u = 0; u < players.Count; u++) 
			{
				PlayerMid ++ ;
				Abit.block += players [u].block;
			}
		}
		// Whole-roster figures divide by players.Count, while the three group figures below divide
		// by their own counts.
		Abit.age /= players.Count ; 
		Abit.high /= players.Count ; 
		Abit.speed /= players.Count ; 
		Abit.srv /= players.Count ; 
		Abit.resive /= players.Count ; 

		Abit.spick /= PlayerOut ;
		Abit.block /= PlayerMid ;
		Abit.pass /= PlayerOp ;
	

		// Drops any fractional part from the averages before TeamRate reads them.
		Abit.srv = (int)(Abit.srv) ; 
		Abit.pass = (int)(Abit.pass) ; 
		Abit.spick = (int)(Abit.spick) ; 
		Abit.block = (int)(Abit.block) ; 
		Abit.resive = (int)(Abit.resive) ; 


	}


	/// <summary>
	/// Overwrites every roster entry whose id equals P.id with P's data, in place. The entry
	/// objects stay the same, so other references to them see the new values. When no id matches,
	/// the roster is unchanged.
	/// </summary>
	public void ApplayPlayer(player P)
	{
		for (int i = 0; i < players.Count; i++) 
		{
			if (players[i].id == P.id ) 
			{
				players[i].Clone( P );
			}
		}
	}

	#region Injures

	/// <summary>
	/// Sets injury length, type and start on every roster entry with this id. IsInjuri is not
	/// recomputed here and keeps its value until CheckInjuri runs. The entry's Injuri object must
	/// already exist, as it does for players built by init_with_json.
	/// </summary>
	public void SetPlayerInjur(string id , int len , int type , int start )
	{
		for (int i = 0; i < players.Count; i++) 
		{
			if (players[i].id == id ) 
			{
				players [i].Injuri.len = len ; 
                players[i].Injuri.type = type;
				players [i].Injuri.Start = start ;
			}
		}
	}

	#endregion

	/// <summary>
	/// Removes only the first entry with the id; no match does nothing. Returning right after
	/// RemoveAt also means the element that shifts into index i is never skipped.
	/// </summary>
	public void removePlayer(string id)
	{
		for (int i = 0; i < players.Count; i++) 
		{
			if( players[i].id == id)
			{
				players.RemoveAt (i);
				return;
			}
		}
	}

	public void GoFoInjuri()
	{

	}

	/// <summary>
	/// Rebuilds the roster in lineup order: s, rh, ch, lh, oh, l, auotl, then every other player in
	/// their previous relative order. The slots are searched in this fixed order, not in field
	/// order, and a slot id that matches no player adds nothing.
	/// </summary>
	public void SyncWitchArange( arange arg )
	{
		List<player> newplayersarange = new List<player> ();

        for (int i = 0; i < players.Count; i++)
            if (players[i].id == arg.s) newplayersarange.Add(players[i]);


        for (int i = 0; i < players.Count; i++)
            if (players[i].id == arg.rh) newplayersarange.Add(players[i]);

        for (int i = 0; i < players.Count; i++)
            if (players[i].id == arg.ch) newplayersarange.Add(players[i]);

        for (int i = 0; i < players.Count; i++)
            if (players[i].id == arg.lh) newplayersarange.Add(players[i]);

        for (int i = 0; i < players.Count; i++)
            if (players[i].id == arg.oh) newplayersarange.Add(players[i]);

        for (int i = 0; i < players.Count; i++)
            if (players[i].id == arg.l) newplayersarange.Add(players[i]);

        for (int i = 0; i < players.Count; i++)
            if (players[i].id == arg.auotl) newplayersarange.Add(players[i]);

        for (int i = 0; i < players.Count; i++)
            if (players[i].id != arg.s &&
                players[i].id != arg.lh &&
                players[i].id != arg.ch &&
                players[i].id != arg.rh &&
                players[i].id != arg.oh &&
                players[i].id != arg.l &&
                players[i].id != arg.auotl)
                {
                    newplayersarange.Add(players[i]);
                }

        // The list is replaced rather than edited, so any holder of the old players list still
        // sees the previous order.
        players = newplayersarange;
	}


	/// <summary>
	/// Scans the whole roster and returns true if any entry has the id.
	/// </summary>
	public bool PlayerInMyTeam(string id)
	{
		bool found = false;
		for (int i = 0; i < players.Count; i++)
		{
			if(players[i].id == id) found = true;
		}
		return found ;
	}


	/// <summary>
	/// Assigns new status values from 0 to 4 after a match. It always works on
	/// MainMenuCtrl.Ins.user.teamdata, not on this instance, so it affects only that global team.
	/// Pname lists the players who took part, and PnameEx collects every other roster id.
	/// </summary>
	public void SyncNewStatus(int setWIN , int SetLoss , List<string> Pname)
	{
		List<string> PnameEx = new List<string> ();
		PnameEx.Clear ();
		for (int i = 0; i < MainMenuCtrl.Ins.user.teamdata.players.Count; i++) 
		{
			bool played = false ;
			for (int l = 0; l < Pname.Count; l++) {
				if(MainMenuCtrl.Ins.user.teamdata.players[i].id == Pname[l]) played = true ;
			}
			if (played == false) 
			{
				PnameEx.Add(MainMenuCtrl.Ins.user.teamdata.players[i].id);
			}
		}
		List<int> newStatus = new List<int> ();
		newStatus.Clear ();

		// A win (more sets won than lost) draws five values from 2 to 4 and two from 0 to 1,
		// because integer Random.Range excludes its upper bound. A loss draws two values from 3 to
		// 4 and five from 0 to 2. Either way newStatus has seven entries read by Pname index, so
		// Pname should hold at most seven ids.
		if (setWIN > SetLoss) 
		{
		    for (int i = 0 ; i < 5 ; i ++) newStatus.Add(UnityEngine.Random.Range(2, 5));
			for (int i = 0 ; i < 2 ; i ++) newStatus.Add(UnityEngine.Random.Range(0, 2));
		}
		else 
		{
			for (int i = 0 ; i < 2 ; i ++) newStatus.Add(UnityEngine.Random.Range(3, 5));
			for (int i = 0 ; i < 5 ; i ++) newStatus.Add(UnityEngine.Random.Range(0, 3));
			
		}

        // Ten random pair swaps mix the list, so the high and low values are not tied to the first
        // Pname positions. A swap may pick the same index twice and change nothing.
        for (int i = 0; i < 10; i++)
        {
            int first = UnityEngine.Random.Range(0, newStatus.Count);
            int second = UnityEngine.Random.Range(0, newStatus.Count);
            int swap = newStatus[first];
            newStatus[first] = newStatus[second];
            newStatus[second] = swap;
        }

        List<int> newStatusEx = new List<int> ();
		newStatusEx.Clear ();
		
		// For players who sat out, the first four get values from 2 to 4, and Random.Range(0, 1)
		// gives 0 to everyone past four. With eight such players, four get 2 to 4 and four get 0
		// before shuffling.
		if (PnameEx.Count <= 4) 
		{
			for (int i = 0 ; i < PnameEx.Count ; i ++) newStatusEx.Add(UnityEngine.Random.Range(2, 5));
		}
		else 
		{
			for (int i = 0 ; i < 4 ; i ++) newStatusEx.Add(UnityEngine.Random.Range(2, 5));
			for (int i = 0 ; i < PnameEx.Count-4 ; i ++) newStatusEx.Add(UnityEngine.Random.Range(0, 1));	
		}
        // The Count check skips shuffling when no player sat out.
        for (int i = 0; i < 10 && newStatusEx.Count > 0; i++)
        {
            int first = UnityEngine.Random.Range(0, newStatusEx.Count);
            int second = UnityEngine.Random.Range(0, newStatusEx.Count);
            int swap = newStatusEx[first];
            newStatusEx[first] = newStatusEx[second];
            newStatusEx[second] = swap;
        }

        // Status i goes to the roster entry whose id is Pname[i]. The clamp keeps the value inside
        // the 0 to 4 status range, although the draws above already fall inside it.
        for (int i = 0; i < Pname.Count; i++) 
		{
			for (int e = 0; e < MainMenuCtrl.Ins.user.teamdata.players.Count; e++) 
			{
				if( MainMenuCtrl.Ins.user.teamdata.players[e].id == Pname[i] ) 
				{
					MainMenuCtrl.Ins.user.teamdata.players[e].ApplayStatus(Mathf.Clamp( newStatus[i] , 0 , 4));
				}
			}
		}

		for (int i = 0; i < PnameEx.Count; i++) 
		{
			for (int e = 0; e < MainMenuCtrl.Ins.user.teamdata.players.Count; e++) 
			{
				if( MainMenuCtrl.Ins.user.teamdata.players[e].id == PnameEx[i] ) 
				{
					MainMenuCtrl.Ins.user.teamdata.players[e].ApplayStatus(Mathf.Clamp( newStatusEx[i] , 0 , 4));
				}
			}
		}
		
	}

    /// <summary>
    /// Builds a random starting lineup from the roster, stores it back through SyncWitchArange and
    /// returns it. Each slot first takes a random player of its own post. Empty slots are then
    /// filled in the order s, lh, rh, ch, oh, l, auotl from the remaining non-libero players, in
    /// roster order.
    /// </summary>
    public arange MakeArange()
    {
       List<string> setters = new List<string>();
        List<string> wingSpikers = new List<string>();
        List<string> middleBlockers = new List<string>();
        List<string> opposites = new List<string>();
        List<string> liberos = new List<string>();

        // A post outside these five, such as None, goes into no list, but such a player can still
        // be used as a filler later.
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].post == PlayerPost.S) setters.Add(players[i].id);
            if (players[i].post == PlayerPost.WS) wingSpikers.Add(players[i].id);
            if (players[i].post == PlayerPost.MB) middleBlockers.Add(players[i].id);
            if (players[i].post == PlayerPost.OS) opposites.Add(players[i].id);
            if (players[i].post == PlayerPost.L) liberos.Add(players[i].id);
        }

        List<string> placedIds = new List<string>();
        List<string> unplacedIds = new List<string>();

        arange Arange = new arange();

        // Empty strings mark unfilled slots; the fallback step tests for exactly this value.
        Arange.s = string.Empty;
        Arange.lh = string.Empty ;
        Arange.ch = string.Empty ;
        Arange.rh = string.Empty  ;
        Arange.oh = string.Empty  ;
        Arange.l = string.Empty;
        Arange.auotl = string.Empty ;

        if (setters.Count > 0)
        {
            int p = UnityEngine.Random.Range(0, setters.Count);
            Arange.s = setters[p];
            placedIds.Add(setters[p]); setters.RemoveAt(p);
        }

        // The wing slots are filled only as a pair. With just one WS, both lh and rh are left to
        // the fallback, where that WS counts as an unplaced player.
        if (wingSpikers.Count > 1)
        {
            int p = UnityEngine.Random.Range(0, wingSpikers.Count);
            Arange.lh = wingSpikers[p];
            placedIds.Add(wingSpikers[p]); wingSpikers.RemoveAt(p);

            // The second draw comes from the shortened list, so lh and rh always get different
            // players.
            p = UnityEngine.Random.Range(0, wingSpikers.Count);
            Arange.rh = wingSpikers[p];
            placedIds.Add(wingSpikers[p]); wingSpikers.RemoveAt(p);
        }

        if (middleBlockers.Count > 0)
        {
            int p = UnityEngine.Random.Range(0, middleBlockers.Count);
            Arange.ch = middleBlockers[p];
            placedIds.Add(middleBlockers[p]); middleBlockers.RemoveAt(p);
        }

        if (opposites.Count > 0)
        {
            int p = UnityEngine.Random.Range(0, opposites.Count);
            Arange.oh = opposites[p];
            placedIds.Add(opposites[p]); opposites.RemoveAt(p);
        }

        if (liberos.Count > 0)
        {
            int p = UnityEngine.Random.Range(0, liberos.Count);
            Arange.l = liberos[p];
            placedIds.Add(liberos[p]); liberos.RemoveAt(p);
        }

        // Unplaced players are collected in roster order with liberos left out, so the l fallback
        // and auotl are always given non-libero players.
        unplacedIds.Clear();

        for (int i = 0; i < players.Count; i++)
        {
            bool placed = false;
            for (int j = 0; j < placedIds.Count; j++) { if (players[i].id == placedIds[j]) { placed = true; } }

            if (!placed && players[i].post != PlayerPost.L) { unplacedIds.Add(players[i].id); }
        }

        // Index into unplacedIds; each filled slot advances it, so no player is used twice. auotl
        // is never set above, so it always comes from here. Example: with 1 S, 3 WS, 2 MB, 1 OS
        // and 1 L, six slots are filled directly, unplacedIds holds one WS and one MB in roster
        // order, and the first of them becomes auotl.
        int nextUnplaced = 0 ;

        if (Arange.s == string.Empty)
        {
            Arange.s = unplacedIds[nextUnplaced] ; nextUnplaced++;
        }

        
        if (Arange.lh == string.Empty)
        {
            Arange.lh = unplacedIds[nextUnplaced]; nextUnplaced++;
        }
         
        if (Arange.rh == string.Empty)
        {
            Arange.rh = unplacedIds[nextUnplaced] ; nextUnplaced++;
        }
         
        if (Arange.ch == string.Empty)
        {
            Arange.ch = unplacedIds[nextUnplaced]; nextUnplaced++;
        }
          
        if (Arange.oh == string.Empty)
        {
            Arange.oh = unplacedIds[nextUnplaced]; nextUnplaced++;
        }

        if (Arange.l == string.Empty)
        {
            Arange.l = unplacedIds[nextUnplaced] ; nextUnplaced++;
        }

        if (Arange.auotl == string.Empty)
        {
            Arange.auotl = unplacedIds[nextUnplaced]; nextUnplaced++;
        }

        // Reorders this team's roster to match the new lineup before returning it.
        SyncWitchArange(Arange);

        return Arange;
    }
}

/// <summary>
/// Tournament counters plus the numbers of the tournaments currently joined.
/// </summary>
[Serializable]
public class my_tornoment_state
{
	public int championcount ;
	public int joincount ;
	public List<int> nowtornoment = new List<int>(); 
	public my_tornoment_state () 
	{

	}

	/// <summary>
	/// Replaces nowtornoment with the JSON array, keeping its order.
	/// </summary>
	public void init_with_json(JSONNode s)
	{
		championcount = s["championcount"].AsInt ;
		joincount = s["joincount"].AsInt ;
		nowtornoment.Clear ();
		for (int i = 0; i < s["nowtornoment"].Count; i++) 
		{
			nowtornoment.Add( s["nowtornoment"][i].AsInt);
		}
	}

}

/// <summary>
/// One player card: identity, post, stats, injury and match state. Rate is derived from the stats
/// by ClacRate, which also resets stamina to Rate.
/// </summary>
[Serializable]
public class player
{
	public string id;
	public CardType Type;
    public int level;
	public string en_name;
	public string en_nikname;
	public string fr_name;
	public string fr_nikname;
	public string nation;
	public int Birth ;
	public PlayerPost post;
	public int faceid;
	public int HIREID ;
	public string HIREColor ;

    public int skintype;

	#region Stats
	public int height;
	public int speed;
	public int jump;
	public int servicepower;
	public int serviceaccuracy ;
	public int resive;
	public int pass;
	public int spack;
	public int block;
	#endregion


	#region Injuri

	public PlayerInjuri Injuri;

	#endregion

	public int stamina ; // 0 - 100 
	public int status ; // 0 - 4
	public int energy ;
	
	/// <summary>
	/// Derived from the stats by ClacRate. It is also the key into the level table used by
	/// CalcValue and CalcUpCost.
	/// </summary>
	public int Rate ; 
    
    public player ()
	{
		
	}

    #region PalyerFunc



	/// <summary>
	/// Rate is the integer mean of the stats that matter for the post. S uses speed, pass, resive
	/// and both service stats; MB and WS use speed, spack, block and service; OS swaps block for
	/// resive; L uses pass, resive and speed. A setter with 70, 80, 60, 50 and 65 gets 325/5 = 65.
	/// Any other post leaves Rate as it was, and stamina is set to it either way.
	/// </summary>
	public void ClacRate()
	{
		if (post == PlayerPost.S)
		{
			Rate =  (speed + pass + resive + servicepower + serviceaccuracy) / 5 ;
		}
		else if ( post == PlayerPost.MB)
		{
			Rate =  (speed + block + spack + servicepower + serviceaccuracy) / 5 ;
		}
		else if ( post == PlayerPost.WS)
		{
			Rate =  (speed + spack + block + servicepower + serviceaccuracy) / 5 ;
		}
		else if ( post == PlayerPost.OS)
		{
			Rate =  (speed + spack + resive + servicepower + serviceaccuracy) / 5 ;
		}
		else if ( post == PlayerPost.L) 
		{
			Rate =  (pass + resive + speed) / 3;
		}
		stamina = Rate ;
	}

	/// <summary>
	/// Age in the current year taken from the user object. CalcValue uses
	/// MainMenuCtrl.Ins.StartYear instead, so the two ages can differ.
	/// </summary>
	public int GetAge()
	{
		return MainMenuCtrl.Ins.user.GetCurYear () - Birth ;
	}


	/// <summary>
	/// Copies every field of p, level included. Injuri is rebuilt as a new object, so the two cards
	/// never share it, and IsInjuri is recalculated against the server clock rather than copied.
	/// When p.Injuri is null, this player's own Injuri is kept.
	/// </summary>
	public void Clone(player p)
	{
		level = p.level;
		id = p.id ;
		Type = p.Type ;
		faceid = p.faceid ;
		Birth = p.Birth ;
		skintype = p.skintype ;
        post = p.post ;
        en_name = p.en_name ;
        en_nikname = p.en_nikname ;
        fr_name = p.fr_name ;
        fr_nikname = p.fr_nikname ;
        nation = p.nation ;
        height = p.height ;
        speed = p.speed ;
        jump = p.jump ;
        servicepower = p.servicepower ;
        serviceaccuracy = p.serviceaccuracy ;
        resive = p.resive ;
        pass = p.pass ;
        spack = p.spack ;
        block = p.block ;
		HIREID = p.HIREID ;
		HIREColor = p.HIREColor ;

		energy = p.energy ;

		Rate = p.Rate ;
		stamina = p.stamina ;
		status = p.status ;
        
		if (p.Injuri != null)
		{
			Injuri  = new PlayerInjuri();
			Injuri.len = p.Injuri.len ;
			Injuri.Start = p.Injuri.Start ;
            Injuri.type = p.Injuri.type;
			Injuri.CheckInjuri ();
        }
	}

	#endregion

	/// <summary>
	/// Loads a card from JSON. post must hold a PlayerPost name, or Enum.Parse throws. An empty
	/// type falls back to Bronze.
	/// </summary>
	public void init_with_json( JSONNode s )
	{
		id = s ["id"].Value;
		faceid = s ["faceid"].AsInt ;
		Birth = s ["birth"].AsInt ;
		skintype = s ["skintype"].AsInt ;


        if (s ["type"].Value != string.Empty) 
		{
			Type = (CardType)Enum.Parse(typeof(CardType), s["type"].Value); 
		}
		else 
		{
			Type = CardType.Bronze ;
		}
		post = (PlayerPost)Enum.Parse(typeof(PlayerPost), s["post"].Value); 

		// level is read only when the node is present; otherwise the field keeps its current
		// value.
		if (s ["level"] != null) 
		{
			level = s ["level"].AsInt ;
		}



		en_name = s["en_name"].Value;
		en_nikname = s["en_nikname"].Value;
		fr_name = s["fr_name"].Value;
		fr_nikname = s["fr_nikname"].Value;
		nation = s["nation"].Value;


		#region Stats
		height = s ["height"].AsInt;
		speed = s ["speed"].AsInt;
		jump = s ["jump"].AsInt;
		servicepower = s ["servicepower"].AsInt;
		serviceaccuracy = s ["serviceaccuracy"].AsInt;
		resive = s ["resive"].AsInt;
		pass = s ["pass"].AsInt;
		spack = s ["spack"].AsInt;
		block = s ["block"].AsInt;
		#endregion

		energy =  s ["energy"].AsInt ;
       
		HIREID = s ["hireid"].AsInt ;
		HIREColor = s ["hirecolor"].Value ;

        // Status defaults to 2, the middle of its 0 to 4 range, when the key is absent.
        if (s["status"] == null) { status = 2 ; } else { status = s["status"].AsInt ; }
        
            

        // Every loaded player gets an Injuri object, even without injury data, so ToJson and
        // SetPlayerInjur can rely on it.
        Injuri = new PlayerInjuri();

		if (s ["injuri"] != null) 
		{
			Injuri.len = s["injuri"]["len"].AsInt ;
			Injuri.Start = s["injuri"]["start"].AsInt ;
            Injuri.type = s["injuri"]["type"].AsInt;
			Injuri.CheckInjuri ();
		}

		// Rate is always recomputed from the stats and never read from JSON.
		ClacRate ();
		stamina = Rate ;
	}

	#region PlayerPState

    public void ApplayStatus(int s)
    {
        status = s;
    }


	
    /// <summary>
    /// Writes the keys that init_with_json reads, with post and type as enum names, so the result
    /// parses back. level and Rate are not written. The nested injuri object also carries IsInjuri,
    /// which loading recalculates. Injuri must be set, as it is after init_with_json.
    /// </summary>
    public RestSharp.JsonObject ToJson()
    {
        RestSharp.JsonObject x = new RestSharp.JsonObject();
        x.Add("id", id);
       
        x.Add("faceid", faceid);
        x.Add("birth", Birth);
        x.Add("skintype", skintype);
        x.Add("type", Type.ToString());
        x.Add("post", post.ToString());
        x.Add("en_name", en_name);
        x.Add("en_nikname", en_nikname);
        x.Add("fr_name", fr_name);
        x.Add("fr_nikname", fr_nikname);
        x.Add("nation", nation);

        x.Add("height", height);
        x.Add("speed", speed);
        x.Add("jump", jump);
        x.Add("servicepower", servicepower);
        x.Add("serviceaccuracy", serviceaccuracy);
        x.Add("resive", resive);
        x.Add("pass", pass);
        x.Add("spack", spack);
        x.Add("block", block);

        x.Add("energy", energy);
        x.Add("hireid", HIREID);
        x.Add("hirecolor", HIREColor);
        x.Add("injuri", Injuri.ToJson());
        x.Add("status", status);
        return x;
    }

	#endregion



	/// <summary>
	/// Market value is the level table's value at Rate, which GetLevel clamps to 51 to 99, scaled
	/// by age from 100% at 16 down to 50% at 42. RatioForAge is (26 - (age - 16)) / 26, so age 29
	/// gives 0.5 and a multiplier of 50 + 50 × 0.5 = 75%, and a base of 1000 returns 750. Ages
	/// above 42 fall below 50%, and ages under 16 go above 100%.
	/// </summary>
	public int CalcValue()
	{
		int baseValue = MainMenuCtrl.Ins.CardUpCtrl.GetLevel (Rate).value ;

		int MinAge = 16 ;
		int AgeRange = 26 ;
		int BaseRate = 50 ;

		int Age = MainMenuCtrl.Ins.StartYear - Birth ;
		float RatioForAge = (AgeRange - (Age - MinAge)) / (float)AgeRange ;
		return (int)((baseValue * (BaseRate + (100 - BaseRate) * RatioForAge)) / 100f);
	}

    /// <summary>
    /// The upgrade cost is the upcoin of the level-table row matching Rate.
    /// </summary>
    public int CalcUpCost()
    {
        return MainMenuCtrl.Ins.CardUpCtrl.GetLevel(Rate).upcoin;
    }

	/// <summary>
	/// Returns an upgraded copy and leaves this player's stats unchanged, though ClacRate refreshes
	/// its Rate and stamina. Each pass raises every stat below 99, except height, by one until the
	/// copy's Rate beats the original. When all averaged stats are below 99, one pass lifts the sum
	/// by 5 (or 3 for a libero), so Rate rises by exactly one, for example from 70 to 71. A player
	/// already rated 99 gets an unchanged copy.
	/// </summary>
	public player LevelUp( )
	{
		player upgraded = new player ();
		upgraded.Clone (this);
		ClacRate ();
		upgraded.ClacRate ();
		int Bef = Rate;
		int after = upgraded.Rate ;

		if (Bef < 99) 
		{
			do 
			{
				if (upgraded.jump < 99)upgraded.jump ++;
				if (upgraded.speed < 99)upgraded.speed ++;
				if (upgraded.servicepower < 99)upgraded.servicepower++;
				if (upgraded.serviceaccuracy < 99)upgraded.serviceaccuracy ++ ;
				if (upgraded.resive < 99)upgraded.resive ++ ;
				if (upgraded.pass < 99)upgraded.pass ++ ;
				if (upgraded.spack < 99)upgraded.spack ++;
				if (upgraded.block < 99)upgraded.block ++ ;
				upgraded.ClacRate ();
				after = upgraded.Rate ;
				upgraded.stamina = upgraded.Rate;
			}
			while (after <= Bef);
		}
        return upgraded;
    }
}



/// <summary>
/// Injury record. Start and len use the same scale as the server's Now_unix, and IsInjuri caches
/// the result of CheckInjuri.
/// </summary>
[Serializable]
public class PlayerInjuri
{
	public int len ;
	public int Start ;
	public int type ;
	public bool IsInjuri = false ;
	public PlayerInjuri ()
	{
		
	}

	/// <summary>
	/// The player counts as injured while Now_unix is at most Start + len. With Start 1000 and len
	/// 3600, the player is injured through 4600 and healed from 4601. This reads the global server
	/// clock, so MainMenuCtrl.Ins must exist.
	/// </summary>
	public void CheckInjuri()
	{
        if (MainMenuCtrl.Ins.server.Now_unix  > Start + len)
        {
            IsInjuri = false;
        }
        else 
        {
            IsInjuri = true;
        }
	}

	/// <summary>
	/// The key names match what player.init_with_json reads under injuri. IsInjuri is extra and is
	/// ignored on load.
	/// </summary>
	public RestSharp.JsonObject ToJson()
	{
		RestSharp.JsonObject Js = new RestSharp.JsonObject ();
		Js.Add("len" , len );
		Js.Add("start" , Start ); 
        Js.Add("type", type);
        Js.Add("IsInjuri" , IsInjuri);
		return Js ;
	}
}

/// <summary>
/// Lineup by player id, with each field holding one slot. MakeArange fills it, and SyncWitchArange
/// orders the roster by it.
/// </summary>
[Serializable]
public class arange
{
	public string s ;
	public string lh ;
	public string ch ;
	public string rh ;
	public string oh ;
	public string l ;
	public string auotl ;

	public arange()
	{

	}
	#region Arang method
    public void init_with_json(JSONNode x)
    {
        s = x["s"].Value;
        lh = x["lh"].Value;
        ch = x["ch"].Value;
        rh = x["rh"].Value;
        oh = x["oh"].Value;
        l = x["l"].Value;
        auotl = x["auotl"].Value;
    }
    #endregion
}
#endregion

#region GamePlay

/// <summary>
/// Energy count for one card type. type must be a CardType name, or Enum.Parse throws.
/// </summary>
[Serializable]
public class postenergy
{
	public CardType type;
	public int energyCount ;

	public postenergy ()
	{

	}

	public void init_with_json(JSONNode s)
	{
		type = (CardType)Enum.Parse(typeof(CardType), s["type"].Value); 
		energyCount = s ["energyCount"].AsInt; 
	}
}


/// <summary>
/// Per-action ranges. GetAngle and GetGravity map a player's Rate onto the Low to High span and
/// then scale the result by stamina.
/// </summary>
[Serializable]
public class ActionStruct
{
	public float AngelLow ;
	public float AngelHigh ;

	public float GravityLow ;
	public float GravityHigh ;

	public float MinimumAllowTime ;
	public float MaximumAllowTime ;

	public ActionStruct ()
	{

	}

	/// <summary>
	/// rateShare is 0 at Rate 40 and 1 at Rate 99, linear in between and unclamped outside it; Rate
	/// 70 gives 1 - 29/59 ≈ 0.508. The result is then multiplied by 0.7 + 0.3 × stamina/100, which
	/// is 70% at stamina 0 and the full value at 100. With Low 30 and High 25, Rate 99 and stamina
	/// 50 give 25 × 0.85 = 21.25.
	/// </summary>
	public float GetAngle(int Rate , float Stamina)
	{
		float rateSpan = 59 ;
		float rateGap = 99 - Rate ;
		float rateShare = 1 - (rateGap / rateSpan );
		float angleSpan = AngelHigh - AngelLow ;
		float angle = AngelLow + (angleSpan * rateShare) ;
		angle = (angle * 0.7f) + (angle * ((0.3f) * (Stamina / 100f)) );
		return angle ;
	}

	/// <summary>
	/// Same mapping as GetAngle, applied to the gravity range. With Low -8 and High -20, Rate 99
	/// and stamina 100 give -20.
	/// </summary>
	public float GetGravity(int Rate , float Stamina)
	{
		float rateSpan = 59 ;
		float rateGap = 99 - Rate ;
		float rateShare = 1 - (rateGap / rateSpan );
		float gravitySpan = GravityHigh - GravityLow ;
		float gravity = GravityLow + (gravitySpan * rateShare) ;
		gravity = (gravity * 0.7f) + (gravity * ((0.3f) * (Stamina / 100f)) );
		return gravity ;
	}
}


[Serializable]
public class MovmentCtrl
{
	public float PlayerRotationSpeed = 30 ;
	public float PlayerRotationSyncTime = 0.2f ;
	public float WalkSpeedRate = 0.7f ;
	public int basespeed = 5 ;
	public int speedabiteffect = 5 ;
	public MovmentCtrl ()
	{

	}

}

/// <summary>
/// Stamina rates with defaults; FullActions overwrites all three.
/// </summary>
[Serializable]
public class StaminaCtrl
{
	public float SetAddStamina = 10 ; 
	public float GlobalDecStamina = 1 ; 
	public float ActionDecStamina = 2 ; 

	public StaminaCtrl ()
	{

	}
}


/// <summary>
/// Tuning values for match play. MoveCtrl and STMCtrl have no initialiser here, and FullActions
/// writes into STMCtrl, so STMCtrl must hold an instance before that call.
/// </summary>
[Serializable]
public class GamePlayBalance 
{
	public MovmentCtrl MoveCtrl ;
	public StaminaCtrl STMCtrl ;

    public ActionStruct WaveService = new ActionStruct();
    public ActionStruct JumpService = new ActionStruct();
    public ActionStruct Resive = new ActionStruct();
    public ActionStruct Pass = new ActionStruct();
    public ActionStruct Spack = new ActionStruct();
	public ActionStruct SpackRad = new ActionStruct();

    public float DelayRSVAmatureTime = 2;

	public float DistanceNearSeeterAndTargetHiterThreshold = 1.8f;
	public float DistancePlayerNearTorForSpackThereshold = 3f;
	public float DistancePlayerNearToTargetMoveForCancelSpackThereshold = 1.5f;
	public float MinDistanceToEndMove = 0.2f;
	public float ButtonPreesSpeed = 1f ;
	public float CourtAroundForResiveRate = 1 ;

	public float MaxServiceBoard = 22f;
    public float ServiceSideSpeed = 4f;

	public int base_resive_board = 5;
	public int resive_board_effect = 5 ;

	public float Gravity_RadPass = 45 ;
	public float Gravity_ColidBlock = -7 ;
	public float Gravity_ColidTor = -7 ;
	public float BlockPossSpeed = 0.25f ;
	public float BlokerMoveSpeed = 7f ;

	/// <summary>
	/// Writes fixed stamina rates and Low/High pairs for WaveService, JumpService, Resive, Spack
	/// and SpackRad. Pass and every other field keep their current values. In several pairs High is
	/// the smaller angle or the more negative gravity, so GetAngle and GetGravity move toward it as
	/// Rate rises.
	/// </summary>
	public void FullActions()
	{
		STMCtrl.SetAddStamina = 10 ; 
		STMCtrl.GlobalDecStamina = 1.5f ; 
		STMCtrl.ActionDecStamina = 2.5f ;
	
		WaveService.AngelLow = 30 ;
		WaveService.AngelHigh = 25 ;
		WaveService.GravityLow = -8 ;
        WaveService.GravityHigh = -20;

		JumpService.AngelLow = 12 ;
		JumpService.AngelHigh = 7;
        JumpService.GravityLow = -9;
        JumpService.GravityHigh = -25;

		Resive.AngelLow = 65 ;
		Resive.AngelHigh = 75;
        Resive.GravityLow = -9;
        Resive.GravityHigh = -5;

		Spack.AngelLow = 3 ;
		Spack.AngelHigh = -11 ;
        Spack.GravityLow = -8;
        Spack.GravityHigh = -20;

		SpackRad.AngelLow = 30 ;
		SpackRad.AngelHigh = 25 ;
        SpackRad.GravityLow = -15;
        SpackRad.GravityHigh = -35;
    }
}

#endregion








#region CardLevelUp
/// <summary>
/// Card level table parsed from a JSON array and looked up by rate.
/// </summary>
[Serializable]
public class CardLevelUpCtrl
{
	public List<CardLevelUpData> AllData = new List<CardLevelUpData>();

	public CardLevelUpCtrl ()
	{
		
	}

	/// <summary>
	/// Replaces the table with one row per array element, in the order given.
	/// </summary>
	public void Init(string txt)
	{
		JSONNode rows = JSON.Parse(txt);
		AllData.Clear ();
		for (int i = 0; i < rows.Count; i++)
		{
			CardLevelUpData levelData = new CardLevelUpData ();
			levelData.Init(rows[i]);
			AllData.Add (levelData);
        }
	}

	/// <summary>
	/// Clamps rate into 51 to 99, so a rate of 45 uses row 51 and a rate of 120 uses row 99. The
	/// scan runs to the end, so among duplicate level rows the last one wins. It returns null when
	/// no row has that level.
	/// </summary>
	public CardLevelUpData GetLevel(int rate)
	{
		rate = Mathf.Clamp (rate, 51, 99);
		CardLevelUpData found = null ;
		for (int i = 0; i < AllData.Count; i++) 
		{
			if ( AllData[i].level == rate )
			{
				found = AllData[i];
			}
		}
		return found ;
	}
}

[Serializable]
public class CardLevelUpData
{
	public int level ;
	public int packcost;
	public int upcoin ;
	public int xp;
    public int DirectByGem;
    public int value = 0;

	public CardLevelUpData()
	{
		
	}

	public void Init(JSONNode J)
	{
		level = J["level"].AsInt ;
		packcost = J["packcost"].AsInt ;
		upcoin = J["upcoin"].AsInt ;
		xp = J["xp"].AsInt ;
        value = J["value"].AsInt;
        DirectByGem = J["DirectByGem"].AsInt;
    }
}

#endregion





#region PlayerCircluate
/// <summary>
/// Pool of base player cards used to pick, find and filter candidates. Most methods return the
/// pool's own objects, so edits to them change the pool; Find returns a copy.
/// </summary>
[Serializable]
public class PlayerCircluate
{
	public List<player> BacePlayerList = new List<player>();
	public PlayerCircluate ()
	{
		
	}

	/// <summary>
	/// Replaces the pool with the parsed array.
	/// </summary>
	public void Full_BacePlayerList (string txt)
	{
		BacePlayerList.Clear ();
		JSONNode rows = JSON.Parse(txt);
		for (int i = 0; i < rows.Count; i++)
		{
            player pl = new player ();
            pl.init_with_json(rows[i]);
            BacePlayerList.Add (pl);
        }
	}


	/// <summary>
	/// Appends without checking ids, so a card loaded twice appears twice.
	/// </summary>
	public void Add_BacePlayerList (string txt)
	{
		JSONNode rows = JSON.Parse(txt);
		for (int i = 0; i < rows.Count; i++)
		{
			player pl = new player ();
			pl.init_with_json(rows[i]);
			BacePlayerList.Add (pl);
		}
	}

	#region GetBack
	/// <summary>
	/// Picks a random card of the requested post (PlayerPost.None accepts any) that is neither on
	/// the user's global team nor in Ignore. If nothing qualifies, ReturnList is empty and reading
	/// its index 0 throws ArgumentOutOfRangeException.
	/// </summary>
	public player GetOnePlayer(List<string> Ignore, PlayerPost TargetPost  )
	{
		List<player> ReturnList = new List<player>();

		for (int i = 0; i < BacePlayerList.Count; i++) 
		{
			if( BacePlayerList[i].post == TargetPost || TargetPost == PlayerPost.None )
			{
				if( MainMenuCtrl.Ins.user.teamdata.PlayerInMyTeam(BacePlayerList[i].id ) == false)
				{
					bool canAdd = true ;
					for (int j = 0; j < Ignore.Count; j++) 
					{
						if( Ignore[j] == BacePlayerList[i].id ) 
						{
							canAdd = false ;
						}
					}
					if(canAdd)
					{
						ReturnList.Add( BacePlayerList[i] );
					}
				}
			}
		}
		return ReturnList [ UnityEngine.Random.Range (0, ReturnList.Count) ] ;
	}
	/// <summary>
	/// Same random pick, filtered by card type. Unlike GetOnePlayer, it does not exclude players
	/// already on the user's team.
	/// </summary>
	public player GetOnePlayerWithtype(List<string> Ignore, CardType Targettype)
	{
		List<player> ReturnList = new List<player>();
		
		for (int i = 0; i < BacePlayerList.Count; i++) 
		{
			if(BacePlayerList[i].Type == Targettype )
			{
				{
					bool canAdd = true ;
					for (int j = 0; j < Ignore.Count; j++) 
					{
						if( Ignore[j] == BacePlayerList[i].id ) 
						{
							canAdd = false ;
						}
					}
					if(canAdd)
					{
						ReturnList.Add( BacePlayerList[i] );
					}
				}
			}
		}
		return ReturnList [ UnityEngine.Random.Range (0, ReturnList.Count) ] ;
	}



	/// <summary>
	/// Returns a new copy of the last pool card with pid. When none matches, it returns a blank
	/// player with default fields.
	/// </summary>
	public player Find(string pid)
	{
		player pl = new player ();
		for (int i = 0; i < BacePlayerList.Count; i++) 
		{
			if (BacePlayerList[i].id == pid ) 
			{
				pl.Clone(BacePlayerList[i]);
			}
		}
		return pl ; 
	}

	#endregion

	#region Filter

	/// <summary>
	/// Collects cards whose fr_name contains filtertxt, using a case-sensitive ordinal match. Above
	/// 50 matches, forty random swaps mix the list and only the first 50 are returned, so repeated
	/// calls can give different subsets. With 50 or fewer, all matches are returned in pool order.
	/// </summary>
	public List<player> Filter(string filtertxt)
	{
        List<player> newone = new List<player>();
		List<player> FilterList = new List<player>();
		for (int i = 0; i < BacePlayerList.Count; i++) 
		{
			if (BacePlayerList[i].fr_name.Contains(filtertxt)) 
			{
				FilterList.Add(BacePlayerList[i]);
			}
		}
		if (FilterList.Count > 50 ) 
		{

            for (int i = 0; i < 40; i++)
            {
                int first = UnityEngine.Random.Range(0, FilterList.Count);
                int second = UnityEngine.Random.Range(0, FilterList.Count);
                player pl = FilterList[first];
                FilterList[first] = FilterList[second];
                FilterList[second] = pl;
            }



            for (int i = 0; i < 50; i++)
			{
				newone.Add( FilterList[i] );
			}
			return newone ;
		}
		return FilterList;
	}
	/// <summary>
	/// Same selection as Filter, applied to nation.
	/// </summary>
	public List<player> FilterByNation(string filtertxt)
	{

		
		List<player> newone = new List<player>();
		List<player> FilterList = new List<player>();
		for (int i = 0; i < BacePlayerList.Count; i++) 
		{
			if (BacePlayerList[i].nation.Contains(filtertxt)) 
			{
				FilterList.Add(BacePlayerList[i]);
			}
		}
		if (FilterList.Count > 50 ) 
		{
			
			for (int i = 0; i < 40; i++)
			{
				int first = UnityEngine.Random.Range(0, FilterList.Count);
				int second = UnityEngine.Random.Range(0, FilterList.Count);
				player pl = FilterList[first];
				FilterList[first] = FilterList[second];
				FilterList[second] = pl;
			}
			
			
			
			for (int i = 0; i < 50; i++)
			{
				newone.Add( FilterList[i] );
			}
			return newone ;
		}
		return FilterList;
    }



    #endregion


}
#endregion



[Serializable]
public class Game_Profile
{
    public string teamname;
    public int Fans;
    public int Rate;
    public int ClubeRate;
    public int TournamentsCount;
    public int ChampionsShipCount;
    public int Won;
    public int Lose;
    public string TeamSlogan;
    public int logoid;
    public Game_Profile()
    {
        
    }
    /// <summary>
    /// Reads team name, slogan, logo, club rate, wins, losses and fans (from the key fan). Rate,
    /// TournamentsCount and ChampionsShipCount are left as they are.
    /// </summary>
    public void init_with_json(JSONNode J)
    {
        teamname = J["teamname"].Value;
        TeamSlogan = J["slogan"].Value;
        logoid = J["logoid"].AsInt;
        ClubeRate = J["ClubeRate"].AsInt;
        Won = J["Won"].AsInt;
        Lose = J["Lose"].AsInt;
        Fans = J["fan"].AsInt;
    }
}

[Serializable]
public class match_history
{
    public int loss;
    public int win;
    public List<match_history_List> history = new List<match_history_List>();

    public match_history()
    {
        
    }

 

   

    /// <summary>
    /// Loads the totals and every history entry, in order, with no cap on length.
    /// </summary>
    public void Init(JSONNode J)
    {
        loss = J["loss"].AsInt;
        win = J["win"].AsInt;
        history.Clear();

        for (int i = 0; i < J["history"].Count; i++)
        {
            match_history_List entry = new match_history_List();
            entry.Init(J["history"][i]);
            history.Add(entry) ;
        }
    }
    /// <summary>
    /// Adds a result at run time. The list keeps at most ten entries, dropping the oldest at index
    /// 0 first, while the win and loss totals grow without limit. w and l are added as given, so
    /// passing 0 and 0 only records the entry.
    /// </summary>
    public void AddRunTime(int w ,int l , match_history_List F)
    {
        if (history.Count >= 10) history.RemoveAt(0);
        history.Add(F);
        loss += l;
        win += w;
    }

}
