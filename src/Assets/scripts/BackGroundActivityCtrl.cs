using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class BackGroundActivityCtrl : MonoBehaviour
{
    public static BackGroundActivityCtrl INS;
    public Text LevelTxt;
    public Image Fill;
    List<int> Levels = new List<int>();
    int point;

    void Awake()
    {
        INS = this;
    }

    public void Init(JSONNode J)
    {
        Levels.Clear();
        for (int i = 0; i < J.Count; i++)
        {
            Levels.Add(J[i].AsInt);
        }
        point = PlayerPrefs.GetInt("ActivityPoint", 0);
        Draw();
    }

    public void AddPoint(int p)
    {
        point += p;
        PlayerPrefs.SetInt("ActivityPoint", point);
        Draw();
    }

    public void reset()
    {
        point = 0;
        PlayerPrefs.SetInt("ActivityPoint", point);
        Draw();
    }

    void Draw()
    {
        int l = 0;
        while (l < Levels.Count && point >= Levels[l])
        {
            l++;
        }
        LevelTxt.text = l.ToString();
        Fill.fillAmount = l < Levels.Count ? (float)point / Levels[l] : 1f;
    }
}
