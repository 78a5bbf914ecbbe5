/*
 * Tests run against the in-process server and read the outbox file stored for each posted report.
 * They check its To and Subject lines, the form fields and both logs in the body. For the
 * self-update tests, WithAnotherLauncherVersion copies the server data and edits the version in
 * defaultRussian.php, so the launcher version the server reports no longer matches. The Linux and
 * Windows builds then take different update paths.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The support report posted to email.php, and the launcher's self-update, against the stand-in server.</summary>
    public class ReportAndUpdateTests
    {
        [Fact]
        public void ReportCarriesTheFormAndBothLogsAndShowsTheTicket()
        {
            using var run = new LauncherRun(withServer: true);
            var launcher = run.Installed(isLinux: true).launcher;
            run.PlayThenFillReport(run.LinuxGameLog);
            launcher.issueDetected.text = "The game freezes";
            // FindIndex gives Brazil's position; the dropdown setter clamps, so a missing entry's
            // -1 would become 0 instead of failing here.
            launcher.countryList.value = launcher.countryList.options.FindIndex(o => o.text == "Brazil");
            // Operating system index 3 must come out as Linux in the message.
            launcher.opSysList.value = 3;
            launcher.CheckData();

            Assert.True(run.Until(() => launcher.infoScreen.activeSelf));
            // The ticket number is whatever follows the fixed Russian prefix in infoText, and it
            // must reappear in the mail subject.
            string ticket = launcher.infoText.text.Substring("ТИКЕТ ОТПРАВЛЕН №".Length);
            Assert.Matches(@"^ТИКЕТ ОТПРАВЛЕН №\d+$", launcher.infoText.text);
            string message = File.ReadAllText(Directory.GetFiles(run.outbox).Single());
            Assert.StartsWith($"To: support@mail.example\nSubject: Game Support - Ticket #{ticket}\n", message);
            // The launcher joins the form fields with CRLF, while the server's own To and Subject
            // header lines use LF.
            Assert.Contains("User: Ann\r\nEmail: ann@mail.example\r\nCountry: Brazil\r\nOperating System: Linux\r\nIssue Detected: The game freezes", message);
            Assert.Contains("Launcher Log: Target Directory first check is: " + run.LauncherData, message);
            Assert.Contains("Linux is trying to open the game...", message);
            Assert.Contains("Game Log: ZombieApocalypse (Linux build) started", message);

            // Within 8 seconds the info screen must close on its own, and the report screen must
            // close with it.
            Assert.True(run.Until(() => !launcher.infoScreen.activeSelf, 8));
            Assert.False(launcher.reportScreen.activeSelf);
        }

        [Fact]
        public void ReportAnswersForFieldsLeftAtThePlaceholder()
        {
            using var run = new LauncherRun(withServer: true);
            var launcher = run.Start(isLinux: true).launcher;
            launcher.userName.text = "Ann";
            launcher.userEmail.text = "ann@mail.example";
            // The report screen is never opened and only name and email are set, so country, OS
            // and issue stay at their placeholders.
            launcher.CheckData();

            // The outbox folder exists only once the server stores a message, and GetFiles would
            // throw before that, so both checks are needed.
            Assert.True(run.Until(() => Directory.Exists(run.outbox) && Directory.GetFiles(run.outbox).Any()));
            Assert.Contains("Country: Not answered!\r\nOperating System: Not answered!\r\nIssue Detected: Not answered!",
                File.ReadAllText(Directory.GetFiles(run.outbox).Single()));
        }

        private static LauncherRun WithAnotherLauncherVersion()
        {
            var run = new LauncherRun(withServer: true, copyData: true);
            string texts = run.LauncherFile("defaultRussian.php");
            // Editing the copied texts file changes only this run's data, because copyData gave
            // the server its own folder.
            File.WriteAllText(texts, File.ReadAllText(texts).Replace(" - 1.0.11 - ", " - 1.0.12 - "));
            return run;
        }

        [Fact]
        public void LinuxBuildOffersTheStorePageForANewLauncherAndQuits()
        {
            using var run = WithAnotherLauncherVersion();
            var launcher = run.Start(isLinux: true).launcher;

            Assert.True(run.Until(() => launcher.updateLauncherButton.activeSelf));
            Assert.Equal("Вышел новый лаунчер: обновите его.", launcher.patchInfo.text);
            Assert.Equal("Обновить Лаунчер", launcher.updateLauncher.text);

            // On Linux the update means opening the store page and asking the player to quit.
            launcher.UpdateLauncherButton();
            Assert.Equal("https://store.example/game", PlayerHost.openedURLs.Single());
            Assert.True(PlayerHost.quitRequested);
        }

        [Fact]
        public void WindowsBuildDownloadsAndExtractsTheNewLauncher()
        {
            using var run = WithAnotherLauncherVersion();
            var launcher = run.Start().launcher;

            // the last step, starting it with the verb "runas", is Windows' own: .NET refuses it here
            Assert.True(run.Until(() => launcher.serverMessage.text.StartsWith("Error launching")), launcher.serverMessage.text);
            // The new launcher is unpacked into the launcher data folder and its zip deleted, and
            // the failed start does not quit the launcher.
            Assert.True(File.Exists(Path.Combine(run.LauncherData, "zombieLauncher_x64.exe")));
            Assert.False(File.Exists(Path.Combine(run.LauncherData, "zombieLauncher_x64.zip")));
            Assert.False(PlayerHost.quitRequested);
        }

        [Fact]
        public void ANewLauncherThatWontExtractShowsTheFailureAndLetsTheGameInstall()
        {
            using var run = WithAnotherLauncherVersion();
            // A text file served as the launcher zip cannot be extracted.
            File.WriteAllText(run.LauncherFile("zombieLauncher_x64.zip"), "no zip");
            var launcher = run.Start().launcher;

            run.UntilFailTextShows();
            // Calling CheckStatus after the failure lets the game install still complete.
            launcher.CheckStatus();
            Assert.True(run.Until(() => PlayerPrefs.GetInt("wasInstalled") == 1), launcher.serverMessage.text);
        }
    }
}
