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
       
    }
    void Update()
    {
    }
}
