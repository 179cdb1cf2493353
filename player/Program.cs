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
    /// Lines typed on standard input play the device's part (Device) before the next frame.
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
            Device device = new Device();

            EngineLoop.Paced = frames < 0;
            int run = 0;
            while ((frames < 0 || run < frames) && !EngineLoop.QuitRequested)
            {
                device.Play();
                run += EngineLoop.Run(1);
            }
            Console.WriteLine("player: {0} frames run{1}", run, EngineLoop.QuitRequested ? ", quit" : "");
            return 0;
        }
    }
}
