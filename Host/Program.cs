// The start: does Unity's part for the game's scripts. It runs the engine stand-in's frame loop at
// 60 frames a second of game time, for the number of frames given (default 600), then stops.
using System;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public const float FrameTime = 1f / 60f;

        public static int Main(string[] args)
        {
            int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
            for (int i = 0; i < frames; i++)
            {
                EngineLoop.Frame(FrameTime);
            }
            Console.WriteLine("Ran {0} frames ({1:F1} s of game time).", Time.frameCount, Time.time);
            return 0;
        }
    }
}
