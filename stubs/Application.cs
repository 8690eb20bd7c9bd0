// Stand-in for Unity's Application, RuntimePlatform and SystemLanguage (UnityEngine): values the host sets.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Arabic = 1,
        Chinese = 6,
        Dutch = 9,
        English = 10,
        French = 14,
        German = 15,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Thai = 36,
        Turkish = 37,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; }
        public static SystemLanguage systemLanguage { get; set; }
        public static bool isEditor { get; set; }
        public static string dataPath { get; set; }
        public static string streamingAssetsPath { get; set; }

        /// <summary>
        /// Unlike Unity's read-only values, these are settable and start as an English Windows
        /// editor. dataPath is the host's base directory.
        /// </summary>
        static Application()
        {
            platform = RuntimePlatform.WindowsEditor;
            systemLanguage = SystemLanguage.English;
            isEditor = true;
            dataPath = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            streamingAssetsPath = Path.Combine(dataPath, "StreamingAssets");
        }
    }
}
