// Stand-in for Unity's Application: persistentDataPath and systemLanguage set by the host, an
// Android platform, and OpenURL / Quit recorded where the host can read them.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        static readonly List<string> openedURLs = new List<string>();

        /// <summary>Folder for save files and PlayerPrefs; set by the host (EngineLoop.Reset).</summary>
        public static string persistentDataPath { get; set; } = "";

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        /// <summary>Every address passed to OpenURL, oldest first.</summary>
        public static IReadOnlyList<string> OpenedURLs => openedURLs;

        /// <summary>How many times Quit was called.</summary>
        public static int QuitCount { get; private set; }

        public static void OpenURL(string url) => openedURLs.Add(url);

        public static void Quit() => QuitCount++;

        internal static void ResetStandIn()
        {
            openedURLs.Clear();
            QuitCount = 0;
            systemLanguage = SystemLanguage.English;
            platform = RuntimePlatform.Android;
        }
    }

    /// <summary>Stand-in for Unity's SystemLanguage: the device languages the scripts check.</summary>
    public enum SystemLanguage
    {
        ChineseSimplified,
        ChineseTraditional,
        English,
        French,
        German,
        Indonesian,
        Italian,
        Japanese,
        Korean,
        Portuguese,
        Russian,
        Spanish,
        Unknown,
    }

    /// <summary>Stand-in for Unity's RuntimePlatform: the platforms the scripts check.</summary>
    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer,
        OSXPlayer,
    }
}
