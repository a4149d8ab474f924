using System;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class DayMatchGift : MonoBehaviour
{
    [Serializable]
    public class GiftState
    {
        public int cur; // matches left to the gift

        public void AddStar(int stars)
        {
            cur -= stars;
        }
    }

    public static DayMatchGift Ins;
    public GiftState State = new GiftState();
    public GameObject[] Stars;
    public Text CurTxt;

    void Awake()
    {
        Ins = this;
    }

    public void Init(JSONNode J)
    {
        State.cur = J["Cur"].AsInt;
        DrawShape();
    }

    public void DrawShape()
    {
        CurTxt.text = State.cur.ToString();
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(i < Stars.Length - State.cur);
        }
    }
}
