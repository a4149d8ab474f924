using UnityEngine;
using SimpleJSON;

public class DailyLogin : MonoBehaviour
{
    public GameObject[] Days;

    public void FromJson(string s)
    {
        JSONNode J = JSONNode.Parse(s);
        if (J["new"].AsBool)
        {
            for (int i = 0; i < Days.Length; i++)
            {
                Days[i].SetActive(i < J["day"].AsInt);
            }
            gameObject.SetActive(true);
            WindowsCtrl.Ins.Prize.show(J["coin"].AsInt, J["gem"].AsInt, false);
        }
    }
}
