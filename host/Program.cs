// The start: stands in for the engine's player. It applies the settings, registers the scene
// builders, loads scene 0, runs one frame and then hands each line of standard input to Commands.
using System;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Config.Apply();
            Scenes.Register();
            EngineLoop.Start(0);
            EngineLoop.Frame();

            string line;
            bool quit = false;
            while (!quit && (line = Console.ReadLine()) != null)
            {
                string output = Commands.Run(line);
                if (!string.IsNullOrEmpty(output))
                    Console.WriteLine(output);
                quit = Commands.QuitRequested;
            }
            // End of input behaves like quit.
            if (!quit)
                Commands.Run("quit");
            Console.Out.Flush();
            return 0;
        }
    }
}
