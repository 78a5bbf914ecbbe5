using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.NorleNex.ZombieApocalypse;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// One run of the launcher as the start joins it: example/'s scene in a temporary HOME, with
    /// stubs/bin first on PATH and, when asked, the stand-in server in-process on a free port.
    /// </summary>
    public sealed class LauncherRun : IDisposable
    {
        public static readonly string Root = FindRoot();
        public readonly string home = Directory.CreateTempSubdirectory("launcher-home").FullName;
        public readonly string data = Path.Combine(Root, "stubs", "server", "data");
        public readonly string outbox;
        private readonly HttpListener server;
        public Scene scene;

        static LauncherRun()
        {
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Root, "stubs", "bin") + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        /// <summary>Without a server every request is refused, so the launcher runs offline; copyData gives the server a data folder a test may change.</summary>
        public LauncherRun(bool withServer = false, bool copyData = false)
        {
            Environment.SetEnvironmentVariable("HOME", home);
            PlayerHost.Boot("NorleNex", "ZombieLauncher", RuntimePlatform.LinuxPlayer);
            outbox = Path.Combine(home, "outbox");
            if (copyData)
            {
                string copy = Path.Combine(home, "server-data");
                foreach (var file in Directory.EnumerateFiles(data, "*", SearchOption.AllDirectories))
                {
                    string target = Path.Combine(copy, Path.GetRelativePath(data, file));
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(file, target);
                }
                data = copy;
            }
            int port = FreePort();
            if (withServer) server = Server.StubServer.Start(port, data, outbox);
            Environment.SetEnvironmentVariable("STUB_SERVER_URL", $"http://127.0.0.1:{port}");
        }

        public LauncherSystem launcher => scene.launcher;
        public string LauncherData => Application.persistentDataPath;
        /// <summary>Where the stand-in Linux game writes its Player.log.</summary>
        public string LinuxGameLog => Path.Combine(home, ".config", "unity3d", "NorleNex", "ZombieApocalypse", "Player.log");
        public string LauncherFile(string path) => Path.Combine(data, "downloads.example", "zombieapocalypse", "launcher", path);

        public static void SaveLanguage(string language)
        {
            PlayerPrefs.SetInt("firstTime", 1);
            PlayerPrefs.SetString("actualLanguage", language);
        }

        public LauncherRun Start(bool isMac = false, bool isLinux = false, RuntimePlatform? player = null)
        {
            scene = new Scene(isMac, isLinux, player);
            PlayerHost.Frame();
            return this;
        }

        /// <summary>Runs frames until the condition holds or the seconds pass; tells which.</summary>
        public bool Until(Func<bool> condition, double seconds = 20)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end) return false;
                PlayerHost.Frame();
                Thread.Sleep(5);
            }
            return true;
        }

        public void Frames(double seconds) => Until(() => false, seconds);

        public LauncherRun Installed(bool isMac = false, bool isLinux = false, RuntimePlatform? player = null)
        {
            Start(isMac, isLinux, player);
            Assert.True(Until(() => PlayerPrefs.GetInt("wasInstalled") == 1 && launcher.playButton.text == "Играть"), launcher.serverMessage.text);
            return this;
        }

        /// <summary>Runs frames until serverMessage shows the Russian failText, the server's and the built-in one alike.</summary>
        public void UntilFailTextShows() =>
            Assert.True(Until(() => launcher.serverMessage.text == "Обновление не удалось! Нажмите, чтобы повторить."), launcher.serverMessage.text);

        /// <summary>Plays the installed game until its Player.log says it started, then opens the report with a name and an e-mail.</summary>
        public void PlayThenFillReport(string gameLog)
        {
            launcher.PlayButton();
            Assert.True(Until(() => FileSays(gameLog, "started")));
            launcher.OpenReport();
            launcher.userName.text = "Ann";
            launcher.userEmail.text = "ann@mail.example";
        }

        public static bool FileSays(string path, string text) => File.Exists(path) && File.ReadAllText(path).Contains(text);

        public void Dispose()
        {
            PlayerHost.Shutdown();
            server?.Close();
            // a refused download may still be closing its file
            for (int i = 0; Directory.Exists(home); i++)
            {
                try { Directory.Delete(home, true); }
                catch (IOException) when (i < 20) { Thread.Sleep(50); }
            }
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!dir.GetFiles("Program.slnx").Any()) dir = dir.Parent;
            return dir.FullName;
        }
    }
}
