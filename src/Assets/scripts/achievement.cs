using System;
using System.Collections.Generic;
using SimpleJSON;
using Core.Lib.Ahora;

[Serializable]
public class achievement
{
    public List<achievementvalue> AcList = new List<achievementvalue>();
    public List<achievementvalue> Values = new List<achievementvalue>();
    public int TakeGift;

    static void Read(JSONNode J, List<achievementvalue> list)
    {
        list.Clear();
        for (int i = 0; i < J.Count; i++)
        {
            list.Add(new achievementvalue((Achievementvar)Enum.Parse(typeof(Achievementvar), J[i]["key"].Value), J[i]["value"].AsInt));
        }
    }

    public void FullAchievementList(string s)
    {
        Read(JSONNode.Parse(s), AcList);
    }

    public void FromJson(string s)
    {
        JSONNode J = JSONNode.Parse(s);
        Read(J["values"], Values);
        TakeGift = J["takegift"].AsInt;
    }

    int Get(Achievementvar key)
    {
        for (int i = 0; i < Values.Count; i++)
        {
            if (Values[i].key == key)
                return Values[i].value;
        }
        return 0;
    }

    public void add(Achievementvar key, int val)
    {
        for (int i = 0; i < Values.Count; i++)
        {
            if (Values[i].key == key)
            {
                Values[i].value += val;
                return;
            }
        }
        Values.Add(new achievementvalue(key, val));
    }

    public AchievementStatus check()
    {
        AchievementStatus res = new AchievementStatus();
        for (int i = 0; i < AcList.Count; i++)
        {
            if (Get(AcList[i].key) >= AcList[i].value)
                res.Completecounter++;
        }
        res.TakeGiftcounter = TakeGift;
        return res;
    }
}
