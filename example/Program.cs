// Starts the game as the Unity player would: scene 0 first, then one command a line from
// standard input (see README). Options: --seed N, --data DIR (persistentDataPath).
using System;
using StandIn;
using UnityEngine;

namespace Example
{
    static class Program
    {
        static void Main(string[] args)
        {
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--seed") Host.Seed = int.Parse(args[i + 1]);
                else if (args[i] == "--data") Host.DataPath = args[i + 1];
            }
            Scenes.Register();
            Host.Start();
            string line;
            while (!Host.Quit && (line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "" || line.StartsWith("#")) continue;
                Host.Out.WriteLine("> " + line.Trim());
                Commands.Run(line);
            }
            // The end of the input closes the game, as a player closing it would.
            if (!Host.Quit) Application.Quit();
        }
    }
}
