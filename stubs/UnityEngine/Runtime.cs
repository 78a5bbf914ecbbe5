// Stand-in for the Unity engine: Application, PlayerPrefs, Debug (Player.log), Screen and Random,
// laid out as Unity's Linux player keeps them under ~/.config/unity3d/COMPANY/PRODUCT, or, when
// booted as the macOS player, under ~/Library/Application Support/com.COMPANY.PRODUCT with
// Player.log in ~/Library/Logs/COMPANY/PRODUCT.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, LinuxPlayer, LinuxEditor,
        WindowsServer, OSXServer, LinuxServer, tvOS, VisionOS,
    }

    public static class Application
    {
        public static string companyName { get; internal set; } = "DefaultCompany";
        public static string productName { get; internal set; } = "Product";

        /// <summary>The host's OS until PlayerHost.Boot sets the build that the start runs.</summary>
        public static RuntimePlatform platform { get; internal set; } =
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer
            : RuntimePlatform.LinuxPlayer;

        private static bool IsMacPlayer => platform == RuntimePlatform.OSXPlayer;
        private static string Home => Environment.GetEnvironmentVariable("HOME") ?? "";

        /// <summary>Made by PlayerHost.Boot, as the player makes it at start.</summary>
        public static string persistentDataPath => IsMacPlayer
            ? Path.Combine(Home, "Library", "Application Support", $"com.{companyName}.{productName}")
            : Path.Combine(Home, ".config", "unity3d", companyName, productName);

        /// <summary>The Player.log that Debug writes to.</summary>
        public static string consoleLogPath => IsMacPlayer
            ? Path.Combine(Home, "Library", "Logs", companyName, productName, "Player.log")
            : Path.Combine(persistentDataPath, "Player.log");

        /// <summary>The PRODUCT_Data folder beside the host's program; in the macOS player, PRODUCT.app/Contents.</summary>
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, IsMacPlayer ? productName + ".app/Contents" : productName + "_Data");

        /// <summary>No browser here: the URL is kept for the host to show.</summary>
        public static void OpenURL(string url) => PlayerHost.openedURLs.Add(url);

        public static void Quit() => PlayerHost.quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message);
        public static void LogWarning(object message) => Write(message);
        public static void LogError(object message) => Write(message);

        private static void Write(object message) =>
            File.AppendAllText(Application.consoleLogPath, message + Environment.NewLine);
    }

    /// <summary>Kept in the file "prefs" in persistentDataPath, so they last from one run to the next.</summary>
    public static class PlayerPrefs
    {
        private static string loadedFrom;
        private static Dictionary<string, object> values;

        public static int GetInt(string key) => Values().TryGetValue(key, out var v) && v is int i ? i : 0;
        public static string GetString(string key) => Values().TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        private static string FilePath => Path.Combine(Application.persistentDataPath, "prefs");

        private static Dictionary<string, object> Values()
        {
            string path = FilePath;
            if (path == loadedFrom) return values;
            values = new Dictionary<string, object>();
            if (File.Exists(path))
            {
                foreach (var p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
                    values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : p.Value.GetString();
            }
            loadedFrom = path;
            return values;
        }

        private static void Set(string key, object value)
        {
            Values()[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Random
    {
        /// <summary>An int from minInclusive up to maxExclusive, max excluded.</summary>
        public static int Range(int minInclusive, int maxExclusive) => System.Random.Shared.Next(minInclusive, maxExclusive);
    }
}
