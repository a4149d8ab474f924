// What the game's scenes hold beyond the generic rule (Scene.cs): data files, art folders, list sizes, templates and shapes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Tables
{
    // TextAsset fields -> src/Assets/Resources/Data/<name>.json
    public static readonly Dictionary<string, string> Data = new Dictionary<string, string>
    {
        ["MainMenuCtrl.BacePlayer"] = "BacePlayer", ["FindPlayer.source"] = "BacePlayer",
        ["MainMenuCtrl.NationalPlayer"] = "NationalPlayer", ["WinAddPlayer.NationalPlayer"] = "NationalPlayer",
        ["WinFindYoungPlayer.source"] = "YoungPlayer", ["SubMenuNationalLeuge.txt"] = "NationalTeams",
        ["MainMenuCtrl.AcList"] = "AcList", ["MainMenuCtrl.BaceLevelUp"] = "BaceLevelUp", ["MainMenuCtrl.ItemCost_txt"] = "ItemCost",
    };

    // Art lists -> every image of a Resources folder.
    public static readonly Dictionary<string, string> Art = new Dictionary<string, string>
    {
        ["ResourceCtrl.StatusIco"] = "Status", ["ResourceCtrl.logo"] = "Logo", ["ResourceCtrl.fc_Kit"] = "FcKit",
        ["ResourceCtrl.Color_Kit"] = "ColorKit", ["ResourceCtrl.RandPack"] = "RandPack", ["ResourceCtrl.ShopImage"] = "ShopImage",
        ["ResourceCtrl.Skin"] = "Skin", ["ResourceCtrl.Shose"] = "Shose", ["ResourceCtrl.Hires"] = "Hire",
        ["ResourceCtrl.BallIcon"] = "Ball", ["ResourceCtrl.BallTexture"] = "Ball", ["ResourceCtrl.BallEffect"] = "BallEffect",
        ["ResourceCtrl.ArenaIcon"] = "Arena", ["ResourceCtrl.Packs"] = "Pack",
    };

    // The order a scene lists a folder's art in (sort key; by name otherwise): logos by number; kits as home/away pairs, clubs before nations (those with a flag).
    public static readonly Dictionary<string, Func<string, string>> ArtOrder = new Dictionary<string, Func<string, string>>
    {
        ["Logo"] = n => n.PadLeft(9, '0'),
        ["FcKit"] = n => (File.Exists(Path.Combine(Engine.ResourcesRoot, "Nation-big", n.Split('_')[0] + ".png")) ? "1" : "0") + n.Replace("_H", "_0"),
    };

    // Arrays and lists a scene fills, sized as the code indexes them.
    public static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
    {
        ["Authorization.Stars"] = 4, ["Win_Attributes.LevelUpParticalObj"] = 4, ["Obj_LevelUp.BakSp"] = 3, ["Obj_LevelUp.ArrowSp"] = 2,
        ["MusicMenuCtrl.sounds"] = 2, ["SoundCtrl.Sounds1"] = 1, ["SoundCtrl.Sounds2"] = 1,
        ["PostEnergyChoseWin.btns"] = 4, ["DayMatchSelTeam.Home_AbitCount"] = 5, ["DayMatchSelTeam.Away_AbitCount"] = 5,
        ["RankObjDraw.rankback"] = 4, ["LeaderBoard_manager.DayGift"] = 5, ["TrainMenuDraw.Nodes"] = 6,
        ["LineUpShow.Players"] = 7, ["DayMatchGift.Stars"] = 5, ["MeldarioTAB.AllActions"] = 4,
    };

    // Project components that are parts of a window (each field gets its own); any other project component is the scene's one.
    public static readonly HashSet<string> Widgets = new HashSet<string>
    {
        "MeldarioMultiLanguageClient", "PlayerCardDraw", "SoundCtrl", "MeldarioTAB", "MyClubeObj", "MyClubeNode", "PreMathObj",
        "RandPackObj", "RankObjDraw", "LevelUpCardDraw", "LevelUp_EnergyPack", "LeftMenuButton", "LevelUpObjDraw",
    };

    // Parts that start hidden until the code shows them (panels: listed as screens when shown).
    public static readonly HashSet<string> Hidden = new HashSet<string> { "Local_offer.OfferRoot", "BuyCtrl.msgnotapp", "Authorization.Stars[]", "MainMenuCtrl.AchivmentInf" };

    // Parts a window keeps inside another of its parts (shown and hidden with it): the part's field -> the fields inside it.
    public static readonly Dictionary<string, string[]> Inside = new Dictionary<string, string[]>
    {
        ["Win_Attributes.InjuriWin"] = new[] { "InjuriLeftTime", "InjuriCost" }, ["Win_Attributes.RecoveryStmainaWin"] = new[] { "FillCoin" },
        ["Win_Attributes.CarftObj"] = new[] { "noplayerForCraft", "Root_PlayerCraft", "CraftedCard" },
        ["Win_Attributes.LevelUpObj"] = new[] { "ApplayTxt", "NowLevel", "NextLevel", "LevelUpCost", "Pack" }, ["RandPackObj.Card"] = new[] { "cunttxt" },
        ["Local_offer.OfferRoot"] = new[] { "Offer1", "Offer2", "PCD", "Cost_txt", "OfferTime" }, ["Local_offer.IcoRoot"] = new[] { "IcoTime" },
    };

    // Windows a window's field names that open on their own (not inside that window).
    public static readonly HashSet<string> Popups = new HashSet<string> { "CoathHelp.Win_AddPlayer" };

    // Components a scene object carries beside the one the code names (read with GetComponent on itself).
    public static readonly Dictionary<Type, Type[]> Companions = new Dictionary<Type, Type[]>
    {
        [typeof(Button)] = new[] { typeof(Image) }, [typeof(MeldarioMultiLanguageClient)] = new[] { typeof(Text) },
        [typeof(BackingCtrl)] = new[] { typeof(Button) }, [typeof(SoundCtrl)] = new[] { typeof(AudioSource) },
        [typeof(MusicMenuCtrl)] = new[] { typeof(AudioSource) }, [typeof(RandPackObj)] = new[] { typeof(Image), typeof(Button), typeof(Animator) },
        [typeof(LevelUp_EnergyPack)] = new[] { typeof(Button) }, [typeof(Win_Attributes)] = new[] { typeof(SoundCtrl) },
        [typeof(NationNode)] = new[] { typeof(Image) },
    };

    // Children the code finds by name or index (key: the field for the object made for it).
    public static readonly Dictionary<string, Action<Scene, GameObject>> Shape = new Dictionary<string, Action<Scene, GameObject>>
    {
        ["DayMatchSelTeam.Home_AbitCount[]"] = Abit, ["DayMatchSelTeam.Away_AbitCount[]"] = Abit, ["Win_Attributes.fill[]"] = Abit,
        ["TrainMenuDraw.Nodes[]"] = (s, g) => { s.Child(g, "L").AddComponent<Image>(); s.Child(g, "T"); },
        ["Win_ListTournament.CreateBtn"] = (s, g) => s.Child(g, "inf"),
    };
    static void Abit(Scene s, GameObject g)
    {
        s.Child(g, "Name");
        s.Child(g, "Value").AddComponent<Text>();
        s.Child(s.Child(g, "Bar"), "Fill").AddComponent<Image>();
    }

    // Fields a scene sets with more than an empty object: list-item templates (the prefab the window copies), and lists of items.
    public static readonly Dictionary<string, Func<Scene, GameObject, object, object>> Custom = new Dictionary<string, Func<Scene, GameObject, object, object>>
    {
        ["MyClube_Sel_node.ArenaObj"] = TemplateOf<MyClubeObj>(), ["MyClube_Sel_node.BallObj"] = TemplateOf<MyClubeObj>(),
        ["MyClube_Sel_node.LogoObj"] = TemplateOf<MyClubeObj>(), ["MyClube_Sel_node.EffectObj"] = TemplateOf<MyClubeObj>(), ["MyClube_Sel_node.KitObj"] = TemplateOf<MyClubeObj>(), ["Win_Arnge.Obj"] = Template<PlayerCardDraw>(),
        ["SubMenu_TornumnetMatch.ObjDraw"] = Template<TorurmntMatchObj>(), ["SubMenu_Tournament.ObjDraw"] = Template<MyTournamentObj>(),
        ["SubMenu_Table.objdraw"] = Template<Tournament_Table>(), ["NationalLegue_Day.ObjDraw"] = Template<DayMatchObj>(),
        ["SubMenu_TornumnetReward.objdraw"] = Template<Tournament_reward_obj>(), ["LevelUpObjDraw.Obj"] = Template<Obj_LevelUp>(),
        ["LeaderBoard_manager.list"] = Template<RankObjDraw>(), ["WinAddPlayer.Obj"] = Template<PlayerCardDraw>(),
        ["Tournament_ResultsCtrl.objDraw"] = Template<ResultsObj>(), ["FindPlayer.Obj"] = Template<BuyPlayerObj>(),
        ["SubMenu_Player.Obj"] = Template<PlayerCardDraw>(), ["PreMatch.HomeR_Obj"] = Template<PreMatchSubObj>(),
        ["PreMatch.HomeG_Obj"] = Template<PreMatchSubObj>(), ["PreMatch.AwayR_Obj"] = Template<PreMatchSubObj>(),
        ["PreMatch.AwayG_Obj"] = Template<PreMatchSubObj>(), ["Win_ListTournament.Obj"] = Template<TournamentListObj>(),
        ["WinFindYoungPlayer.Obj"] = Template<BuyPlayerObj>(), ["Win_GameHistory.Obj"] = Template<GameHistoryObj>(),
        ["Win_Attributes.PlyaerCarfObj"] = Template<PlayerCardDraw>(), ["Win_NewYear.Obj"] = Template<PlayerCardDraw>(),
        ["Win_TournamentInf.Obj"] = Template<InInfoListObj>(),
        // set by LoadToMain from the AddedPrefabs it makes
        ["WindowsCtrl.loading"] = None, ["WindowsCtrl.msgctrl"] = None, ["MainMenuCtrl.Last_Version_Ctrl"] = None, ["MainMenuCtrl.BanObj"] = None,
        // one shop item per SKU, one flag per nation, one energy pack per card type
        // (goods are bought once; the ALL pack holds the club goods)
        ["SubMenu_Shop.AllItem"] = (s, g, v) => Enum.GetValues<ShopSKU>().Select(k => { var i = s.Add<ShopItem>(g); i.name = k.ToString(); i.SKU = k;
            i.OnePurchase = k >= ShopSKU.Arena; i.InAllPack = k >= ShopSKU.Arena && k < ShopSKU.ALL; return i; }).ToList(),
        ["FindPlayer.AllNationNode"] = (s, g, v) => Scene.Files("Nation-big").Select(n => { var c = s.Add<NationNode>(g); c.name = n; return c; }).ToList(),
        ["PostEnergyChoseWin.MyPack"] = (s, g, v) => Enumerable.Range(0, 4).Select(i => { var p = s.Add<RandPackObj>(g); p.name = "MyPack" + i; p.PackNum = i; return p; }).ToArray(),
        // the player's card that animates, and the pack the attributes window applies
        ["Win_Attributes.PL"] = (s, g, v) => { var c = s.Add<PlayerCardDraw>(g); c.name = "PL"; c.gameObject.AddComponent<Animator>(); return c; },
        ["Win_Attributes.Pack"] = (s, g, v) => { var p = s.Add<LevelUp_EnergyPack>(g); p.name = "Pack"; p.Clickable = true; return p; },
        // where a picker's locked ranges start in its art list (13 club kits, then 9 + 9 nation kits for shop points; 30 free logos, 2 for shop points, then the logo pack)
        ["Win_FcKit.NationKit_Start_Index"] = (s, g, v) => 26, ["Win_FcKit.shoppointkit1_Start_Index"] = (s, g, v) => 26, ["Win_FcKit.shoppointkit2_Start_Index"] = (s, g, v) => 44,
        ["Win_Logo.StartshoppointlogoID"] = (s, g, v) => 30, ["Win_Logo.StartLogoPackID"] = (s, g, v) => 32,
        ["PostEnergyChoseWin.Packs"] = (s, g, v) => Enum.GetValues<CardType>().Select(t => { var p = s.Add<LevelUp_EnergyPack>(g); p.name = "Pack" + t; p.Type = t; return p; }).ToList(),
    };

    static object None(Scene s, GameObject g, object v) => null;
    static readonly Dictionary<Type, GameObject> templates = new Dictionary<Type, GameObject>();
    public static void Clear() => templates.Clear();
    static Func<Scene, GameObject, object, object> Template<T>() where T : Component => (s, g, v) =>
        templates.TryGetValue(typeof(T), out var p) ? p : templates[typeof(T)] = Scene.Prefab("host/" + typeof(T).Name, typeof(T));
    static Func<Scene, GameObject, object, object> TemplateOf<T>() where T : Component => (s, g, v) => ((GameObject)Template<T>()(s, g, v)).GetComponent<T>();
}
