/*
 * Runs the resolution module as a playing build at the screen height given as the first argument,
 * then prints the best tier, the reference ratio and the config's current tier data.
 */
using System;
using UnityEngine;

namespace BelmeZa.Example
{
    // Plays the engine's part as a player build: dotnet run -- HEIGHT
    public static class Program
    {
        public static void Main(string[] aArgs)
        {
            Application.isPlaying = true;
            Screen.height = int.Parse(aArgs[0]);

            IResolutionManager lManager = new ResolutionManager();
            Console.WriteLine(string.Format("best: {0}", lManager.BestResolution));
            Console.WriteLine(string.Format("ratio: {0}", lManager.CurrentResolutionRefRatio));
            Console.WriteLine(string.Format("current: {0}", ResolutionIglooConfig.CurrentResolutionData));
        }
    }
}
