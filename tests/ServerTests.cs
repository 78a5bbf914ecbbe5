/*
 * Each test starts a LauncherRun whose in-process server serves the data tree, or a copy when the
 * test edits it. It then waits with run.Until for the texts, version, install or game log the
 * launcher should reach. Installed waits for wasInstalled and the Russian play label, so tests
 * that call it without SaveLanguage stay in Russian, while tests that save English expect "Play".
 * Install checks look under LauncherData for the unpacked build and make sure the downloaded zip
 * is gone. Play checks read each platform's Player.log under the temporary HOME.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Jobs against the stand-in download server: texts, install, update, play, repair, language, banner.</summary>
    public class ServerTests
    {
        [Fact]
        public void OnlineStartShowsTheServersTextsAndVersion()
        {
            using var run = new LauncherRun(withServer: true);
            LauncherRun.SaveLanguage("English");
            var launcher = run.Start(isLinux: true).launcher;

            // The server version appearing is the sign that the server texts have loaded, so the
            // other texts are read only after it.
            Assert.True(run.Until(() => launcher.serverVersion.text == "1.0.3"));
            Assert.Equal("What's new in 1.0.3: automatic game updates through the launcher.", launcher.patchInfo.text);
            Assert.Equal("Version 1.0.3", launcher.patchTitle.text);
            Assert.Equal("OPEN GAME FOLDER", launcher.gameButton.text);
            Assert.False(launcher.updateLauncherButton.activeSelf);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)] // the Linux player finds its OS without the Inspector flag
        public void FirstInstallInTheLinuxBuild(bool isLinux)
        {
            using var run = new LauncherRun(withServer: true);
            // The player is LinuxPlayer in both cases, so both must install the .x86_64 build and
            // remove LinuxBuild.zip.
            var launcher = run.Installed(isLinux: isLinux, player: RuntimePlatform.LinuxPlayer).launcher;

            Assert.True(File.Exists(Path.Combine(run.LauncherData, "Build", "ZombieApocalypse.x86_64")));
            Assert.False(File.Exists(Path.Combine(run.LauncherData, "LinuxBuild.zip")));
            Assert.Equal("1.0.3", PlayerPrefs.GetString("actualVersion"));
            // After install the download bar is left full at 1 and its container hidden.
            Assert.Equal(1f, launcher.downloadProgressBar.value);
            Assert.False(launcher.progressBar.activeSelf);
        }

        [Fact]
        public void FirstInstallInTheWindowsBuild()
        {
            using var run = new LauncherRun(withServer: true);
            // With no flag and no player, the launcher must install the Windows build,
            // ZombieApocalypse.exe from WinBuild_x64.zip.
            run.Installed();

            Assert.True(File.Exists(Path.Combine(run.LauncherData, "Build", "ZombieApocalypse.exe")));
            Assert.False(File.Exists(Path.Combine(run.LauncherData, "WinBuild_x64.zip")));
            Assert.Equal("1.0.3", PlayerPrefs.GetString("actualVersion"));
        }

        [Fact]
        public void AnOlderInstalledBuildIsUpdated()
        {
            using var run = new LauncherRun(withServer: true);
            // An existing Build folder with actualVersion 1.0.2 stands for an older install, and
            // wasInstalled is not set beforehand, yet it must end at 1 with 1.0.3.
            Directory.CreateDirectory(Path.Combine(run.LauncherData, "Build"));
            LauncherRun.SaveLanguage("English");
            PlayerPrefs.SetString("actualVersion", "1.0.2");
            var launcher = run.Start(isLinux: true).launcher;

            Assert.True(run.Until(() => PlayerPrefs.GetString("actualVersion") == "1.0.3" && launcher.playButton.text == "Play"), launcher.serverMessage.text);
            Assert.True(File.Exists(Path.Combine(run.LauncherData, "Build", "ZombieApocalypse.x86_64")));
            Assert.Equal(1, PlayerPrefs.GetInt("wasInstalled"));
        }

        [Fact]
        public void PlayStartsTheInstalledLinuxGameAfterGrantingItsPermissionOnce()
        {
            using var run = new LauncherRun(withServer: true);
            run.Installed(isLinux: true).launcher.PlayButton();

            Assert.True(run.Until(() => LauncherRun.FileSays(run.LinuxGameLog, "(Linux build) started")));
            // linuxPermissionAdded must be 1 after the first play.
            Assert.Equal(1, PlayerPrefs.GetInt("linuxPermissionAdded"));
        }

        [Fact]
        public void PlayStartsTheInstalledWindowsGame()
        {
            using var run = new LauncherRun(withServer: true);
            run.Installed().launcher.PlayButton();

            // The Windows game's Player.log sits under HOME/LocalLow.
            string gameLog = Path.Combine(run.home, "LocalLow", "NorleNex", "ZombieApocalypse", "Player.log");
            Assert.True(run.Until(() => LauncherRun.FileSays(gameLog, "(Windows x64 build) started")));
        }

        [Fact]
        public void RepairDeletesTheBuildAndInstallsItAgain()
        {
            using var run = new LauncherRun(withServer: true);
            var launcher = run.Installed(isLinux: true).launcher;
            string stray = Path.Combine(run.LauncherData, "Build", "stray.txt");
            File.WriteAllText(stray, "left by a broken install");

            // RepairButton acts at once: the info screen is up and the stray file gone before any
            // frame runs.
            launcher.RepairButton();
            Assert.True(launcher.infoScreen.activeSelf);
            Assert.False(File.Exists(stray));

            Assert.True(run.Until(() => !launcher.infoScreen.activeSelf && PlayerPrefs.GetInt("wasInstalled") == 1 && launcher.playButton.text == "Играть"));
            Assert.True(File.Exists(Path.Combine(run.LauncherData, "Build", "ZombieApocalypse.x86_64")));
        }

        [Fact]
        public void RepairBeforeTheGameIsInstalledLeavesPlayWorking()
        {
            using var run = new LauncherRun(withServer: true);
            var launcher = run.Start(isLinux: true).launcher;
            // Repair with nothing installed must still end with a working Play.
            launcher.RepairButton();

            Assert.True(run.Until(() => launcher.playButton.text == "Играть"));
            launcher.PlayButton();
            Assert.True(run.Until(() => LauncherRun.FileSays(run.LinuxGameLog, "(Linux build) started")));
        }

        [Fact]
        public void ChangeLanguageLoadsThatLanguagesFile()
        {
            using var run = new LauncherRun(withServer: true);
            var launcher = run.Start(isLinux: true).launcher;
            Assert.True(run.Until(() => launcher.serverVersion.text == "1.0.3"));

            // Index 4 is Español, and its texts must come from the server's Spanish file.
            launcher.ChangeLanguage(4);

            Assert.True(run.Until(() => launcher.patchInfo.text.StartsWith("Novedades de la 1.0.3")));
            Assert.Equal("Apodo:", launcher.nameText.text);
            Assert.Equal(4, launcher.languageDropdown.value);
            Assert.Equal("Español", PlayerPrefs.GetString("actualLanguage"));
        }

        [Fact]
        public void BannerShowsTheDownloadedImageInItsFixedBox()
        {
            using var run = new LauncherRun(withServer: true);
            var banner = run.Start(isLinux: true).scene.banner;

            // The sprite's texture stays null until the banner download ends.
            Assert.True(run.Until(() => banner.sprite.texture != null));
            Assert.Equal((64, 20), (banner.sprite.texture.width, banner.sprite.texture.height));
            Assert.Equal(new Rect(0, 0, 64, 20), banner.sprite.rect);
            // The box size is fixed and does not follow the 64 by 20 image.
            Assert.Equal(new Vector2(537.49f, 170.3f), banner.rectTransform.sizeDelta);
        }

        [Fact]
        public void BannerKeepsItsSpriteWhenTheServerHasNoImage()
        {
            using var run = new LauncherRun(withServer: true, copyData: true);
            string banner = Path.Combine(run.data, "games.example", "zombieapocalypse", "launcher", "banner1.jpg");
            // Text in place of banner1.jpg gives the launcher data that is not an image.
            File.WriteAllText(banner, "no image");
            var image = run.Start(isLinux: true).scene.banner;
            run.Frames(1);
            Assert.Equal("bannerPlaceholder", image.sprite.name);

            File.Delete(banner);
            // Shutdown ends the first scene, so the second Start meets the deleted banner, which
            // the server answers with 404.
            PlayerHost.Shutdown();
            image = run.Start(isLinux: true).scene.banner;
            run.Frames(1);
            Assert.Equal("bannerPlaceholder", image.sprite.name);
            // After the 404 the box size is never set and stays at its default.
            Assert.Equal(default, image.rectTransform.sizeDelta);
        }

        [Fact]
        public void ABuildTheServerLacksShowsFailTextAndStaysUninstalled()
        {
            using var run = new LauncherRun(withServer: true, copyData: true);
            // Without the LinuxBuild folder, the server has nothing to pack for LinuxBuild.zip and
            // answers 404.
            Directory.Delete(run.LauncherFile("LinuxBuild"), true);
            var launcher = run.Start(isLinux: true).launcher;

            run.UntilFailTextShows();
            Assert.Equal(0, PlayerPrefs.GetInt("wasInstalled"));
            Assert.Equal("X", launcher.playButton.text);
            Assert.False(launcher.progressBar.activeSelf);
        }
    }
}
