using System;
using System.Collections.Generic;
using RestSharp;
using SimpleJSON;


[Serializable]
public class One_Item_Buy
{
    public ShopSKU sku;
    public string id;

    public One_Item_Buy()
    {
    }

    public JsonObject ToJson()
    {
        JsonObject data = new JsonObject();    
        data.Add("sku", sku.ToString());
        data.Add("id", id);

        return data;
    }
}

[Serializable]
public class ItemCostCtrl
{
    public List<OneItemCost> allCost = new();

    public ItemCostCtrl()
    {
        
    }

    public void Init(string s)
    {
        JSONNode mainnode = JSONNode.Parse(s);
        for (int i = 0; i < mainnode.Count; i++)
        {
            OneItemCost item = new OneItemCost();
            item.init_with_json(mainnode[i]);
            allCost.Add(item);
        }
    }

    public OneItemCost FindItem(ShopSKU sku, string id)
    {
        OneItemCost item = new OneItemCost();
        for (int i = 0; i < allCost.Count; i++)
        {
            if (allCost[i].sku == sku && allCost[i].id == id)
            {
                item = allCost[i];
            }
        }

        return item;
    }
}

[Serializable]
public class OneItemCost
{
    public ShopSKU sku;
    public int cost;
    public string id;

    public OneItemCost()
    {
    }

    public void init_with_json(JSONNode s)
    {
        sku = (ShopSKU)Enum.Parse(typeof(ShopSKU), s["sku"].Value);
        cost = s["cost"].AsInt;
        id = s["id"].Value;
    }

    public JsonObject ToJson()
    {
        JsonObject data = new JsonObject();    
        data.Add("sku", sku.ToString());
        data.Add("id", id);

        return data;
    }
}


[Serializable]
public class rewardvalue_fan
{
    public int setwin;
    public int setloss;

    public rewardvalue_fan()
    {
        
    }
}

[Serializable]
public class rewardvalue
{
    public rewardvalue_fan fan;
    public List<int> Coin = new();

    public rewardvalue()
    {
        
    }

    public void init_with_json(JSONNode s)
    {
        Coin.Clear();
        fan = new rewardvalue_fan();
        fan.setwin = s["fan"]["setwin"].AsInt;
        fan.setloss = s["fan"]["setloss"].AsInt;
        for (int i = 0; i < s["coin"].Count; i++)
        {
            Coin.Add(s["coin"][i].AsInt);
        }
    }
}

[Serializable]
public class serverdata
{
    public int Start_unix;
    public int Start_second;
    public int Now_second;
    public int Now_unix;
    public List<int> TopDayLeaderBoardGift = new();
    public List<extradata_tornoment> tornomentdata = new();
    public List<ShopData> shopdata = new();
    public List<PackData> PackDatas = new();
    public List<int> levelupxp = new();
    public matchonline_reward matchonlinereward = new();
    public rewardvalue rewardvalue_frendly = new();
    public rewardvalue rewardvalue_tournament = new();
    public int matchpoint = 2;

    public serverdata()
    {
        
    }

    public void init_with_json(string json)
    {
        PackDatas.Clear();
        tornomentdata.Clear();
        levelupxp.Clear();
        TopDayLeaderBoardGift.Clear();
        JSONNode mainnode = JSONNode.Parse(json);

        shopdata.Clear();
        for (int i = 0; i < mainnode["ShopData"].Count; i++)
        {
            ShopData item = new ShopData();
            item.init_with_json(mainnode["ShopData"][i]);
            shopdata.Add(item);
        }

        matchpoint = mainnode["matchpoint"].AsInt;
        
        Start_unix = mainnode["now_unix"].AsInt;
        Now_unix = Start_unix + ((int)UnityEngine.Time.realtimeSinceStartup - MainMenuCtrl.Ins.sincstartupdelay);
        Start_second = mainnode["now_second"].AsInt;
        Now_second = Start_second + ((int)UnityEngine.Time.realtimeSinceStartup - MainMenuCtrl.Ins.sincstartupdelay);
        for (int i = 0; i < mainnode["tornomentdata"].Count; i++)
        {
            extradata_tornoment data = new extradata_tornoment();
            data.init_with_json(mainnode["tornomentdata"][i].AsObject);
            tornomentdata.Add(data);
        }
        for (int i = 0; i < mainnode["levelupxp"].Count; i++)
        {
            levelupxp.Add(mainnode["levelupxp"][i].AsInt);
        }

        for (int i = 0; i < mainnode["PackData"].Count; i++)
        {
            PackData item = new PackData();
            item.init_with_json(mainnode["PackData"][i]);
            PackDatas.Add(item);
        }

        for (int i = 0; i < mainnode["TopDayLeaderBoardGift"].Count; i++)
        {
            TopDayLeaderBoardGift.Add(mainnode["TopDayLeaderBoardGift"][i].AsInt);
        }
        
        matchonlinereward.init_with_json(mainnode["matchonline_reward"].AsObject);
        rewardvalue_frendly.init_with_json(mainnode["rewardvalue"]["frendly"]);
        rewardvalue_tournament.init_with_json(mainnode["rewardvalue"]["tournament"]);
    }

    public ShopData GetShopItemWithSKU(ShopSKU sku)
    {
        ShopData data = new ShopData();
        for (int i = 0; i < shopdata.Count; i++)
        {
            if (shopdata[i].SKU == sku.ToString())
            {
                data = shopdata[i];
            }
        }

        return data;
    }
    public ShopData GETShopITemp(string sku)
    {
        ShopData data = new ShopData();
        for (int i = 0; i < shopdata.Count; i++)
        {
            if (shopdata[i].SKU == sku)
            {
                data = shopdata[i];
            }
        }

        return data;
    }
    public PackData GetPack(CardType type)
    {
        PackData pack = new PackData();
        for (int i = 0; i < PackDatas.Count; i++)
        {
            if (PackDatas[i].type == type)
            {
                pack = PackDatas[i];
            }
        }

        return pack;
    }

    public LevelUpMinMax GetMinLevelUpCard(int rate, CardType Type)
    {
        LevelUpMinMax range = new LevelUpMinMax();
        range.min = 0;
        range.max = 10;
        if (Type == CardType.Bronze)
        { 
            if (rate < 51)
            {
                range.min = rate;
            }
            else
            {
                range.min = 51;
            }
            
            range.max = 62;
        }

        if (Type == CardType.Silver)
        {
            range.min = 63;
            range.max = 73;
        }
        if (Type == CardType.Gold)
        {
            range.min = 74;
            range.max = 84;
        }
        if (Type == CardType.Elite)
        {
            range.min = 85;
            range.max = 98;
        }
        return range;
    }
}

[Serializable]
public class PackData
{
    public int cost;
    public CardType type;
    public int ShopPoint;
    public List<int> values = new();
    public PackData()
    {
        
    }

    public void init_with_json(JSONNode s)
    {
        values.Clear();
        cost = s["cost"].AsInt;
        ShopPoint = s["ShopPoint"].AsInt;
        type = (CardType)Enum.Parse(typeof(CardType), s["type"].Value);
        for (int i = 0; i < s["packs"].Count; i++)
        {
            values.Add(s["packs"][i].AsInt);
        }
    }
}

[Serializable]
public class extradata_tornoment
{
    public int st1;
    public int st2;
    public int join;

    public extradata_tornoment()
    {
        
    }

    public void init_with_json(JSONNode s)
    {
        st1 = s["st1"].AsInt;
        st2 = s["st2"].AsInt;
        join = s["join"].AsInt;
    }
}

[Serializable]
public class matchonline_reward
{
    public int reward;
    public int fan;
    public int xp;
    public matchonline_reward()
    {
        
    }

    public void init_with_json(JSONNode s)
    {
        reward = s["reward"].AsInt;
        fan = s["fan"].AsInt;
        xp = s["xp"].AsInt;
    }
}

[Serializable]
public class My_Day_Match
{
    public string MyTeam;
    public string matchday_id;
    public List<Set> set = new();
    public bool Revenge = false;
    public My_Day_Match()
    {
        
    }

    public void init_with_json(JSONNode s)
    {
        set.Clear();
        MyTeam = s["MyTeam"].Value;
        matchday_id = s["matchday_id"].Value;
        Revenge = s["Revenge"].AsBool;
        for (int i = 0; i < s["set"].Count; i++)
        {
            Set setScore = new Set();
            setScore.homeScore = s["set"][i]["homeScore"].AsInt;
            setScore.awayScore = s["set"][i]["awayScore"].AsInt;
            setScore.setNUM = s["set"][i]["setNUM"].AsInt;
            
            set.Add(setScore);
        }
    }
    

    public bool MeIsWin()
    {
        int HomeWin = 0;
        int AwayWin = 0;
        bool IsWin = false;
        if (set.Count > 0)
        {
            for (int i = 0; i < set.Count; i++)
            {
                if (set[i].homeScore > set[i].awayScore)
                {
                    HomeWin++;
                }
                else
                {
                    AwayWin++;
                }
            }

            if (MyTeam == "H")
            {
                if (HomeWin > AwayWin)
                {
                    IsWin = true;
                }
            }
            else if (AwayWin > HomeWin)
            {
                IsWin = true;
            }
        }

        return IsWin;
    }

    public MatchResult GetRes()
    {
        int HomeWin = 0;
        int AwayWin = 0;
        MatchResult res = new MatchResult();
        for (int i = 0; i < set.Count; i++)
        {
            if (set[i].homeScore > set[i].awayScore)
            {
                HomeWin++;
            }
            else
            {
                AwayWin++;
            }
        }


        res.HomeSetWins = HomeWin;
        res.AwaySetWins = AwayWin;

        return res;
    }
}
[Serializable]
public class profile
{
    public string id;
    public string userid;
    public string username;
    public int xp;
    public int coin;
    public int fan;
    public int gem;
    public int level;
    public int dayofstart;
    public int timegiftlast;
    public int shop_point;
    public List<int> giftcode = new();
    public teamdata teamdata = new();
    public my_tornoment_state tornoment = new();
    public arange arange = new();
    public List<postenergy> postenergy = new();
    public match_history friendly_match_history = new();
    public match_history online_match_history = new();
    public List<One_Item_Buy> Buyed_One_Item = new();
    public List<string> buy_goods= new List<string>();
    public string onesignal_userid;
    public List<My_Day_Match> My_DayMatch = new();
    public bool isban;
    public profile()
    {
        
    }

    public bool IsBuyGoods(string s)
    {
        bool res = false;
    
        for (int i = 0; i < buy_goods.Count; i++)
        {
            if (buy_goods[i] == s)
            {
                res = true;
            }
        }
        
        return res;
    }

    public int GetCurYear()
    {
        return ((this.dayofstart + 1) / 365) + MainMenuCtrl.Ins.StartYear;
    }

    public void init_with_json(JSONNode s)
    {
        postenergy.Clear();
        teamdata.players.Clear();
        giftcode.Clear();
        My_DayMatch.Clear();
        Buyed_One_Item.Clear();
        id = s["_id"].Value;
        userid = s["userid"].Value;
        username = s["username"].Value;
        xp = s["xp"].AsInt;
        coin = s["coin"].AsInt;
        fan = s["fan"].AsInt;
        gem = s["gem"].AsInt;
        level = s["level"].AsInt;
        dayofstart = s["dayofstart"].AsInt;
        timegiftlast = s["timegiftlast"].AsInt;
        isban = s["isban"].AsBool;
        shop_point = s["shop_point"].AsInt;
        onesignal_userid = s["onesignal_userid"].Value;
        for (int i = 0; i < s["giftcode"].Count; i++)
        {
            giftcode.Add(s["giftcode"][i].AsInt);
        }

        if (s["teamdata"] != null)
        {
            teamdata.init_with_json(s["teamdata"]);
        }

        if (s["tornoment"] != null)
        {
            tornoment.init_with_json(s["tornoment"]); 
        }

        if (s["arange"] != null)
        {
            arange.init_with_json(s["arange"]);
        }

        if (s["online_match_history"] != null)
        {
            online_match_history.Init( s["online_match_history"]);
        }
        
        if (s["friendly_match_history"] != null)
        {
            friendly_match_history.Init( s["friendly_match_history"]);
        }

        for (int i = 0; i < s["players"].Count; i++)
        {
            player item = new player();
            item.init_with_json(s["players"][i]);
            teamdata.players.Add(item);
        }
        for (int i = 0; i < s["postenergy"].Count; i++)
        {
            postenergy item = new postenergy();
            item.init_with_json(s["postenergy"][i]);
            postenergy.Add(item);
        }

        for (int i = 0; i < s["buy_goods"].Count; i++)
        {
            buy_goods.Add(s["buy_goods"][i]["Sku"].Value);
        }

        for (int i = 0; i < s["day_match"].Count; i++)
        {
            My_Day_Match res = new My_Day_Match();
            res.init_with_json(s["day_match"][i].AsObject);
            My_DayMatch.Add(res);
        }

        for (int i = 0; i < s["Buyed_One_Item"].Count; i++)
        {
            One_Item_Buy bought = new One_Item_Buy();
            bought.sku = (ShopSKU)Enum.Parse(typeof(ShopSKU), s["Buyed_One_Item"][i]["sku"].Value);
            bought.id = s["Buyed_One_Item"][i]["id"].Value;
            Buyed_One_Item.Add(bought);
        }
    } 
    
    public bool IsBuy_On_Item(OneItemCost item)
    {
        bool res = false;
        for (int j = 0; j < Buyed_One_Item.Count; j++)
        {
            if (Buyed_One_Item[j].id == item.id && Buyed_One_Item[j].sku == item.sku)
            {
                res = true;
            }
        }

        return res;
    }

    public void SetPostEnergy(CardType type, int count)
    {
        bool alreadyExist = false;
        for (int i = 0; i < postenergy.Count; i++)
        {
            if (postenergy[i].type == type)
            {
                alreadyExist = true;
                postenergy[i].energyCount = count;
            }
        }

        if (!alreadyExist)
        {
            postenergy PE = new postenergy();
            PE.type = type;
            PE.energyCount = count;
            postenergy.Add(PE);
        }
    }

    public int GetPostEnergyCount(CardType type)
    {
        int res = 0;
        for (int i = 0; i < postenergy.Count; i++)
        {
            if (postenergy[i].type == type)
            {
                res = postenergy[i].energyCount;
            }
        }

        return res;
    }

    public bool CheckPlayerInFirstTeam(string id)
    {
        bool find = false;
        if (arange.s == id) { find = true; }
        else if (arange.lh == id) { find = true; }
        else if (arange.ch == id) { find = true; }
        else if (arange.rh == id) { find = true; }
        else if (arange.oh == id) { find = true; }
        else if (arange.l == id) { find = true; }
        else if (arange.auotl == id) { find = true; }

        return find ;
    }

    public checkarange_res Checkarange()
    {
        checkarange_res res = checkarange_res.ok;
       
        for (int i = 0; i < teamdata.players.Count; i++)
        {
            if (teamdata.players[i].id == arange.s || teamdata.players[i].id == arange.lh || teamdata.players[i].id == arange.ch || teamdata.players[i].id == arange.rh || teamdata.players[i].id == arange.oh)
            {
                if (teamdata.players[i].post == PlayerPost.L)
                {
                    res = checkarange_res.libropos;
                    return res;
                }
                if (teamdata.players[i].GetAge() > 36)
                {
                    res = checkarange_res.retiredplayer;
                    return res;
                }
            }
            else if (teamdata.players[i].id == arange.l)
            {
                if (teamdata.players[i].post == PlayerPost.L)
                {
                    for (int j = 0; j < teamdata.players.Count; j++)
                    {
                        if (teamdata.players[j].id == arange.auotl && teamdata.players[j].post == PlayerPost.L)
                        {
                            res = checkarange_res.libropos;
                            break;
                        }
                    }
                }
                if (teamdata.players[i].GetAge() > 36)
                {
                    res = checkarange_res.retiredplayer;
                    return res;
                }
            }
        }

        return res;
    }

    public arange BestArange()
    {
        List<player> MyPlayers = new();

        for (int i = 0; i < teamdata.players.Count; i++)
        {
            MyPlayers.Add(teamdata.players[i]);
        }

        arange res = new arange();
        var chosenIds = new List<string>();
        int indexres = GetBestPost(PlayerPost.S, MyPlayers, chosenIds);
        res.s = MyPlayers[indexres].id;
        chosenIds.Add(MyPlayers[indexres].id);
        
        indexres = GetBestPost(PlayerPost.WS, MyPlayers, chosenIds);
        res.lh = MyPlayers[indexres].id;
        chosenIds.Add(MyPlayers[indexres].id);
        
        indexres = GetBestPost(PlayerPost.MB, MyPlayers, chosenIds);
        res.ch = MyPlayers[indexres].id;
        chosenIds.Add(MyPlayers[indexres].id);
        
        indexres = GetBestPost(PlayerPost.WS, MyPlayers, chosenIds);
        res.rh = MyPlayers[indexres].id;
        chosenIds.Add(MyPlayers[indexres].id);
        
        indexres = GetBestPost(PlayerPost.OS, MyPlayers, chosenIds);
        res.oh = MyPlayers[indexres].id;
        chosenIds.Add(MyPlayers[indexres].id);
        
        indexres = GetBestPost(PlayerPost.L, MyPlayers, chosenIds);
        res.l = MyPlayers[indexres].id;
        chosenIds.Add(MyPlayers[indexres].id);
        
        indexres = GetBestPost(PlayerPost.MB, MyPlayers, chosenIds);
        res.auotl = MyPlayers[indexres].id;
        chosenIds.Add(MyPlayers[indexres].id);

        return res;
    }
    public int GetBestPost(PlayerPost Post, List<player> players, List<string> ignoreList)
    {
        List<int> candidates = new();
        int ans = -1;
        for (int i = 0; i < players.Count; i++)
        {
            bool ignore = false;
            for (int j = 0; j < ignoreList.Count; j++)
            {
                if (ignoreList[j] == players[i].id)
                {
                    ignore = true;
                }
            }

            if (ignore == false)
            {
                if (players[i].post == Post)
                {
                    candidates.Add(i);
                }
            }
        }

        if (candidates.Count > 0)
        {
            return candidates[UnityEngine.Random.Range(0, candidates.Count)];
        }

        for (int i = 0; i < players.Count; i++)
        {
            bool ignore = false;
            for (int j = 0; j < ignoreList.Count; j++)
            {
                if (ignoreList[j] == players[i].id)
                {
                    ignore = true;
                }
            }

            if (ignore == false)
            {
                if (Post != PlayerPost.L && players[i].post != PlayerPost.L)
                {
                    candidates.Add(i);
                }
                else if (Post == PlayerPost.L)
                {
                    candidates.Add(i);
                }
            }
        }

        if (candidates.Count == 0 && Post != PlayerPost.L)
        {
            return GetBestPost(PlayerPost.L, players, ignoreList);
        }

        return candidates[UnityEngine.Random.Range(0,candidates.Count)];
    }
}

[Serializable]
public class TeamAbit
{
    public float age;
    public float high;
    public float speed;
    public float spick;
    public float block;
    public float pass;
    public float srv;
    public float resive;
    public TeamAbit()
    {
        
    }
    
}
