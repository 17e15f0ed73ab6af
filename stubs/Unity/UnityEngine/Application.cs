// Stand-in for Unity's UnityEngine.Application, Screen and RuntimePlatform: an Android phone of 1280 x 720 pixels
// (about 5 inches, 294 dpi). persistentDataPath is the folder of the setting GAME_DATA_DIR (default ./data), created
// when asked for; OpenURL only logs the address.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16
    }

    public static class Application
    {
        public static bool isEditor => false;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isMobilePlatform => true;
        public static string bundleIdentifier => "com.example.dronewars";
        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "./data" : dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void OpenURL(string url) => Engine.Log?.Invoke("OpenURL: " + url);

        public static void Quit()
        {
            Engine.Log?.Invoke("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static float dpi => 294f;
        public static bool fullScreen { get; set; } = true;
    }
}
