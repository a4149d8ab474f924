/*
 * Serializable data holders: the player's team with the current match, and home and away set and
 * point tallies.
 */
using System;
using UnityEngine;
[Serializable]
public class Gameplay
{
    public TeamName PlayerTeam;

    public Match Now_Play_Match = new Match();
}


[Serializable]
public class MatchResult
{
    public int HomeSetWins;
 

    public int AwaySetWins;


    public int HomePointWins;

    public int AwayPointWins;
}
