/*
 * Most tests start the launcher with every request refused and check what it shows from built-in
 * texts and saved PlayerPrefs. Button methods are called directly and the UI read at once, since
 * they change state immediately. Frames are run only where a download failure or a report post
 * takes effect later. The two report tests differ in whether a server runs, which separates input
 * checking from sending. PlayerHost.openedURLs records each page handed to the browser, in order.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests
{
    /// <summary>Jobs that run without the server: every request is refused, so the launcher is offline.</summary>
    public class OfflineTests
    {
        [Theory]
        [InlineData(true)]
        [InlineData(false)] // the Windows build
        public void OfflineStartShowsTheSavedLanguagesBuiltInTextsAndFailsTheDownload(bool isLinux)
        {
            using var run = new LauncherRun();
            // Saving English with firstTime set before Start keeps the launcher off its first-run
            // Russian, so its texts come out in English.
            LauncherRun.SaveLanguage("English");
            var launcher = run.Start(isLinux: isLinux).launcher;

            Assert.True(run.Until(() => launcher.serverMessage.text == "Update failed! Click to retry."), launcher.serverMessage.text);
            // English is expected at index 2 of the language dropdown, as Español is at 4 in
            // ServerTests.
            Assert.Equal(2, launcher.languageDropdown.value);
            Assert.Equal("Nickname:", launcher.nameText.text);
            Assert.Equal("REPAIR INSTALL", launcher.repairButton.text);
            Assert.Equal("X", launcher.playButton.text);
            // The country list is filled even with every request refused.
            Assert.Contains(launcher.countryList.options, o => o.text == "Brazil");
            Assert.False(launcher.progressBar.activeSelf);
            Assert.False(launcher.updateLauncherButton.activeSelf);
            Assert.Equal(0, PlayerPrefs.GetInt("wasInstalled"));
        }

        [Fact]
        public void FirstRunIsInRussian()
        {
            using var run = new LauncherRun();
            var launcher = run.Start(isLinux: true).launcher;

            // Without saved prefs the launcher chooses Russian and records firstTime, so the
            // Russian fail text is the one to wait for.
            run.UntilFailTextShows();
            Assert.Equal("Русский", PlayerPrefs.GetString("actualLanguage"));
            Assert.Equal(1, PlayerPrefs.GetInt("firstTime"));
        }

        [Fact]
        public void OpenUrlHandsEachPageToTheBrowser()
        {
            using var run = new LauncherRun();
            var launcher = run.Start(isLinux: true).launcher;

            // Indices 0 to 11 make twelve calls, but only ten URLs come out, so two of these
            // indices open nothing; entries 0, 8 and 9 are checked by position.
            for (int i = 0; i <= 11; i++) launcher.OpenURL(i);

            Assert.Equal(10, PlayerHost.openedURLs.Count);
            Assert.Equal("https://www.game-site.example/", PlayerHost.openedURLs[0]);
            Assert.Equal("https://www.indiegogo.com/projects/example-game", PlayerHost.openedURLs[8]);
            Assert.Equal("https://store.example/game", PlayerHost.openedURLs[9]);
        }

        [Fact]
        public void MusicButtonPausesAndPlaysAndKeepsTheChoiceAndTheClickPlays()
        {
            using var run = new LauncherRun();
            var launcher = run.Start(isLinux: true).launcher;
            // Music plays right after start when no choice has been saved.
            Assert.True(launcher.launcherMusic.isPlaying);

            launcher.LauncherMusicButton();
            Assert.False(launcher.launcherMusic.isPlaying);
            Assert.Equal("soundOff", launcher.soundIcon.sprite.name);
            // isSound is 1 while the music is off and 0 while it plays.
            Assert.Equal(1, PlayerPrefs.GetInt("isSound"));

            launcher.LauncherMusicButton();
            Assert.True(launcher.launcherMusic.isPlaying);
            Assert.Equal("soundOn", launcher.soundIcon.sprite.name);
            Assert.Equal(0, PlayerPrefs.GetInt("isSound"));

            launcher.SoundButtonClick();
            // Single requires exactly one recorded clip, so the click plays once and is not set to
            // loop.
            Assert.Equal("buttonClickClip", launcher.launcherEffects.played.Single().name);
            Assert.False(launcher.launcherEffects.loop);
        }

        [Fact]
        public void OptionsPanelTogglesAndRepairConfirmClosesTheInfoScreen()
        {
            using var run = new LauncherRun();
            var launcher = run.Start(isLinux: true).launcher;
            Assert.False(launcher.optionsPanel.activeSelf);

            launcher.OpenOptionsPanel();
            Assert.True(launcher.optionsPanel.activeSelf);
            // OpenOptionsPanel flips the panel, so a second call hides it again.
            launcher.OpenOptionsPanel();
            Assert.False(launcher.optionsPanel.activeSelf);

            // The info screen is shown by hand, because nothing has opened it yet, so that
            // RepairConfirm has something to close.
            launcher.infoScreen.SetActive(true);
            launcher.RepairConfirm();
            Assert.False(launcher.infoScreen.activeSelf);
        }

        [Fact]
        public void ButtonLookFollowsThePointerUnlessItMayNotChange()
        {
            using var run = new LauncherRun();
            run.Start(isLinux: true);
            var play = run.scene.buttons.Single(b => b.name == "PlayButton");
            // The play button is found by name and the crowdfunding button by its isIndieGogo
            // flag.
            var crowdfunding = run.scene.buttons.Single(b => b.isIndieGogo);
            var pointer = new PointerEventData();
            Assert.Equal("buttonDefault", play.buttonBackground.sprite.name);

            // Enter and down both switch to the hover sprite with black text, and exit and up both
            // return to the default sprite with white text.
            play.OnPointerEnter(pointer);
            Assert.Equal(("buttonHover", Color.black), (play.buttonBackground.sprite.name, play.textBTN.color));
            play.OnPointerExit(pointer);
            Assert.Equal(("buttonDefault", Color.white), (play.buttonBackground.sprite.name, play.textBTN.color));
            play.OnPointerDown(pointer);
            Assert.Equal(("buttonHover", Color.black), (play.buttonBackground.sprite.name, play.textBTN.color));
            play.OnPointerUp(pointer);
            Assert.Equal(("buttonDefault", Color.white), (play.buttonBackground.sprite.name, play.textBTN.color));

            // With canChange false, neither enter nor down alters the look.
            play.canChange = false;
            play.OnPointerEnter(pointer);
            play.OnPointerDown(pointer);
            Assert.Equal(("buttonDefault", Color.white), (play.buttonBackground.sprite.name, play.textBTN.color));

            // The crowdfunding button shows red text on hover, and it is still red after up then
            // down.
            crowdfunding.OnPointerEnter(pointer);
            Assert.Equal(("buttonHover", Color.red), (crowdfunding.buttonBackground.sprite.name, crowdfunding.textBTN.color));
            crowdfunding.OnPointerUp(pointer);
            crowdfunding.OnPointerDown(pointer);
            Assert.Equal(Color.red, crowdfunding.textBTN.color);
        }

        [Fact]
        public void ReportWithoutNameOrEmailMarksBothLabelsRedAndSendsNothing()
        {
            // A server runs here so that a report which did go out would land in the outbox.
            using var run = new LauncherRun(withServer: true);
            var launcher = run.Start(isLinux: true).launcher;
            launcher.OpenReport();
            Assert.True(launcher.reportScreen.activeSelf);

            launcher.userName.text = "Ann";
            launcher.CheckData();
            // Both labels turn red even though only the email is empty.
            Assert.Equal((Color.red, Color.red), (launcher.nameText.color, launcher.emailText.color));

            launcher.userName.text = "";
            launcher.userEmail.text = "ann@mail.example";
            launcher.CheckData();
            // One second of frames gives a post time to arrive. The outbox must still be absent,
            // because the server creates that folder only when it stores a message.
            run.Frames(1);
            Assert.Equal((Color.red, Color.red), (launcher.nameText.color, launcher.emailText.color));
            Assert.False(System.IO.Directory.Exists(run.outbox));
            Assert.False(launcher.infoScreen.activeSelf);

            launcher.OpenReport();
            // A second OpenReport closes the screen and resets the name label to white.
            Assert.False(launcher.reportScreen.activeSelf);
            Assert.Equal(Color.white, launcher.nameText.color);
        }

        [Fact]
        public void AReportThatNoServerTakesShowsNoTicketAndStaysOpen()
        {
            using var run = new LauncherRun();
            var launcher = run.Start(isLinux: true).launcher;
            launcher.OpenReport();
            launcher.userName.text = "Ann";
            launcher.userEmail.text = "ann@mail.example";
            launcher.CheckData();

            // With no server the post is refused, so no ticket appears and the report screen stays
            // open.
            run.Frames(2);
            Assert.False(launcher.infoScreen.activeSelf);
            Assert.True(launcher.reportScreen.activeSelf);
        }
    }
}
