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

    public void AddPoint(int points)
    {
        point += points;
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
        int level = 0;
        while (level < Levels.Count && point >= Levels[level])
        {
            level++;
        }
        LevelTxt.text = level.ToString();
        Fill.fillAmount = level < Levels.Count ? (float)point / Levels[level] : 1f;
    }
}
