using System;
using System.Collections.Generic;

[Serializable]
public class GamePlay_Team
{
    public List<Player_Handler> TeamPlayer = new List<Player_Handler>();
    public Player_Handler Setter, RHiter, SHiter, Lhiter, OHiter, Libro;
    public player OutPlayer;
    public TeamName MyTeamName;
    public PlayCourt MyCourt;
    public bool WhileInTurn;
    public TeamState State;
    public TeamState_Action ActionState;
}
