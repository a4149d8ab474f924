using UnityEngine;
using UnityEngine.UI;

public class GameHistoryObj : MonoBehaviour
{
    public Text OppTeamname;
    public Text Result;
    public Text State;
    public Image OppLogo;
	public void Draw(match_history_List F)
    {
        OppTeamname.text = F.teamname;
        OppLogo.sprite= ResourceCtrl.Ins.GetLogo(F.logoid.ToString());
        State.text = F.setwin <= F.setloss ? "LOSS" : "WIN";
        State.color = F.setwin <= F.setloss ? Color.red : Color.blue;
        this.Result.text = F.setwin+"-"+ F.setloss.ToString();
        
    }
    void Start()
    {
        
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
