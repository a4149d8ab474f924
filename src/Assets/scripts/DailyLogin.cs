using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class DailyLogin : MonoBehaviour
{
    public Text DayTxt;

    public void FromJson(string s)
    {
        JSONNode J = JSONNode.Parse(s);
        if (J["new"].AsBool)
        {
            DayTxt.text = J["day"].Value;
            gameObject.SetActive(true);
            WindowsCtrl.Ins.Prize.show(J["coin"].AsInt, J["gem"].AsInt, false);
        }
    }
}
