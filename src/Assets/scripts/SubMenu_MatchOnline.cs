/*
 * Shows the online-match panel: it activates its object and copies the server's online-match
 * reward, fan and xp values and the user's level into text fields.
 */
using RestSharp;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class SubMenu_MatchOnline : MonoBehaviour
{
    public Text reward;
    public Text fans;
    public Text xp;
    public Text level;

    public void show()
    {
        gameObject.SetActive(true);
        reward.text = MainMenuCtrl.Ins.server.matchonlinereward.reward.ToString();
        fans.text = MainMenuCtrl.Ins.server.matchonlinereward.fan.ToString();
        xp.text = MainMenuCtrl.Ins.server.matchonlinereward.xp.ToString();
        level.text = MainMenuCtrl.Ins.user.level.ToString();
    }
    void Update()
    {
    }
}
