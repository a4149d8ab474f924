// Builds the MvbGamePlay scene (court, net, zones, camera, Game_handlr) and registers the prefabs the match loads.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class GamePlayScene
{
    // technique: name, height of its action point, Anim_Len (start of the animation to the touch)
    static readonly (string Name, float Y, float Len)[] Techniques =
    {
        ("JumpSRV", 3.2f, 1f), ("WaveSrv", 2.6f, 0.8f), ("Rsv_Middle", 0.9f, 0.3f), ("Rsv_Down", 0.5f, 0.3f), ("Rsv_Up", 1.6f, 0.3f),
        ("RSV_Middle_FW", 0.9f, 0.4f), ("Pass_Down", 1.5f, 0.3f), ("Pass_Up", 2.2f, 0.4f), ("Spk_Up", 2.8f, 0.4f), ("Spk_Jump", 3.2f, 0.7f), ("Block", 3f, 0.7f)
    };
    const string Words = "start_1 start_2 start_3_1 start_5 start_55 start_4_1 start_13 start_10 start_8 start_7 OUT_SRV_0 OUT_SRV_1 OUT_SRV_3 OUT_SRV_4 " +
        "OUT_SRV_5 OUT_SRV_6 OUT_SRV_7 P_SRV_0 P_SRV_1 Point_SRV_0 Point_SRV_1 Point_SRV_2 Point_SRV_3 Point_SRV_4 Point_SRV_5 Point_SRV_6 Point_SRV_7 " +
        "SEND_SRV_0 SEND_SRV_1 SEND_SRV_2 BAD_RSV_0 BAD_RSV_1 GOD_RSV_0 GOD_RSV_1 GOD_RSV_2 TRUE_RSV_0 TRUE_RSV_1 GOD_PASS_1 GOD_PASS_2 GOD_PASS_3 " +
        "PASS_0 PASS_1 PASS_2 PAYP_PASS_0 PAYP_PASS_1 SPEED_PASS_0 SPEED_PASS_1 SPEED_PASS_2 SIDE_PASS_0 LOW_PASS_1 GOOD_SPK_2 FAST_SPK_0 FAST_SPK_1 " +
        "FAST_SPK_2 JAKHALI_SPK_0 JAKHALI_SPK_1 JAKHALI_SPK_2 SLOW_SPK_0 SPK_0 BLK_0 BLK_1 BLK_2 BLK_3 BLK_4 BLK_5 BLK_6 GOD_BLK_0 GOD_BLK_1 GOD_BLK_2 " +
        "GOD_BLK_3 GOD_BLK_4 END_0 END_1 END_2 END_3 IN_0 IN_1 IN_2 OUT_0 OUT_1 Fail_0 Fail_1 Fail_2 Fail_3 Fail_4";

    public static void Build()
    {
        GameObject Root = new GameObject("GamePlayRoot");
        Root.SetActive(false);
        Box("Court", Root, 0, -0.5f, 0, 40, 1, 30);
        Box("Out", Root, 16, 10, 0, 1, 20, 30); Box("Out", Root, -16, 10, 0, 1, 20, 30);
        Box("Out", Root, 0, 10, 12, 40, 20, 1); Box("Out", Root, 0, 10, -12, 40, 20, 1);
        Box("UnderTor", Root, 0, 0.5f, 0, 0.1f, 1, 10).isTrigger = true;
        ArenaChenger Arena = Obj("Arena", Root.transform).AddComponent<ArenaChenger>();
        Arena.TorColid = Box("TOR", Root, 0, 1.74f, 0, 0.1f, 1.38f, 10);
        Arena.Arenas = new[] { Obj("1", Arena.transform), Obj("2", Arena.transform), Obj("3", Arena.transform) };
        CameraControll Cam = Add<CameraControll>(Obj("Camera", Root.transform));
        Cam.Cam.transform.position = new Vector3(0, 6, -18);
        Cam.ASRV.position = new Vector3(-14, 4, -3); Cam.BSRV.position = new Vector3(14, 4, 3);
        Cam.ARSV.position = new Vector3(-4, 6, -16); Cam.BRSV.position = new Vector3(4, 6, -16);
        Cam.APAS.position = new Vector3(-3, 6, -18); Cam.BPAS.position = new Vector3(3, 6, -18);
        ExtrnalBall ExBall = Add<ExtrnalBall>(Obj("ExBall", Root.transform));
        ExBall.FakeBall.localPosition = new Vector3(0, 3.2f, 0.5f);
        GameObject Rep = Obj("Reporter", Root.transform);
        Rep.AddComponent<AudioSource>();
        Rep.AddComponent<Reporter>().MyRep.All_Word_Sound = Array.ConvertAll(Words.Split(' '), W => new AudioClip { name = W, length = 0.5f });

        GameObject G = new GameObject("Game_handlr");
        G.SetActive(false);
        Game_handlr H = G.AddComponent<Game_handlr>();
        H.GamePlayBalanceCtrl = new GamePlayBalance { MoveCtrl = new MovmentCtrl(), STMCtrl = new StaminaCtrl() };
        H.ZoneA = Zone("ZoneA", Root, 1);
        H.ZoneB = Zone("ZoneB", Root, -1);
        H.Arena_Chenger = Arena;
        H.ExBall = ExBall;
        H.GamePlayRoot = Root;
        H.GamePlayLoading = Obj("GamePlayLoading", Root.transform).AddComponent<Canvas>();
        G.SetActive(true);
    }

    public static void RegisterPrefabs()
    {
        Team();
        Ball();
        Hud();
        GameObject D = Prefab("Daynamic-HUD");
        Add<Hud_handler>(D);
        GameObject T = Prefab("TechniqueController");
        TechniqueController TC = T.AddComponent<TechniqueController>();
        foreach (var t in Techniques)
        {
            Obj(t.Name, T.transform, 0, t.Y, 0);
            TC.Allteqnique.Add(new Technique { Technique_Name = t.Name, Anim_Len = t.Len, Technique_Rotation = t.Name.Contains("SRV") || t.Name.Contains("Srv") || t.Name == "Block" ? Player_Rotition_mode.lookForward : Player_Rotition_mode.ActionManagerAngle });
        }
        GameObject S = Prefab("AreanaSoundEffect");
        Add<SuporterController>(S).Sounds = Clips("MyTeam", "MyTeam_Final", "OppTeam", "OppTeam_Final", "Jav");
        GameObject Soot = Obj("Soot", S.transform);
        Soot.AddComponent<AudioSource>();
        Add<SoundCtrl>(Soot);
    }

    // court A (x<0) looking at the net; s = -1 turns a point half a round for court B
    static ZoneManager Zone(string Name, GameObject Root, int s)
    {
        ZoneManager Z = Obj(Name, Root.transform).AddComponent<ZoneManager>();
        Transform P(string n, float x, float z, Transform parent = null) => Obj(n, parent ?? Z.transform, -s * x, 0, s * z).transform;
        float[,] Srv = { { 6.5f, -3 }, { 2.5f, -3 }, { 2.5f, 0 }, { 2.5f, 3 }, { 6.5f, 3 }, { 6.5f, 0 } };
        float[,] Att = { { 1.2f, -1 }, { 3.5f, -3.8f }, { 3f, 0 }, { 3.5f, 3.8f }, { 7f, -1.5f }, { 6.5f, 1 } };
        for (int i = 0; i < 6; i++)
        {
            Z.Send_Srv_Pos[i] = P("Send_Srv_Pos" + i, Srv[i, 0], Srv[i, 1]);
            Z.Attack[i] = P("Attack" + i, Att[i, 0], Att[i, 1]);
        }
        Z.SRVPos = P("SRVPos", 10, -2.5f);
        float[][,] Rsv = { new float[,] { { 1.2f, -1.5f }, { 5.5f, -3 }, { 2.5f, 0.5f }, { 5.5f, 3 }, { 7.5f, 1.5f }, { 7, -1 } },
                           new float[,] { { 1.2f, -1.5f }, { 6, -3.2f }, { 2f, 1 }, { 4.5f, 3.2f }, { 7.5f, 0 }, { 6.5f, 1.5f } } };
        Z.Resive_Srv_Pos = new Transform[Rsv.Length];
        for (int f = 0; f < Rsv.Length; f++)
        {
            Z.Resive_Srv_Pos[f] = Obj("Resive_Srv_Pos" + f, Z.transform).transform;
            for (int i = 0; i < 6; i++) P("Pos" + i, Rsv[f][i, 0], Rsv[f][i, 1], Z.Resive_Srv_Pos[f]);
        }
        for (int i = 0; i < 9; i++)         //targets of the other side's spike, as its attacker sees them: 0-2 near the net, 6-8 deep
        {
            float x = 2 + 3 * (i / 3), z = 3.5f - 3.5f * (i % 3);
            Z.FS[i] = Obj("FS" + i, Z.transform, -s * x, 0, z).transform;
            Obj("Safe", Z.FS[i], s * (x - 4.5f) * 0.35f, 0, -z * 0.35f);
        }
        Z.FP = P("FP", 1, 0.5f); Z.LP = P("LP", 1, 3.5f); Z.RP = P("RP", 1, -3.5f); Z.BP = P("BP", 4.5f, -0.5f);
        Z.Center = P("Center", 1.5f, 0.8f); Z.Center2 = P("Center2", 1.5f, -0.8f);
        Z.forward = s > 0 ? 90 : 270;
        Z.side = s > 0 ? 0 : 180;
        GameObject B = Obj("My_Blk_Place_Ctrl", Z.transform, -s * 0.7f, 0, 0);
        Z.My_Blk_Place_Ctrl = B.AddComponent<My_Blk_Place_Ctrl>();
        Z.My_Blk_Place_Ctrl.RightPlce = P("RightPlce", 0, -1.2f, B.transform);
        Z.My_Blk_Place_Ctrl.CenterPlce = P("CenterPlce", 0, 0, B.transform);
        Z.My_Blk_Place_Ctrl.LeftPlce = P("LeftPlce", 0, 1.2f, B.transform);
        return Z;
    }

    static void Team()
    {
        GameObject T = Prefab("Team");
        Team_handler TH = T.AddComponent<Team_handler>();
        TH.MyTeam = new GamePlay_Team();
        TH.TeamData = new teamdata();
        TH.Show_Srv_Fall_Pos = Obj("Show_Srv_Fall_Pos", T.transform);
        T.AddComponent<Team_Game_Arange>();
        for (int i = 1; i <= 7; i++)
        {
            GameObject P = Obj("P" + i, T.transform);
            P.AddComponent<Rigidbody>().isKinematic = true;
            Animator A = P.AddComponent<Animator>();
            foreach (var t in Techniques)
            {
                if (t.Name.Contains("SRV") || t.Name.Contains("Srv"))
                    A.AddStateEvent(t.Name, "SendServTime", t.Len);
                else if (t.Name == "Block")
                    for (int l = 1; l <= 5; l++)
                    {
                        A.AddStateEvent("Block" + l, "Block_Collide_State", 0.2f, 1);
                        A.AddStateEvent("Block" + l, "Block_Collide_State", t.Len + 0.1f * l, 0);
                        A.AddStateEvent("Block" + l, "Endtechnique", t.Len + 0.1f * l + 0.1f);
                    }
                else
                {
                    A.AddStateEvent(t.Name, "Hand_Collide_State", Mathf.Max(0, t.Len - 0.25f), 1);
                    A.AddStateEvent(t.Name, "Hand_Collide_State", t.Len + 0.25f, 0);
                }
                if (t.Name != "Block") A.AddStateEvent(t.Name, "Endtechnique", t.Len + 0.35f);
            }
            A.AddStateEvent("NotSpk", "Endtechnique", 0.5f);
            foreach (string S in new[] { "Idle", "Happy", "Angry", "IDL_RSV_SRV" })    //out of an action the hands and the block are off
            {
                A.AddStateEvent(S, "Hand_Collide_State", 0, 0);
                A.AddStateEvent(S, "Block_Collide_State", 0, 0);
            }
            A.AddStateEvent("Happy", "LookBall", 1.5f);
            A.AddStateEvent("Angry", "LookBall", 1.5f);
            Player_Handler PH = Add<Player_Handler>(P);
            PH.Play_data = new GamePlay_Player();
            PH.Play_data.Appearance_ctrl.Body = Obj("Body", P.transform).AddComponent<MeshRenderer>();
            PH.Play_data.Appearance_ctrl.Body.materials = new[] { new Material(), new Material(), new Material() };
            PH.Play_data.Appearance_ctrl.Hires = new Renderer[] { Obj("Hire1", P.transform).AddComponent<MeshRenderer>(), Obj("Hire2", P.transform).AddComponent<MeshRenderer>(), Obj("Hire3", P.transform).AddComponent<MeshRenderer>() };
            P.AddComponent<Player_Move>();
            P.AddComponent<Player_Anim_ctrl>().anim = A;
            BoxCollider Hand = Box("Hand", P, 0, 1.9f, 0, 0.6f, 0.8f, 0.6f);
            Hand.isTrigger = true;
            Hand.enabled = false;
            Box("BLK", P, 0, 2.9f, 0.45f, 1.2f, 1f, 0.3f).enabled = false;
            if (i == 7) P.SetActive(false);         //بازیکن ذخیره
        }
    }

    static void Ball()
    {
        GameObject B = Prefab("Ball");
        Rigidbody R = B.AddComponent<Rigidbody>();
        R.isKinematic = true;
        B.AddComponent<SphereCollider>().radius = 0.11f;
        MeshRenderer M = B.AddComponent<MeshRenderer>();
        B.AddComponent<AudioSource>();
        Ball Ba = B.AddComponent<Ball>();
        Ba.MyRig = R;
        Ba.MyRendere = M;
        Ba.Effect = new[] { Obj("1", B.transform), Obj("2", B.transform), Obj("3", B.transform) };
        foreach (GameObject E in Ba.Effect) { E.AddComponent<ParticleSystem>(); E.SetActive(false); }
        Add<BallSoundCtrl>(B);
    }

    static void Hud()
    {
        GameObject U = Prefab("HUD");
        U.AddComponent<Canvas>();
        ButtonHandler BH = U.AddComponent<ButtonHandler>();
        BH.Buttons = Obj("Buttons", U.transform);
        BH.Button1 = Obj("Button1", BH.Buttons.transform); BH.Button1.AddComponent<Button>();
        BH.Button2 = Obj("Button2", BH.Buttons.transform); BH.Button2.AddComponent<Button>();
        BH.Button3 = Obj("Button3", BH.Buttons.transform); BH.Button3.AddComponent<Button>();
        BH.movectrl = Obj("Stick", U.transform).AddComponent<TouchController>();
        GameObject Names = Obj("Static-HUD", U.transform);
        for (int i = 1; i <= 7; i++) Obj("P" + i, Names.transform).AddComponent<Text>();
        BH.ScoreBoard = Add<ScoreBoard>(Obj("ScoreBoard", U.transform));
        BH.LineUpCtrl = Add<LineUpShow>(Obj("LineUp", U.transform));
        BH.LineUpCtrl.Players = new PlayerCardDraw[7];
        for (int i = 0; i < 7; i++) BH.LineUpCtrl.Players[i] = Add<PlayerCardDraw>(Obj("Card" + i, BH.LineUpCtrl.PlayRoot.transform));
        BH.Puse_Menu = Obj("PuseMenu", U.transform).AddComponent<PuseMenu>();
        foreach (var (B, T) in new[] { ("Btn1", "ادامه"), ("Btn2", "تنظیمات"), ("Btn3", "ترک بازی") }) Obj(B, BH.Puse_Menu.transform).AddComponent<Text>().text = T;
        BH.Puse_Menu.gameObject.SetActive(false);
        BH.EndSet = Add<EndSet>(Obj("EndSet", U.transform));
        BH.EndSet.gameObject.SetActive(false);
        BH.PuseBtn = Obj("PuseBtn", U.transform).AddComponent<Button>();
        BH.SkipTrainBtn = Obj("SkipTrainBtn", U.transform).AddComponent<Button>();
        BH.ResultShow = Add<TrainingActionRes>(Obj("ResultShow", U.transform));
        BH.TrainCoath = Obj("TrainCoath", U.transform);
        BH.TrainCoath.AddComponent<Animator>();
        foreach (TrainLevelKey K in new[] { TrainLevelKey.SRV_TR, TrainLevelKey.RSV_TR, TrainLevelKey.PAS_TR, TrainLevelKey.SPK_TR, TrainLevelKey.BLK_TR })
        {
            TrainigMsg TM = Obj("Train_" + K, U.transform).AddComponent<TrainigMsg>();
            TM.Key = K;
            for (int p = 0; p < 2; p++) Obj("Page" + p, TM.transform).AddComponent<Text>().text = K + " " + p;
            TM.gameObject.SetActive(false);
            BH.AllTrain.Add(TM);
        }
    }

    static GameObject Prefab(string Name)
    {
        GameObject G = new GameObject(Name);
        Resources.Register("AddedPrefabs/GamePlay/" + Name, G);
        return G;
    }
    static GameObject Obj(string Name, Transform Parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject G = new GameObject(Name);
        G.transform.SetParent(Parent, false);
        G.transform.localPosition = new Vector3(x, y, z);
        return G;
    }
    static BoxCollider Box(string Tag, GameObject Parent, float x, float y, float z, float sx, float sy, float sz)
    {
        GameObject G = Obj(Tag, Parent.transform);
        G.tag = Tag;
        BoxCollider C = G.AddComponent<BoxCollider>();
        C.center = new Vector3(x, y, z);
        C.size = new Vector3(sx, sy, sz);
        return C;
    }
    static AudioClip[] Clips(params string[] Names) => Array.ConvertAll(Names, N => new AudioClip { name = N });

    // adds T and gives each of its empty engine-typed fields a fresh child object (clip arrays one clip), as the scene would
    static T Add<T>(GameObject G) where T : Component
    {
        T C = G.AddComponent<T>();
        foreach (FieldInfo F in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = F.FieldType;
            if (F.GetValue(C) is UnityEngine.Object O && O != null || F.GetValue(C) is Array || t.Assembly != typeof(GameObject).Assembly && !t.IsArray) continue;
            if (t == typeof(GameObject)) F.SetValue(C, Obj(F.Name, G.transform));
            else if (t == typeof(Transform)) F.SetValue(C, Obj(F.Name, G.transform).transform);
            else if (typeof(Component).IsAssignableFrom(t)) F.SetValue(C, Obj(F.Name, G.transform).AddComponent(t));
            else if (t == typeof(AudioClip[])) F.SetValue(C, Clips(F.Name));
        }
        return C;
    }
}
