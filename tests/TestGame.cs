// Starts the host's game in-process for a test, in its own prefs, accounts and cloud-code folders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;
using Backtory.Core.Public;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TestGame
{
    public readonly List<string> Log = new List<string>();
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "vv-test-" + Guid.NewGuid().ToString("N"));
    static readonly string Root = Path.GetDirectoryName(Path.GetDirectoryName(Here()));
    static readonly string Answers = Path.Combine(Root, "stubs", "Plugins", "Backtory", "cloudcode");
    static string Here([CallerFilePath] string path = "") => path;

    // answers: cloud function name -> the body its file holds for this test (the default folder's plain answers otherwise).
    public TestGame(string prefs = "{}", Dictionary<string, string> answers = null)
    {
        Directory.CreateDirectory(Dir);
        string cloud = Path.Combine(Dir, "cloudcode");
        Directory.CreateDirectory(cloud);
        foreach (var f in Directory.GetFiles(Answers)) File.Copy(f, Path.Combine(cloud, Path.GetFileName(f)));
        foreach (var a in answers ?? new Dictionary<string, string>()) File.WriteAllText(Path.Combine(cloud, a.Key + ".json"), a.Value);
        BacktoryCloudcode.Folder = cloud;
        BacktoryUser.AccountsFile = Path.Combine(Dir, "accounts.json");
        File.WriteAllText(Path.Combine(Dir, "prefs.json"), prefs);
        PlayerPrefs.FilePath = Path.Combine(Dir, "prefs.json");
        Engine.ResourcesRoot = Path.Combine(Root, "src", "Assets", "Resources");
        Game.Start();
        Engine.Log = Log.Add;
        Game.Do("wait 3");
    }

    // A signed-in player whose profile the stand-in serves.
    public static TestGame SignedIn(Dictionary<string, string> answers = null) => new TestGame("{\"IsLogin\": 1}", answers);

    // The default profile answer changed by edit, with other answers beside it.
    public static Dictionary<string, string> Profile(Action<JsonNode> edit, Dictionary<string, string> answers = null)
    {
        var n = JsonNode.Parse(File.ReadAllText(Path.Combine(Answers, "get_user_profile_V2.json")));
        edit(n);
        answers ??= new Dictionary<string, string>();
        answers["get_user_profile_V2"] = n.ToJsonString();
        return answers;
    }

    public string Do(params string[] lines) => string.Concat(lines.Select(Game.Do));
    public string Show() => Game.Do("show");
    public string[] Calls(string fn) => Log.Where(l => l.StartsWith("[cloudcode] " + fn + " ")).ToArray();
    // The JSON a cloud function was called with, the one call made to it.
    public JsonNode Sent(string fn) => JsonNode.Parse(Assert.Single(Calls(fn)).Substring(("[cloudcode] " + fn + " ").Length));
    public string[] Errors() => Log.Where(l => l.StartsWith("[exception]") || l.StartsWith("[error]")).ToArray();
}
