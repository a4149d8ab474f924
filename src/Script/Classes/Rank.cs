/// <summary>
/// Serializable record of one team's standing: identity fields and integer tallies for matches,
/// sets and points, with float ratios and no logic.
/// </summary>
[System.Serializable]
public class Rank {
    public int Rand   ;
    public string Team;
    public string Name;
    public int logoID ;

    
    public int Math   ;

    public int mathW  ;
    public int matchL ;

    public int Point  ;

    public int SetWon ;
    public int SetLost;
    public float SetRatio;

    public int PointWon ;
    public int PointLost;
    public float PointRatio;
}
