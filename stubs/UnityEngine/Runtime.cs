// A plain stand-in for the Unity engine: the screen, clock, input and application state. The
// engine's part (a test or the example) sets the fields that the engine would.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 960;
        public static int height = 640;
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1f;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static Vector3 acceleration;
    }

    /// <summary>
    /// Loading a scene and opening a URL are only reported on standard output.
    /// </summary>
    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        public static void LoadLevel(string name)
        {
            Console.WriteLine("LoadLevel " + name);
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        // max is never returned.
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * random.NextSingle();
        }
    }
}
