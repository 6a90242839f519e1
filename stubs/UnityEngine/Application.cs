// Stand-in for UnityEngine.Application and RuntimePlatform (engine not available here): the Android player.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public class Application
    {
        static string s_Persistent;

        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isPlaying => true;
        public static string dataPath => Engine.ProjectRoot.Replace('\\', '/') + "/Assets";
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";

        // The save folder; the host or a test sets it (a temporary folder otherwise).
        public static string persistentDataPath
        {
            get
            {
                if (s_Persistent == null) s_Persistent = Path.Combine(Path.GetTempPath(), "UnityPersistentData");
                Directory.CreateDirectory(s_Persistent);
                return s_Persistent;
            }
            set { s_Persistent = value; }
        }

        public static void Quit() { Engine.QuitRequested = true; }
    }
}
