// Starts the game: builds the first scene, then plays the typed lines of standard input until it ends, "quit" or Application.Quit.
using System;
using System.Text;
using UnityEngine;

Console.OutputEncoding = Encoding.UTF8;
Game.Start();
string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
    Console.Write(Game.Do(line));
