// Stand-in for Unity's player (the host program): runs the engine stand-in's frame loop over the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// dotnet run --project player -- [frames=N] [Name=value ...]
    /// Builds the scene (Scene.Create) and runs frames until Application.Quit, or N frames when
    /// frames=N is given. Without frames=N the frames are paced to real time, as on a device.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int frames = -1;
            List<string> settings = new List<string>();
            foreach (string arg in args)
            {
                if (arg.StartsWith("frames=", StringComparison.Ordinal))
                    frames = int.Parse(arg.Substring("frames=".Length));
                else
                    settings.Add(arg);
            }

            Scene.Create(settings.ToArray());

            int run;
            if (frames >= 0)
            {
                run = EngineLoop.Run(frames);
            }
            else
            {
                EngineLoop.Paced = true;
                run = 0;
                while (!EngineLoop.QuitRequested)
                    run += EngineLoop.Run(1);
            }
            Console.WriteLine("player: {0} frames run{1}", run, EngineLoop.QuitRequested ? ", quit" : "");
            return 0;
        }
    }
}
