// The host: registers the game's scenes and prefabs, builds the first scene, runs frames and plays typed lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    public const float Dt = 0.02f;
    const int After = 10; // frames run after each line, so answers arrive

    // Types the first scene does not hold: the match's own (MvbGamePlay).
    static readonly HashSet<string> GamePlay = new HashSet<string>
    {
        "Game_handlr", "Ball", "Hud_handler", "ButtonHandler", "CameraControll", "BallSoundCtrl", "SuporterController", "TechniqueController",
    };

    // Managers on top whose parts were moved to screens (their own object holds none): manager -> those screens, where their buttons are.
    static readonly Dictionary<GameObject, GameObject[]> Screens = new Dictionary<GameObject, GameObject[]>();

    public static void Start()
    {
        Engine.Reset();
        Scene.Windows.Clear();
        Tables.Clear();
        Screens.Clear();
        Scene.Prefab("AddedPrefabs/Ban").SetActive(false);
        Scene.Prefab("AddedPrefabs/Loading", typeof(Loading)).SetActive(false);
        Scene.Prefab("AddedPrefabs/MSG", typeof(MsgCtrl)).SetActive(false);
        Scene.Prefab("AddedPrefabs/LastVersionCtrl", typeof(LastVersionCtrl));
        Scene.Prefab("AddedPrefabs/BackMusic", typeof(MusicMenuCtrl));
        GamePlayScene.RegisterPrefabs();
        SceneManager.Register("MvbLocalization", () => new GameObject("MvbLocalization"));
        SceneManager.Register("MvbGamePlay", GamePlayScene.Build);
        Menu();
    }

    // The first scene: LoadToMain, "AddedPrefabs", the menu's managers and every window they reach.
    static void Menu()
    {
        var s = new Scene("Canvas");
        s.Add<LoadToMain>();
        s.Child(null, "AddedPrefabs");
        foreach (var t in new[] { typeof(WindowsCtrl), typeof(MainMenuCtrl), typeof(Authorization), typeof(ResourceCtrl), typeof(BackingCtrl), typeof(CafeIntent),
                // screens no field names: their menu buttons open them
                typeof(Win_Logo), typeof(Win_Stadium), typeof(WinBallEffect), typeof(Win_Ball), typeof(Win_ColorKit), typeof(Win_GameHistory),
                typeof(Win_CreateTournament), typeof(LeaderBoard_manager), typeof(WinSetting), typeof(SubMenu_MatchOnline) }
            .Concat(typeof(MainMenuCtrl).Assembly.GetTypes().Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !GamePlay.Contains(t.Name)
                && Scene.HasStaticInstance(t)).OrderBy(t => t.Name)))
            s.Single(t);
        s.Fill();
        // Windows and the menu's own parts are under MenuRoot; the sign-in screen under LoginRoot.
        var w = (WindowsCtrl)s.Single(typeof(WindowsCtrl));
        var menu = w.MenuRoot.transform;
        foreach (var g in Scene.Windows.Where(g => g.transform.parent == s.Root.transform).ToList()) g.transform.SetParent(menu, false);
        foreach (var g in new[] { w.HomeRoot, w.SideWin, w.SubmitBtn }) g.transform.SetParent(menu, false);
        Scene.Windows.InsertRange(0, new[] { w.LoginRoot, w.MenuRoot, w.HomeRoot, w.SideWin });
        // the managers stay on top; what they show is part of the menu
        foreach (var m in s.Root.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.transform.parent == s.Root.transform
                && !(c is WindowsCtrl || c is Authorization || c is LoadToMain) && !Scene.Windows.Contains(c.gameObject)).Select(c => c.transform).ToList())
        {
            Screens[m.gameObject] = new[] { menu.gameObject };
            while (m.childCount > 0) m.GetChild(0).SetParent(menu, false);
        }
        var a = (Authorization)s.Single(typeof(Authorization));
        var set = s.Single(typeof(WinSetting)).transform;
        foreach (var f in new Component[] { a.UpdateUserText, a.ChengPass_OldPass, a.ChengPass_NewPassword, a.ChengPass_Re_Password }) f.transform.SetParent(set, false);
        while (a.transform.childCount > 0) a.transform.GetChild(0).SetParent(w.LoginRoot.transform, false);
        Screens[a.gameObject] = new[] { w.LoginRoot, set.gameObject };
        Layout(s);
        s.Activate();
    }

    // What a window's tabs switch between; the training menu's nodes.
    static void Layout(Scene s)
    {
        var train = (TrainMenuDraw)s.Single(typeof(TrainMenuDraw));
        // the training steps in the order Trainctrl follows them, the reward last
        var steps = new[] { TrainLevelKey.SRV_TR, TrainLevelKey.RSV_TR, TrainLevelKey.PAS_TR, TrainLevelKey.SPK_TR, TrainLevelKey.BLK_TR, TrainLevelKey.END_TRAINING };
        for (int i = 0; i < train.Nodes.Length; i++) train.Nodes[i].gameObject.AddComponent<TrainigDrawNode>().Key = steps[i];
        var tr = (SubMenuTransfer)s.Single(typeof(SubMenuTransfer));
        Tab(tr.Mytab, 0, tr.Young.gameObject, tr.findplayer.gameObject);
        Tab(tr.Mytab, 1, tr.findplayer.gameObject, tr.Young.gameObject);
        // the leaderboard's two panels: the total list, and today's list with its gifts and my rank
        var lb = (LeaderBoard_manager)s.Single(typeof(LeaderBoard_manager));
        foreach (var p in new[] { lb.title.transform, lb.root.transform }) p.SetParent(lb.mainLeaderBoard.transform, false);
        foreach (var p in lb.DayGift.Select(t => t.transform).Concat(new[] { lb.root_dayLeaderboadr.transform, lb.MyTodayRank.transform })) p.SetParent(lb.DayLeaderBoard.transform, false);
    }
    static void Tab(MeldarioTAB tab, int i, GameObject on, GameObject off)
    {
        tab.AllActions[i].ActiveState.Add(on);
        tab.AllActions[i].DeActiveState.Add(off);
    }

    public static void Frames(int n) { for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame(Dt); }

    // One typed line; returns what it prints on standard output.
    public static string Do(string line)
    {
        line = line.Trim();
        if (line == "" || line.StartsWith("#")) return "";
        int sp = line.IndexOf(' ');
        string cmd = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
        string output = "";
        try
        {
            switch (cmd)
            {
                case "wait": Frames((int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Dt)); return "";
                case "show": output = Show(); break;
                case "quit": Application.Quit(); return "";
                case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
                case "stick":
                    var dir = (TouchStick.StickDir)Enum.Parse(typeof(TouchStick.StickDir), rest, true);
                    foreach (var tc in Object.FindObjectsOfType<TouchController>()) tc.sticks[0].dir = dir;
                    break;
                case "type": TypeText(rest); break;
                case "press": Press(rest); break;
                default: Engine.Log("[host] unknown command: " + line); return "";
            }
        }
        catch (Exception e)
        {
            Engine.Log("[host] " + line + ": " + e.Message);
        }
        Frames(After);
        return output;
    }

    // "Component.member" or "Component[i].member": the i-th active instance (an inactive one if none is active).
    // Instead of a component, an object's path as show prints it (or its end, e.g. "SubMenu_Player/S"): its component with that member.
    static (Component c, string member) Target(string spec)
    {
        int dot = spec.LastIndexOf('.');
        string name = spec.Substring(0, dot), member = spec.Substring(dot + 1);
        int index = 0, br = name.LastIndexOf('[');
        if (br >= 0 && name.EndsWith("]")) { index = int.Parse(name.Substring(br + 1).TrimEnd(']')); name = name.Substring(0, br); }
        var t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null && typeof(Component).IsAssignableFrom(x));
        var all = (t != null ? All().Select(g => g.GetComponent(t)) : All().Where(g => ("/" + Path(g.transform)).EndsWith("/" + name))
            .Select(g => g.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == g).OrderBy(c => c.GetType().GetMember(member).Length == 0).First()))
            .Where(x => x != null).ToList();
        if (all.Count == 0) throw new ArgumentException("no " + name);
        var active = all.Where(c => c.gameObject.activeInHierarchy).ToList();
        if (active.Count == 0) active = all;
        if (index >= active.Count) throw new ArgumentException("no " + name + "[" + index + "]");
        return (active[index], member);
    }

    static void TypeText(string rest)
    {
        int sp = rest.IndexOf(' ');
        var (c, field) = Target(sp < 0 ? rest : rest.Substring(0, sp));
        var f = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? throw new ArgumentException("no field " + field);
        string text = sp < 0 ? "" : rest.Substring(sp + 1);
        if (f.GetValue(c) is Slider slider) slider.value = float.Parse(text, CultureInfo.InvariantCulture);
        else ((InputField)f.GetValue(c)).text = text;
    }

    static void Press(string rest)
    {
        int sp = rest.IndexOf(' ');
        var (c, name) = Target(sp < 0 ? rest : rest.Substring(0, sp));
        string arg = sp < 0 ? null : rest.Substring(sp + 1);
        // a button may call the component or its GameObject (SetActive: a window's close button)
        object target = c;
        var m = Method(c.GetType(), name, arg) ?? Method(typeof(GameObject), name, arg) ?? throw new ArgumentException("no method " + name);
        if (m.DeclaringType == typeof(GameObject)) target = c.gameObject;
        // a button on a closed window: the menu button that opens it comes first (only the code opens anything else);
        // a manager the code switched off still answers the buttons of its screen, as in Unity
        else if (!c.gameObject.activeInHierarchy && !(Screens.TryGetValue(c.gameObject, out var screens) && screens.Any(g => g.activeInHierarchy)))
        {
            var chain = new List<GameObject>();
            for (var t = c.transform; t != null; t = t.parent) chain.Insert(0, t.gameObject);
            if (chain.Any(g => !g.activeInHierarchy && !Scene.Windows.Contains(g) && (g.transform.parent == null || g.transform.parent.gameObject.activeInHierarchy)))
                throw new ArgumentException(c.name + " is not on screen");
            Engine.Log("[host] open " + c.name);
            chain.ForEach(g => g.SetActive(true));
            Frames(1);
        }
        object[] args = arg == null ? null : new[] { Parse(arg, m.GetParameters()[0].ParameterType) };
        try { m.Invoke(target, args); }
        catch (TargetInvocationException e) { Engine.Log("[exception] " + e.InnerException); }
    }

    static MethodInfo Method(System.Type t, string name, string arg) =>
        t.GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (arg == null ? 0 : 1));

    static object Parse(string s, System.Type t)
    {
        if (t == typeof(string)) return s;
        if (t.IsEnum) return Enum.Parse(t, s, true);
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    // Root objects: the scenes' roots (those with something active) in the order they were made.
    static IEnumerable<GameObject> All()
    {
        var roots = new List<GameObject>();
        foreach (var t in Object.FindObjectsOfType<Transform>().Concat(Scene.Windows.Where(g => g != null).Select(g => g.transform)))
        {
            var r = t;
            while (r.parent != null) r = r.parent;
            if (!roots.Contains(r.gameObject)) roots.Add(r.gameObject);
        }
        return roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject).Distinct();
    }

    // The texts on screen (each active Text and filled InputField with its path), the spinner and any open message box.
    public static string Show()
    {
        var sb = new StringBuilder();
        var screens = Scene.Windows.Where(g => g != null && g.activeInHierarchy).Select(g => g.name).ToList();
        if (screens.Count > 0) sb.AppendLine("[screen] " + string.Join(", ", screens));
        foreach (var g in All().Where(g => g.activeInHierarchy))
        {
            var text = g.GetComponent<Text>()?.text ?? g.GetComponent<InputField>()?.text;
            if (!string.IsNullOrWhiteSpace(text)) sb.AppendLine(Path(g.transform) + ": " + text.Replace("\n", " / ").Replace("\r", ""));
        }
        if (Object.FindObjectsOfType<Loading>().Length > 0) sb.AppendLine("[loading]");
        foreach (var msg in Object.FindObjectsOfType<MsgCtrl>())
        {
            var buttons = new[] { ("ok", msg.btnok), ("cancel", msg.btncancel), ("close", msg.Closebtn) }.Where(b => b.Item2.gameObject.activeInHierarchy).Select(b => "[" + b.Item1 + "]");
            sb.AppendLine("[msg] " + msg.desc.text.Replace("\n", " / ").Replace("\r", "") + " " + string.Join(" ", buttons));
        }
        return sb.ToString();
    }

    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
}
