// Stand-in for the Unity engine (part: Application — scene loading, quitting, platform and
// language; plus AsyncOperation, RuntimePlatform and SystemLanguage).
using System;
using System.Globalization;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Japanese = 22,
        Vietnamese = 39,
        Unknown = 42
    }

    /// <summary>A scene loading in the background; Engine.Step advances it at the end of a frame.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal int level;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }

        /// <summary>While false, loading stops at progress 0.9 and the scene is not switched.</summary>
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; } = -1;

        public static bool isEditor
        {
            get { return false; }
        }

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>From the environment variable GAME_LANGUAGE if set, else from the machine's locale.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                string setting = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
                if (!string.IsNullOrEmpty(setting) && Enum.TryParse(setting, true, out language)) return language;
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "ja": return SystemLanguage.Japanese;
                    case "zh": return SystemLanguage.Chinese;
                    case "vi": return SystemLanguage.Vietnamese;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>Switches scene: at the end of the frame when called during one, else at once.</summary>
        public static void LoadLevel(string name)
        {
            Engine.LoadLevel(Engine.SceneIndex(name));
        }

        public static void LoadLevel(int index)
        {
            Engine.LoadLevel(index);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation operation = new AsyncOperation { level = Engine.SceneIndex(name) };
            Engine.loadingOperations.Add(operation);
            return operation;
        }

        /// <summary>Sets Engine.QuitRequested; the host ends its loop on it.</summary>
        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }
}
