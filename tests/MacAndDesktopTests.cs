/*
 * Each test builds a LauncherRun, usually with the in-process server, and drives the launcher
 * through Installed or Start with isMac or isLinux. It then polls with run.Until, because
 * downloads, mounting and child processes finish over later frames. Expected paths are rebuilt
 * from run.home, the temporary HOME that LauncherRun sets, while the Volumes folder is checked as
 * an absolute path. The xdg-open.log file under HOME is read back to see which folders the
 * launcher handed out, one line per call.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The macOS build through the stand-ins of hdiutil, xattr and open, and the folders handed to xdg-open.</summary>
    public class MacAndDesktopTests
    {
        private static string AppSupport(LauncherRun run) =>
            Path.Combine(run.home, "Library", "Application Support", "com.NorleNex.ZombieLauncher");

        /// <summary>
        /// With an empty path this gives the Build.app folder itself, and "../MacBuild.dmg" steps
        /// back into the Application Support folder to look for the downloaded image.
        /// </summary>
        private static string MacGame(LauncherRun run, string path = "") => Path.Combine(AppSupport(run), "Build.app", path);

        [Fact]
        public void FirstInstallInTheMacBuildCopiesTheAppFromTheImage()
        {
            using var run = new LauncherRun(withServer: true);
            run.Installed(isMac: true);

            Assert.True(File.Exists(MacGame(run, "Contents/MacOS/ZombieApocalypse")));
            // After the copy, the image must no longer be mounted and the downloaded .dmg must be
            // gone.
            Assert.False(Directory.Exists("/Volumes/MacBuild"));
            Assert.False(File.Exists(MacGame(run, "../MacBuild.dmg")));
            Assert.Equal("1.0.3", PlayerPrefs.GetString("actualVersion"));
        }

        [Fact]
        public void PlayReportAndGameFolderUseTheMacPlayersFolders()
        {
            using var run = new LauncherRun(withServer: true);
            var launcher = run.Installed(isMac: true).launcher;
            // The macOS game writes its Player.log under Library/Logs, not under the .config path
            // that LinuxGameLog gives.
            string gameLog = Path.Combine(run.home, "Library", "Logs", "NorleNex", "ZombieApocalypse", "Player.log");
            run.PlayThenFillReport(gameLog);
            launcher.CheckData();
            Assert.True(run.Until(() => launcher.infoScreen.activeSelf));
            // Single throws unless the outbox holds exactly one file, so exactly one report must
            // have been stored.
            string message = File.ReadAllText(Directory.GetFiles(run.outbox).Single());
            Assert.Contains("Launcher Log: Target Directory first check is: " + AppSupport(run), message);
            Assert.Contains("Game Log: ZombieApocalypse (macOS build) started", message);

            launcher.PlayButton();
            // A second play must add a second line to the same Player.log.
            Assert.True(run.Until(() => File.ReadAllLines(gameLog).Length == 2));

            launcher.OpenGameFolder();
            string opened = Path.Combine(run.home, "xdg-open.log");
            Assert.True(run.Until(() => File.Exists(opened)));
            // In the Mac build, the folder handed to xdg-open is Application Support, not the
            // Build.app inside it.
            Assert.Equal(AppSupport(run), File.ReadAllText(opened).Trim());
        }

        [Fact]
        public void RepairInTheMacBuildInstallsTheAppAgain()
        {
            using var run = new LauncherRun(withServer: true);
            var launcher = run.Installed(isMac: true).launcher;
            // The stray file shows whether repair removes the old app before copying the new one
            // in.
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
            // With the MacBuild folder gone, the server has nothing to pack, so it serves this
            // text file as MacBuild.dmg and mounting must fail.
            File.WriteAllText(run.LauncherFile("MacBuild.dmg"), "no image");
            var launcher = run.Start(isMac: true).launcher;

            // The mount failure is read from the launcher's console log before the visible state
            // is checked.
            Assert.True(run.Until(() => LauncherRun.FileSays(Application.consoleLogPath, "Failed to mount DMG.")));
            Assert.False(Directory.Exists(MacGame(run)));
            Assert.False(Directory.Exists("/Volumes/MacBuild"));
            Assert.Equal(0, PlayerPrefs.GetInt("wasInstalled"));
            Assert.Equal("X", launcher.playButton.text);
            run.UntilFailTextShows();
            Assert.False(launcher.progressBar.activeSelf);
        }

        [Fact]
        public void FolderButtonsHandTheGameAndLauncherFoldersToTheDesktop()
        {
            // No server is needed, since both buttons only hand local folders to xdg-open.
            using var run = new LauncherRun();
            var launcher = run.Start(isLinux: true).launcher;

            string opened = Path.Combine(run.home, "xdg-open.log");
            launcher.OpenGameFolder();
            Assert.True(run.Until(() => File.Exists(opened)));
            launcher.OpenLauncherFolder();
            Assert.True(run.Until(() => File.ReadAllLines(opened).Length == 2));
            // The lines follow the call order: first the game folder, which in the Linux build is
            // the launcher data folder, then the parent of Application.dataPath.
            Assert.Equal(new[] { run.LauncherData, Path.GetDirectoryName(Application.dataPath) }, File.ReadAllLines(opened));
        }
    }
}
