/*
 * Row for one past match that shows the opponent's name and logo, the set score as wins-losses,
 * and a WIN or LOSS label.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameHistoryObj : MonoBehaviour
{
    public Text OppTeamname;
    public Text Result;
    public Text State;
    public Image OppLogo;
	public void Draw(match_history_List entry)
    {
        OppTeamname.text = entry.teamname;
        OppLogo.sprite= ResourceCtrl.Ins.GetLogo(entry.logoid.ToString());
        // Equal set counts are shown as a loss, so 2-2 displays LOSS in red.
        State.text = entry.setwin <= entry.setloss ? "LOSS" : "WIN";
        State.color = entry.setwin <= entry.setloss ? Color.red : Color.blue;
        this.Result.text = entry.setwin+"-"+ entry.setloss.ToString();
        
    }
    void Start()
    {
        
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
