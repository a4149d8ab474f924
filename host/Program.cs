// Starts the game: builds the first scene, then plays the typed lines of standard input until it ends, "quit" or Application.Quit.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Backtory.Core.Public;
using UnityEngine;

Console.OutputEncoding = Encoding.UTF8;
// run from outside the repo: its data and cloud answers are beside this file
string repo = Path.GetDirectoryName(Path.GetDirectoryName(Here()));
if (!Directory.Exists(Engine.ResourcesRoot)) Engine.ResourcesRoot = Path.Combine(repo, "src", "Assets", "Resources");
if (!Directory.Exists(BacktoryCloudcode.Folder)) BacktoryCloudcode.Folder = Path.Combine(repo, "stubs", "Plugins", "Backtory", "cloudcode");
Game.Start();
string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
    Console.Write(Game.Do(line));

static string Here([CallerFilePath] string file = "") => file;
