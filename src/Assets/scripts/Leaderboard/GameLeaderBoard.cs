using Backtory.Core.Public.BacktoryLeaderBoard;

// the game's leaderboard of the teams' scores on Backtory: rank, around me and top players
public class GameLeaderBoard : BacktoryLeaderBoard
{
}
