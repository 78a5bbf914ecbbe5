using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The macOS build through the stand-ins of hdiutil, xattr and open, and the folders handed to xdg-open.</summary>
    public class MacAndDesktopTests
    {
        private static string MacGame(LauncherRun run, string path = "") =>
            Path.Combine(run.home, "Library", "Application Support", "com.NorleNex.ZombieLauncher", "Build.app", path);

        [Fact]
        public void FirstInstallInTheMacBuildCopiesTheAppFromTheImage()
        {
            using var run = new LauncherRun(withServer: true);
            run.Installed(isMac: true);

            Assert.True(File.Exists(MacGame(run, "Contents/MacOS/ZombieApocalypse")));
            Assert.False(Directory.Exists("/Volumes/MacBuild"));
            Assert.False(File.Exists(MacGame(run, "../MacBuild.dmg")));
            Assert.Equal("1.0.3", PlayerPrefs.GetString("actualVersion"));
        }

        [Fact]
        public void PlayOpensTheInstalledMacApp()
        {
            using var run = new LauncherRun(withServer: true);
            run.Installed(isMac: true).launcher.PlayButton();

            string gameLog = Path.Combine(run.home, "Library", "Logs", "NorleNex", "ZombieApocalypse", "Player.log");
            Assert.True(run.Until(() => LauncherRun.FileSays(gameLog, "(macOS build) started")));
        }

        [Fact]
        public void RepairInTheMacBuildInstallsTheAppAgain()
        {
            using var run = new LauncherRun(withServer: true);
            var launcher = run.Installed(isMac: true).launcher;
            File.WriteAllText(MacGame(run, "stray.txt"), "left by a broken install");

            launcher.RepairButton();

            Assert.True(run.Until(() => !launcher.infoScreen.activeSelf && PlayerPrefs.GetInt("wasInstalled") == 1 && launcher.playButton.text == "Играть"));
            Assert.True(File.Exists(MacGame(run, "Contents/MacOS/ZombieApocalypse")));
            Assert.False(File.Exists(MacGame(run, "stray.txt")));
        }

        [Fact]
        public void AnImageThatWontMountLeavesTheGameUninstalled()
        {
            using var run = new LauncherRun(withServer: true, copyData: true);
            Directory.Delete(run.LauncherFile("MacBuild"), true);
            File.WriteAllText(run.LauncherFile("MacBuild.dmg"), "no image");
            var launcher = run.Start(isMac: true).launcher;

            Assert.True(run.Until(() => LauncherRun.FileSays(Path.Combine(run.LauncherData, "Player.log"), "Failed to mount DMG.")));
            Assert.False(Directory.Exists(MacGame(run)));
            Assert.False(Directory.Exists("/Volumes/MacBuild"));
            Assert.Equal(0, PlayerPrefs.GetInt("wasInstalled"));
            Assert.Equal("X", launcher.playButton.text);
        }

        [Fact]
        public void FolderButtonsHandTheGameAndLauncherFoldersToTheDesktop()
        {
            using var run = new LauncherRun();
            var launcher = run.Start(isLinux: true).launcher;

            string opened = Path.Combine(run.home, "xdg-open.log");
            launcher.OpenGameFolder();
            Assert.True(run.Until(() => File.Exists(opened)));
            launcher.OpenLauncherFolder();
            Assert.True(run.Until(() => File.ReadAllLines(opened).Length == 2));
            Assert.Equal(new[] { run.LauncherData, Path.GetDirectoryName(Application.dataPath) }, File.ReadAllLines(opened));
        }
    }
}
