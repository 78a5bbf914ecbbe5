/*
 * Runs a desktop game launcher as one Unity component. It picks the platform and install folder,
 * fetches localized strings and version text from a server, then self-updates, downloads or
 * updates the game, or enables Play. Control flows Awake → StartLauncher → ChangeLanguage →
 * LoadServerData → LoadServerDataCoroutine → LoadLocalData → UpdateTexts → CheckStatus →
 * CheckInstall, and ends in a per-platform download-and-extract coroutine or the ready state.
 * Decisions compare the PlayerPrefs keys wasInstalled and actualVersion with serverText; the
 * extract coroutines set those keys on success and clear them on failure. Update polls the shared
 * flags each frame to keep the status line in sync.
 */
namespace com.NorleNex.ZombieApocalypse {
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Networking;
    using System.ComponentModel;
    using System.IO;
    using System.Collections;
    using System.IO.Compression;
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// The public UI, audio and panel fields are assigned in the Inspector. StartLauncher,
    /// UpdateTexts, Update and most coroutine steps use them without null checks, so each one must
    /// be set; downloadProgressBar and some serverMessage and progressBar uses in LoadNewLauncher
    /// and ExtractMac are the checked exceptions.
    /// </summary>
    public class LauncherSystem : MonoBehaviour {
        #region Variables

        #region File Access / Permission Variables
        /// <summary>
        /// Bounds the delete-retry coroutines. An IOException is retried until this many attempts
        /// have been made, with fileAccesDelay seconds between attempts, so a file that stays
        /// locked is given up on after 100 attempts and 99 waits, roughly 99 seconds.
        /// </summary>
        private const int maxFileAccesRetries = 100;
        private const float fileAccesDelay = 1f;
        #endregion

        #region AudioSources / AudioClips Variables
        /// <summary>
        /// launcherMusic plays the background track that LauncherMusicButton pauses and resumes;
        /// launcherEffects plays buttonClickClip once for each SoundButtonClick.
        /// </summary>
        public AudioSource launcherMusic;
        public AudioSource launcherEffects;
        public AudioClip launcherMusicClip;
        public AudioClip buttonClickClip;
        #endregion

        #region Menu Panels Variables
        /// <summary>
        /// progressBar wraps the downloadProgressBar slider and is shown during any download.
        /// infoScreen carries the repair, self-update and report-confirmation messages,
        /// reportScreen is the support form, and updateLauncherButton appears only when a
        /// non-Windows launcher differs from the server's launcher version.
        /// </summary>
        public GameObject optionsPanel;
        public GameObject progressBar;
        public GameObject infoScreen;
        public GameObject reportScreen;
        public GameObject updateLauncherButton;
        #endregion

        #region Dropdown Variables
        /// <summary>
        /// languageDropdown mirrors the index passed to ChangeLanguage. Start fills countryList,
        /// and opSysList is read as it stands; in both lists CanInform reports index 0 as "Not
        /// answered!".
        /// </summary>
        public Dropdown languageDropdown;
        public Dropdown countryList;
        public Dropdown opSysList;
        #endregion

        #region Input Fields Variables
        /// <summary>
        /// CheckData requires userName and userEmail to be non-empty before a report is built;
        /// issueDetected may stay blank and is then reported as "Not answered!".
        /// </summary>
        public InputField userName;
        public InputField userEmail;
        public InputField issueDetected;
        #endregion

        #region Process Bar Variables
        /// <summary>
        /// Receives request.downloadProgress, a value from 0 to 1, every frame during a download,
        /// and is forced to 1 on success; every write to it checks for null first.
        /// </summary>
        public Slider downloadProgressBar;
        #endregion

        #region Paths / URL Variables
        /// <summary>
        /// Base URL for the per-language text files. LoadServerData appends phpFile to it, and
        /// StartLauncher sets it back to the same value on each run.
        /// </summary>
        private string serverAddress = "https://downloads.example/zombieapocalypse/launcher/";
        /// <summary>
        /// Display name of the active language. ChangeLanguage, LoadServerData and StartLauncher
        /// match on these exact five names and fall back to the Russian entry for anything else;
        /// the switches in UpdateTexts have no default, so an unknown name leaves the texts
        /// untouched there.
        /// </summary>
        private string currentLanguage = "Русский";
        /// <summary>
        /// Platform code set by CheckSystem: 0 Windows, 1 macOS, 2 Linux. It stays 0 when no
        /// platform test matches. It selects the build folder, the download coroutine, the log
        /// paths and how PlayButton starts the game.
        /// </summary>
        private int currentSystem;

        /// <summary>
        /// ExtractWin sets this to the x64 or x86 archive URL according to is64Bits. macFileUrl and
        /// linuxFileUrl are fixed, and LoadLocalData sets launcherFileUrl before starting
        /// LoadNewLauncher, which reads it.
        /// </summary>
        private string winFileUrl = string.Empty;
        private string macFileUrl = "https://downloads.example/zombieapocalypse/launcher/MacBuild.dmg";
        private string linuxFileUrl = "https://downloads.example/zombieapocalypse/launcher/LinuxBuild.zip";
        private string launcherFileUrl = string.Empty;
        #endregion

        #region Random Ticket # Variable
        /// <summary>
        /// Shown to the player and placed in the email subject. SendEmail draws it with
        /// Random.Range(0, 1000); the integer overload excludes the upper bound, so the value runs
        /// from 0 to 999.
        /// </summary>
        private int randomTicket;
        #endregion

        #region Text Variables
        /// <summary>
        /// From playText to serverIssue these hold UI texts and version values.
        /// LoadServerDataCoroutine fills them from the server reply, and UpdateTexts fills them
        /// from built-in tables when offline. StartLauncher empties most of them on every run.
        /// </summary>
        private string playText = string.Empty;
        private string getIssue = string.Empty;
        private string failText = string.Empty;
        private string updateText = string.Empty;
        private string downloadText = string.Empty;
        private string startText = string.Empty;
        private string serverText = string.Empty;
        private string offlineText = string.Empty;
        private string connectingText = string.Empty;
        private string welcomeText = string.Empty;
        private string repairText = string.Empty;
        private string phpFile = string.Empty;
        /// <summary>
        /// Root folder for the install and the downloaded archives, written with forward slashes.
        /// StartLauncher derives it from persistentDataPath, or on macOS from a folder under
        /// Library/Application Support. buildFolder and the archive names, which start with '/',
        /// are appended to it. CanInform also rewrites it.
        /// </summary>
        private string targetDirectory = string.Empty;
        private string outdateText = string.Empty;
        private string launcherRepairText = string.Empty;
        private string localZipFilePath = string.Empty;
        /// <summary>
        /// "/Build" on Windows and Linux, "/Build.app" on macOS. StartLauncher treats the existence
        /// of targetDirectory + buildFolder as "installed", and RepairButton deletes that folder.
        /// </summary>
        private string buildFolder = string.Empty;
        private string patchText = string.Empty;
        private string currentText = string.Empty;
        private string launcherUpdateText = string.Empty;
        private string launcherOpenGame = string.Empty;
        private string launcherOpenLauncher = string.Empty;
        /// <summary>
        /// Field 17 of the server reply. LoadLocalData compares it with the launcherActualVersion
        /// pref written in Awake to decide whether the launcher updates itself.
        /// </summary>
        private string launcherCurrentVersion = string.Empty;
        private string launcherWarning = string.Empty;
        private string launcherSendReport = string.Empty;
        private string launcherSupport = string.Empty;
        private string supportMessage = string.Empty;
        private string getUser = string.Empty;
        private string getEmail = string.Empty;
        private string getCountry = string.Empty;
        private string getOp = string.Empty;
        private string body = string.Empty;
        private string sentTicket = string.Empty;
        /// <summary>
        /// Hold the last contents ReadLogFile stored. They are not cleared between reports, so a
        /// log file that is missing on a later report leaves the earlier text in the body.
        /// </summary>
        private string actualLauncherLog = string.Empty;
        private string actualGameLog = string.Empty;
        private string serverIssue = string.Empty;
        #endregion

        #region Text Variables
        /// <summary>
        /// serverMessage is the status line that Update, UpdateTexts, CheckStatus and the
        /// coroutines all write, so whichever of them runs last in a frame decides what shows.
        /// </summary>
        public Text infoText;
        public Text playButton;
        public Text repairButton;
        public Text gameButton;
        public Text laucherPath;
        public Text gamePath;
        public Text launcherButton;
        public Text serverMessage;
        public Text serverVersion;
        public Text patchTitle;
        public Text patchInfo;
        public Text sendReport;
        public Text support;
        public Text supportMessageTXT;
        public Text nameText;
        public Text emailText;
        public Text countryText;
        public Text opText;
        public Text updateLauncher;
        public Text currentIssue;
        #endregion

        #region Booleans Variables

        #region Default Variables
        /// <summary>
        /// State flags shared by Update, the check chain and the download coroutines. isDownloading
        /// works as the main lock: DownloadGame and the extract coroutines refuse to start while it
        /// is true. The failure paths in ExtractWin, ExtractLinux and LoadNewLauncher set it back
        /// to false so that a later check can retry.
        /// </summary>
        private bool isOutdated;
        private bool isSoundOff;
        private bool isOptionsPanelOpen;
        private bool wasInstalled;
        /// <summary>
        /// Set when the server fetch or a macOS install step fails. ExtractMac reads it to stop
        /// after a failed detach and to show failText at its end.
        /// </summary>
        private bool wasFail;
        private bool isOnline;
        /// <summary>
        /// Becomes true when CheckForUpdates finds a version mismatch. It blocks a second update
        /// check and lets Update show updateText. StartLauncher clears it.
        /// </summary>
        private bool isUpdated;
        private bool isDownloading;
        /// <summary>
        /// CheckStatus reads this flag: true shows Play and the welcome text, false runs
        /// CheckInstall. A successful extraction and a version match in CheckForUpdates set it;
        /// UpdateTexts clears it when serverText differs from the stored version.
        /// </summary>
        private bool canStart;
        /// <summary>
        /// While true, Update skips its status changes, and PlayButton, OpenOptionsPanel and
        /// RepairButton do nothing. RepairButton sets it, and RepairConfirm clears it about 2
        /// seconds later through DisableRepair.
        /// </summary>
        private bool isRepairing;
        /// <summary>
        /// Result of DetectOSBitness; it chooses between the x64 and x86 archives for both the
        /// Windows game and the launcher.
        /// </summary>
        private bool is64Bits;
        #endregion

        #region OS Booleans
        /// <summary>
        /// Inspector overrides for CheckSystem. When set, they force currentSystem to macOS or
        /// Linux after platform detection; isLinux wins if both are set.
        /// </summary>
        public bool isMac;
        public bool isLinux;
        #endregion

        #region Extract Failures
        /// <summary>
        /// Set by the ExecuteShellCommand callbacks in ExtractMac. The callback runs inside
        /// ExecuteShellCommand's finally block before the coroutine ends, so each flag already
        /// holds the latest result when ExtractMac resumes and tests it.
        /// </summary>
        private bool mountFailed;
        private bool copyFailed;
        private bool unmountFailed;
        #endregion

        #region Report Booleans
        /// <summary>
        /// Tracks whether reportScreen is open so that OpenReport can toggle it.
        /// </summary>
        private bool isReport;
        #endregion
        #endregion

        #region Image Variables
        public Image soundIcon;
        public Sprite soundOn;
        public Sprite soundOff;
        #endregion
        #endregion

        #region Unity Runtimeframe Commands
        /// <summary>
        /// Runs before Start and prepares platform and install state before any UI text exists.
        /// </summary>
        private void Awake() {
            // Writes the launcher's own version on every launch; LoadLocalData later compares this
            // pref with the server's launcherCurrentVersion to decide on a self-update.
            PlayerPrefs.SetString("launcherActualVersion", "1.0.11");

            StopAllCoroutines();
            // CheckSystem must run first because StartLauncher reads currentSystem to choose the
            // install folder and the build folder.
            CheckSystem();
            StartLauncher();
        }
        /// <summary>
        /// Fills the country dropdown, forces the music on and requests the server texts again.
        /// LoadServerData was already reached from Awake through ChangeLanguage, so at startup two
        /// fetches can be in flight, and each one that completes runs LoadLocalData.
        /// </summary>
        private void Start() {
            nameText.color = Color.white;
            emailText.color = Color.white;

            List<string> countryNames = new List<string>();
            CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);

            // SpecificCultures lists many cultures per region; en-US and es-US, for example, both
            // give "United States". The Contains check keeps each English region name once before
            // the list is sorted.
            foreach (CultureInfo cultureInfo in cultures) {
                RegionInfo regInfo = new RegionInfo(cultureInfo.Name);
                if (!countryNames.Contains(regInfo.EnglishName)) {
                    countryNames.Add(regInfo.EnglishName);
                }
            }
            countryNames.Sort();

            // AddOptions appends to any options the dropdown already has. Value 0 selects the
            // first entry, which CanInform treats as no country chosen.
            countryList.AddOptions(countryNames);
            countryList.value = 0;

            // ResetSound plays the music and stores isSound = 0, which replaces the saved choice
            // that StartLauncher applied to the icon in Awake.
            ResetSound();
            DetectOSBitness();
            LoadServerData();
        }
        /// <summary>
        /// Each frame, lines up the status line and progress bar with the download flags; it does
        /// nothing while a repair is in progress.
        /// </summary>
        private void Update() {
            if (!isRepairing) {
                // Shows the download text while a first install runs. When isOutdated is also
                // true, the message becomes outdateText, which differs from downloadText, so the
                // condition holds again on the next frame. Both assignments then repeat every
                // frame and outdateText stays visible. Until wasInstalled or isDownloading
                // changes, this also replaces the texts the extract coroutines write.
                if (isDownloading && serverMessage.text != downloadText && !isUpdated && !wasInstalled) {
                    progressBar.SetActive(true);
                    serverMessage.text = downloadText;
                    if (isOutdated) {
                        serverMessage.text = outdateText;
                    }
                }

                // Holds when an update is pending but no download runs and nothing is installed,
                // for example after a failed update download resets isDownloading and wasInstalled
                // while isUpdated stays set. The bar is then shown and the message set to
                // updateText.
                if (isUpdated && serverMessage.text != updateText && !isDownloading && !wasInstalled) {
                    progressBar.SetActive(true);
                    serverMessage.text = updateText;
                }

                // Switches to the ready state once the prefs say the installed version equals
                // serverText and nothing is downloading. The playButton.text test keeps this from
                // repeating once Play is shown. Two seconds later StopProcessess stops every
                // coroutine on this component, including a support post still running.
                if (PlayerPrefs.GetInt("wasInstalled") == 1 && playButton.text != playText && PlayerPrefs.GetString("actualVersion") == serverText && !isDownloading) {
                    progressBar.SetActive(false);
                    serverVersion.text = serverText;
                    serverMessage.text = welcomeText;
                    playButton.text = playText;
                    Invoke("StopProcessess", 2f);
                }
            }
        }
        #endregion

        #region Main - Start Game Methods
        /// <summary>
        /// Resets the launcher to its startup state and rebuilds the install facts;
        /// StartRepairSetup reuses it. Unless the persistent path is empty, it ends in
        /// ChangeLanguage, which starts a new server fetch, so each call leads to a fresh
        /// LoadServerDataCoroutine.
        /// </summary>
        private void StartLauncher() {
            // When StartRepairSetup reaches this method, RepairButton has not yet set isRepairing,
            // so this test is false there; RepairConfirm is then reached later through
            // DisableRepair.
            if (isRepairing)
                RepairConfirm();

            // Clears the texts and flags so that the server reply or UpdateTexts refills them.
            // is64Bits is cleared too; DetectOSBitness sets it again in Start and before each
            // Windows download.
            serverAddress = "https://downloads.example/zombieapocalypse/launcher/";
            playText = string.Empty;
            failText = string.Empty;
            updateText = string.Empty;
            downloadText = string.Empty;
            startText = string.Empty;
            serverText = string.Empty;
            offlineText = string.Empty;
            connectingText = string.Empty;
            welcomeText = string.Empty;
            repairText = string.Empty;
            phpFile = string.Empty;
            outdateText = string.Empty;
            launcherRepairText = string.Empty;
            localZipFilePath = string.Empty;
            buildFolder = string.Empty;
            isOptionsPanelOpen = false;
            wasInstalled = false;
            wasFail = false;
            isOnline = false;
            isUpdated = false;
            isDownloading = false;
            canStart = false;
            isRepairing = false;
            isOutdated = false;
            is64Bits = false;
            optionsPanel.SetActive(false);

            // Gets Target Folder
            string persistentPath = Application.persistentDataPath;
            // Backslashes become '/', so that the later '/'-prefixed joins such as targetDirectory
            // + "/Build" use one separator style on Windows.
            targetDirectory = persistentPath.Replace("\\", "/");
            Debug.Log("Target Directory first check is: " + targetDirectory);

            // Without a persistent path there is nowhere to install. Disabling the component stops
            // Update, and returning here skips the language setup, so no server fetch starts.
            if (string.IsNullOrEmpty(persistentPath))
            {
                enabled = false;
                return;
            }

            #region Defines the Game Build Folder Based by OS
            if (currentSystem == 0) // Windows
            {
                buildFolder = "/Build";
            }

            if (currentSystem == 1) // MacOS
            {
                // On macOS the install root moves to a folder under the user's Library/Application
                // Support. ExtractMac copies the app bundle into the same folder, so the installed
                // check and PlayButton find it there.
                targetDirectory = Path.Combine(System.Environment.GetEnvironmentVariable("HOME"), "Library/Application Support", "com.NorleNex.ZombieLauncher");
                buildFolder = "/Build.app";
            }

            if (currentSystem == 2) // Linux
            {
                buildFolder = "/Build";
            }
            #endregion

            Debug.Log("Target Directory second check is: " + targetDirectory);
            Debug.Log("Build Folder is: " + buildFolder);
            #region Check if Game was Found
            // The presence of the build folder is the only installed test at this point. A present
            // folder sets the wasInstalled pref to 1; a missing one also clears actualVersion, so
            // CheckForUpdates later sees a mismatch.
            if (Directory.Exists(targetDirectory + buildFolder))
            {
                PlayerPrefs.SetInt("wasInstalled", 1);
                wasInstalled = true;
            }
            else
            {
                PlayerPrefs.SetString("actualVersion", "");
                PlayerPrefs.SetInt("wasInstalled", 0);

                wasInstalled = false;
            }
            #endregion

            #region Sets the Icon to Turn on/off Music at Launcher
            // An isSound value of 0 means music on and 1 means off, matching what
            // LauncherMusicButton stores.
            if (PlayerPrefs.GetInt("isSound") == 0) {
                isSoundOff = false;
                soundIcon.sprite = soundOn;
            } else {
                isSoundOff = true;
                soundIcon.sprite = soundOff;
            }
            #endregion

            #region Sets the language of the Launcher
            // On the first run, while the firstTime pref is still 0, the install prefs are cleared
            // even when the folder check above found a build, so the game is downloaded again.
            // Russian (index 0) is selected, and firstTime is set so that later runs restore the
            // saved language.
            if(PlayerPrefs.GetInt("firstTime") == 0) {
                PlayerPrefs.SetString("actualVersion", "");
                PlayerPrefs.SetInt("wasInstalled", 0);

                ChangeLanguage(0);
                PlayerPrefs.SetInt("firstTime", 1);
            } else {
                // Maps the saved name back to its dropdown index; an empty or unknown name falls
                // back to index 0. ChangeLanguage then saves the name again and starts the server
                // fetch.
                currentLanguage = PlayerPrefs.GetString("actualLanguage");
                switch (currentLanguage) {
                    case "Русский":
                    ChangeLanguage(0);
                    break;
                    case "Українська":
                    ChangeLanguage(1);
                    break;
                    case "English":
                    ChangeLanguage(2);
                    break;
                    case "Português":
                    ChangeLanguage(3);
                    break;
                    case "Español":
                    ChangeLanguage(4);
                    break;
                    default:
                    ChangeLanguage(0);
                    break;
                }
                // connectingText was emptied by the reset above and the fetch started by
                // ChangeLanguage has not completed yet, so this leaves the status line blank for
                // now.
                serverMessage.text = connectingText;
            }
            #endregion

            #region Check if Game was Successfully Installed or Not
            // wasInstalled follows the pref rather than the folder check, because the first-run
            // branch may have cleared the pref after the folder check set it.
            if (PlayerPrefs.GetInt("wasInstalled") == 0) {
                wasInstalled = false;
                return;
            } else {
                wasInstalled = true;
                wasFail = false;
            }
            #endregion
        }

        /// <summary>
        /// Chooses the text file for currentLanguage, falling back to the Russian file, and starts
        /// the fetch. ChangeLanguage and Start both call it, and it does not stop a fetch that is
        /// already running.
        /// </summary>
        public void LoadServerData() {
            #region Defines witch file should be loaded from the Server Cloud
            switch (currentLanguage)
            {
                case "Русский":
                phpFile = "defaultRussian.php";
                break;
                case "Українська":
                phpFile = "defaultUkrainian.php";
                break;
                case "English":
                phpFile = "defaultEnglish.php";
                break;
                case "Português":
                phpFile = "defaultPortuguese.php";
                break;
                case "Español":
                phpFile = "defaultSpanish.php";
                break;
                default:
                phpFile = "defaultRussian.php";
                break;
            }
            #endregion

            StartCoroutine(LoadServerDataCoroutine());
        }
        #endregion

        #region File Handling Random IOException FIX / Retry Support
        /// <summary>
        /// Deletes a directory tree and retries only on IOException, up to maxFileAccesRetries
        /// attempts one second apart. Access-denied and other exceptions are logged and rethrown,
        /// which ends the coroutine. A missing directory counts as success. After the last failed
        /// attempt the loop simply ends and no result is reported.
        /// </summary>
        private IEnumerator AttemptDeleteDirectoryWithRetries(string directoryPath, string purpose) {
            int retryCount = 0;
            bool success = false;

            // The loop and the wait use the same bound: when attempt 100 fails, retryCount becomes
            // 100, and the loop ends without a 100th wait.
            while (!success && retryCount < maxFileAccesRetries) {
                try {
                    if (Directory.Exists(directoryPath)) {
                        Directory.Delete(directoryPath, true);
                    }
                    success = true;
                } catch (IOException ex) {
                    Debug.Log("Error while trying to delete directory! Error: " + ex);
                    retryCount++;
                } catch (System.UnauthorizedAccessException ex) {
                    Debug.Log("Error while trying to delete directory! Error: " + ex);
                    throw;
                } catch (System.Exception ex) {
                    Debug.Log("Error while trying to delete directory! Error: " + ex);
                    throw;
                }

                // The wait sits outside the try block because C# does not allow yield return
                // inside a try that has catch clauses.
                if (!success && retryCount < maxFileAccesRetries) {
                    yield return new WaitForSeconds(fileAccesDelay);
                }
            }
        }

        /// <summary>
        /// Same retry scheme for a single file, without logging. It removes an old archive before a
        /// download and the unpacked archive after extraction. The Exists check skips a missing
        /// file, so that case also counts as success.
        /// </summary>
        private IEnumerator AttemptDeleteFileWithRetries(string filePath, string purpose) {
            int retryCount = 0;
            bool success = false;

            while (!success && retryCount < maxFileAccesRetries) {
                try {
                    if (File.Exists(filePath)) {
                        File.Delete(filePath);
                    }
                    success = true; // File deleted or didn't exist
                } catch (IOException) {
                    retryCount++;
                } catch (System.UnauthorizedAccessException) {
                    throw;
                } catch (System.Exception) {
                    throw;
                }

                if (!success && retryCount < maxFileAccesRetries) {
                    yield return new WaitForSeconds(fileAccesDelay);
                }
            }
        }
        #endregion

        #region Server-data Load Method
        /// <summary>
        /// Fetches the language file and splits its text into the UI strings in a fixed order that
        /// must match the server file. Index 0 is playText, 5 is serverText (the game version) and
        /// 17 is launcherCurrentVersion. Both outcomes end in LoadLocalData, and isOnline tells it
        /// whether to keep these values or use the built-in tables.
        /// </summary>
        private IEnumerator LoadServerDataCoroutine() {
            using (UnityWebRequest www = UnityWebRequest.Get(serverAddress + phpFile)) {
                serverMessage.text = connectingText;
                // Requests time out after 30 seconds; a timeout ends as a non-success result and
                // takes the offline branch.
                www.timeout = 30;
                yield return www.SendWebRequest();

                #region Defines the server text information getting in the parts
                if (www.result == UnityWebRequest.Result.Success) {
                    // Split the content into parts
                    string[] details = www.downloadHandler.text.Split(new string[] { " - " }, System.StringSplitOptions.None);
                    // The split on " - " uses StringSplitOptions.None, which keeps empty parts, so
                    // positions stay fixed even when a field is blank. The reply needs at least 24
                    // parts, indices 0 to 23; with fewer, the indexing throws and the coroutine
                    // stops before LoadLocalData.
                    playText = details[0];
                    failText = details[1];
                    updateText = details[2];
                    downloadText = details[3];
                    startText = details[4];
                    serverText = details[5];
                    offlineText = details[6];
                    connectingText = details[7];
                    welcomeText = details[8];
                    repairText = details[9];
                    outdateText = details[10];
                    launcherRepairText = details[11];
                    currentText = details[12];
                    patchText = details[13];
                    launcherUpdateText = details[14];
                    launcherOpenGame = details[15];
                    launcherOpenLauncher = details[16];
                    launcherCurrentVersion = details[17];
                    launcherWarning = details[18];
                    launcherSendReport = details[19];
                    launcherSupport = details[20];
                    supportMessage = details[21];
                    sentTicket = details[22];
                    serverIssue = details[23];
                    // With isOnline true, UpdateTexts keeps these server strings and only sets the
                    // form labels.
                    isOnline = true;
                    wasFail = false;
                    serverVersion.color = Color.white;
                    serverVersion.text = serverText;
                    LoadLocalData();
                } else {
                    // Offline, the strings emptied by StartLauncher stay empty until UpdateTexts
                    // fills them from its tables; wasFail records the failed fetch.
                    isOnline = false;
                    wasFail = true;
                    LoadLocalData();
                }
                #endregion
            }
        }
        #endregion

        #region Launcher Self-Update Support
        /// <summary>
        /// Windows-only self-update started by LoadLocalData. It downloads the archive matching the
        /// bitness into targetDirectory, unpacks it there with overwrite, checks for the
        /// executable, deletes the archive, starts the new executable and quits. A failed download,
        /// a failed extraction or a missing executable updates the status, sets isDownloading back
        /// to false and stops. Deleting the archive runs before the launch, so a locked file can
        /// delay the launch by up to about 99 seconds of retries.
        /// </summary>
        private IEnumerator LoadNewLauncher()
        {
            DetectOSBitness();

            string extensionZip = string.Empty;
            string exeFileName = string.Empty; // This is for the launcher's own EXE

            // --- Determine the launcher's own ZIP file and executable name based on the OS and bitness ---
            if (is64Bits)
            {
                extensionZip = "/zombieLauncher_x64.zip";
                exeFileName = "/zombieLauncher_x64.exe"; // Launcher's own EXE name
            }
            else
            {
                extensionZip = "/zombieLauncher_x86.zip";
                exeFileName = "/zombieLauncher_x86.exe"; // Launcher's own EXE name
            }

           // LoadLocalData already set isDownloading before starting this coroutine, so
           // DownloadGame's guard stays closed for the whole self-update.
           LoadDefaultExtraction();
            localZipFilePath = targetDirectory + extensionZip;

            // --- CRITICAL: Ensure any old ZIP is cleaned up BEFORE download starts ---
            if (File.Exists(localZipFilePath))
            {
                Debug.Log($"DEBUG: Found existing ZIP at '{localZipFilePath}'. Attempting to delete.");
                // An old archive at the same path is removed before DownloadHandlerFile writes the
                // new one.
                yield return StartCoroutine(AttemptDeleteFileWithRetries(localZipFilePath, "pre-download ZIP"));
            }

            // --- Download Logic ---
            Debug.Log("DEBUG: Starting download from server!");
            Debug.Log($"DEBUG: Saving downloaded ZIP to: {localZipFilePath}");

            using (UnityWebRequest request = UnityWebRequest.Get(launcherFileUrl))
            {
                // Assign a DownloadHandlerFile to handle saving directly to disk
                request.downloadHandler = new DownloadHandlerFile(localZipFilePath);

                // The request is not yielded on. The loop below polls isDone each frame so that it
                // can copy downloadProgress into the slider; 0.42, for example, is 42 percent
                // done.
                request.SendWebRequest();

                // The loop also ends as soon as result reports a connection or protocol error,
                // without waiting for isDone.
                while (!request.isDone && request.result != UnityWebRequest.Result.ConnectionError && request.result != UnityWebRequest.Result.ProtocolError)
                {
                    if (downloadProgressBar != null)
                    {
                        downloadProgressBar.value = request.downloadProgress;
                    }
                    yield return null; // Wait for next frame
                }

                // Any result other than Success stops here. A leftover file at localZipFilePath is
                // removed by the pre-download check of the next attempt.
                if (request.result != UnityWebRequest.Result.Success)
                {
                    if (progressBar != null) progressBar.SetActive(false);
                    if (serverMessage != null) serverMessage.text = failText;
                    isDownloading = false;
                    yield break;
                }

                // Ensure progress bar hits 100% on success
                if (downloadProgressBar != null) downloadProgressBar.value = 1f;
            }

            // --- Extraction Logic ---
            if (serverMessage != null)
            {
                serverMessage.text = "Extracting update...";
            }
            Debug.Log("DEBUG: Proceeding to extraction.");


            string fullExtractedExePath = string.Empty;
            // The overload with true overwrites files already in targetDirectory from an earlier
            // extraction instead of throwing on them.
            try
            {
                // Extract the downloaded ZIP directly to targetDirectory
                ZipFile.ExtractToDirectory(localZipFilePath, targetDirectory, true);
                Debug.Log($"DEBUG: Successfully extracted ZIP to: {targetDirectory}");

                // Directly check for the expected EXE name in the extraction folder.
                // The expected EXE name (e.g., "/zombieLauncher_x64.exe") is appended to targetDirectory.
                fullExtractedExePath = targetDirectory + exeFileName;

                // Only targetDirectory + exeFileName is checked, so the executable must sit at the
                // top level of the archive.
                if (!File.Exists(fullExtractedExePath))
                {
                    Debug.LogError($"ERROR: Extracted executable not found at: {fullExtractedExePath}. Please verify the contents and structure of your ZIP file.");
                    if (serverMessage != null) serverMessage.text = "Error: Extracted file missing.";
                    isDownloading = false;
                    yield break; // Abort if executable not found
                }

                Debug.Log($"DEBUG: Extracted EXE confirmed at: {fullExtractedExePath}");

            }
            catch (System.IO.IOException ex)
            {
                if (progressBar != null) progressBar.SetActive(false);
                if (serverMessage != null) serverMessage.text = failText;
                Debug.LogError($"ERROR: Failed to extract new launcher version! I/O Error: {ex.Message}");
                Debug.LogWarning("WARNING: This often indicates a corrupted ZIP file or permissions issue during extraction. Verify downloaded ZIP.");
                isDownloading = false;
                yield break;
            }
            catch (System.Exception ex)
            {
                if (progressBar != null) progressBar.SetActive(false);
                if (serverMessage != null) serverMessage.text = failText;
                Debug.LogError($"ERROR: Failed to extract new launcher version! System Error: {ex.Message}");
                Debug.LogWarning("WARNING: This could be a corrupted ZIP or other unexpected issue during extraction. Verify downloaded ZIP.");
                isDownloading = false;
                yield break;
            }

            // --- ZIP file cleanup AFTER successful extraction ---
            yield return StartCoroutine(AttemptDeleteFileWithRetries(localZipFilePath, "post-extraction ZIP"));


            // --- Launch the newly extracted executable ---
            if (serverMessage != null) serverMessage.text = "Launching update...";
            Debug.Log("DEBUG: Attempting to launch extracted executable.");

            try
            {
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                startInfo.FileName = fullExtractedExePath; // Use the actual path of the new launcher EXE
                startInfo.UseShellExecute = true; // Crucial for GUI applications and for them to run independently

                // Set WorkingDirectory to the directory containing the new executable for proper path resolution
                startInfo.WorkingDirectory = Path.GetDirectoryName(fullExtractedExePath);

                startInfo.Verb = "runas"; // This forces UAC elevation to avoid "Access Denied" on new launch
                System.Diagnostics.Process.Start(startInfo);

                Debug.Log($"DEBUG: Launcher process started successfully: {fullExtractedExePath}");

                // Quit is only reached after Process.Start returned; if starting throws, the catch
                // below keeps this launcher open and shows the error text.
                Application.Quit(); // Quit the old launcher immediately
            }
            catch (System.Exception ex)
            {
                Debug.LogError($"CRITICAL ERROR: Failed to execute launcher or quit application: {ex.Message}");
                if (serverMessage != null) serverMessage.text = "Error launching: " + ex.Message;
                if (progressBar != null) progressBar.SetActive(false);
                infoScreen.SetActive(false);
            }

            // Reached after a failed launch, and also after Quit was requested.
            isDownloading = false;
        }
        #endregion

        #region Extract Zip File Methods
        #region Extract Zip File on Windows
        /// <summary>
        /// Downloads and installs the Windows game archive for the current bitness, then records
        /// serverText as the installed version. DownloadWin starts it by name. Its isDownloading
        /// guard runs synchronously inside that StartCoroutine call, before DownloadGame sets the
        /// flag, which is why the guard passes.
        /// </summary>
        private IEnumerator ExtractWin() {
            DetectOSBitness();

            if (isDownloading) {
                yield break;
            }

            string extensionZip = string.Empty;

            // DetectOSBitness has just run, so exactly one of the two blocks applies; a 64-bit
            // process, for example, picks the x64 URL and saves to targetDirectory +
            // "/WinBuild_x64.zip".
            if (is64Bits) {
                winFileUrl = "https://downloads.example/zombieapocalypse/launcher/WinBuild_x64.zip";
                extensionZip = "/WinBuild_x64.zip";
            }

            if (!is64Bits) {
                winFileUrl = "https://downloads.example/zombieapocalypse/launcher/WinBuild_x86.zip";
                extensionZip = "/WinBuild_x86.zip";
            }

            LoadDefaultExtraction();
            localZipFilePath = targetDirectory + extensionZip;

            // When the stored version differs from serverText, the install counts as outdated. If
            // an old archive exists, the prefs are cleared, so an interrupted update is not taken
            // as installed, and the archive is deleted. When the versions match, an existing
            // archive is not deleted first.
            if (PlayerPrefs.GetString("actualVersion") != serverText) {
                isOutdated = true;

                // Try to delete existing zip file with retries
                if (File.Exists(localZipFilePath)) {                 
                    PlayerPrefs.SetInt("wasInstalled", 0);
                    PlayerPrefs.SetString("actualVersion", "");
                    yield return StartCoroutine(AttemptDeleteFileWithRetries(localZipFilePath, "pre-download ZIP"));                  
                }
            }

            using (UnityWebRequest request = UnityWebRequest.Get(winFileUrl)) {
                request.downloadHandler = new DownloadHandlerFile(localZipFilePath);
                request.SendWebRequest();

                #region Process Bar Update Loop
                // Same per-frame polling as LoadNewLauncher: the slider follows downloadProgress
                // until the request finishes or reports a connection or protocol error.
                while (!request.isDone && request.result != UnityWebRequest.Result.ConnectionError && request.result != UnityWebRequest.Result.ProtocolError) {
                    if (downloadProgressBar != null) {
                        downloadProgressBar.value = request.downloadProgress;
                    }

                    yield return null;
                }
                #endregion

                #region Check Failures in the Process
                // Connection and protocol errors reset the install prefs, so the next check starts
                // a fresh download.
                if (request.result == UnityWebRequest.Result.ConnectionError || request.result == UnityWebRequest.Result.ProtocolError) {
                    isDownloading = false;
                    wasInstalled = false;
                    progressBar.SetActive(false);
                    serverMessage.text = failText;
                    PlayerPrefs.SetInt("wasInstalled", 0);
                    PlayerPrefs.SetString("actualVersion", "");
                    yield break;
                }
                #endregion

                if (downloadProgressBar != null) {
                    downloadProgressBar.value = 1f;
                }
            }

            #region Extract Full-Zip Build on Windows OS
            serverMessage.text = updateText;
            

            try {
                // Extraction must produce targetDirectory + buildFolder ("/Build"), because
                // StartLauncher's installed check and PlayButton look for the game there.
                ZipFile.ExtractToDirectory(localZipFilePath, targetDirectory, true);
            } catch (System.IO.IOException ex) {
                isDownloading = false;
                wasInstalled = false;
                progressBar.SetActive(false);
                serverMessage.text = failText;
                PlayerPrefs.SetInt("wasInstalled", 0);
                PlayerPrefs.SetString("actualVersion", "");
                Debug.Log("Failed to extract Win version! Error: " + ex);
                yield break;
            } catch (System.Exception ex)
            {
                isDownloading = false;
                wasInstalled = false;
                progressBar.SetActive(false);
                serverMessage.text = failText;
                PlayerPrefs.SetInt("wasInstalled", 0);
                PlayerPrefs.SetString("actualVersion", "");
                Debug.Log("Failed to extract Win version! Error: " + ex);
                yield break;
            }

            // The archive is deleted only after a successful extraction; the failure paths above
            // leave it on disk.
            yield return StartCoroutine(AttemptDeleteFileWithRetries(localZipFilePath, "post-extraction ZIP"));
            #endregion

            // Success state. The actualVersion = serverText written here is what CheckForUpdates
            // and Update compare on later runs, and wasInstalled = 1 matches the build folder that
            // now exists.
            isDownloading = false;
            serverMessage.text = welcomeText;
            progressBar.SetActive(false);
            canStart = true;
            isOutdated = false;
            wasInstalled = true;
            PlayerPrefs.SetInt("wasInstalled", 1);
            PlayerPrefs.SetString("actualVersion", serverText);
            progressBar.SetActive(false);
            serverVersion.text = serverText;
            serverMessage.text = welcomeText;
            playButton.text = playText;
            wasFail = false;
        }
        #endregion

        #region Extract Zip File on MacOS
        /// <summary>
        /// Installs the macOS build from a disk image. It downloads the .dmg, checks that the file
        /// can be read, removes the quarantine attribute, mounts the image at a fixed /Volumes
        /// point, copies the app bundle with cp -R, unmounts and deletes the image. Each shell step
        /// runs through ExecuteShellCommand and reports through a callback; the callback sets a
        /// flag that the method tests next.
        /// </summary>
        private IEnumerator ExtractMac()
        {
            if (isDownloading)
            {
                yield break;
            }

            LoadDefaultExtraction();
            // The image path is kept in localZipFilePath, so the same pre-download and
            // post-install delete steps as the zip platforms apply to it.
            localZipFilePath = targetDirectory + "/MacBuild.dmg";

            if (PlayerPrefs.GetString("actualVersion") != serverText)
            {
                isOutdated = true;

                if (File.Exists(localZipFilePath))
                {
                    PlayerPrefs.SetInt("wasInstalled", 0);
                    PlayerPrefs.SetString("actualVersion", "");
                    yield return StartCoroutine(AttemptDeleteFileWithRetries(localZipFilePath, "pre-download ZIP"));
                }
            }

            using (UnityWebRequest request = UnityWebRequest.Get(macFileUrl))
            {
                request.downloadHandler = new DownloadHandlerFile(localZipFilePath);
                request.SendWebRequest();

                #region Process Bar Update Loop
                // Loop until the request is done or there's a network error
                while (!request.isDone && request.result != UnityWebRequest.Result.ConnectionError && request.result != UnityWebRequest.Result.ProtocolError)
                {
                    if (downloadProgressBar != null)
                    {
                        downloadProgressBar.value = request.downloadProgress;
                    }
                    yield return null; // Wait for next frame
                }
                #endregion

                #region Check Failures in the Process
                if (request.result == UnityWebRequest.Result.ConnectionError || request.result == UnityWebRequest.Result.ProtocolError)
                {
                    isDownloading = false;
                    wasInstalled = false;
                    progressBar.SetActive(false);
                    serverMessage.text = failText;
                    PlayerPrefs.SetInt("wasInstalled", 0);
                    PlayerPrefs.SetString("actualVersion", "");
                    yield break;
                }
                #endregion

                // Ensure the progress bar reaches 100% only on successful completion
                if (downloadProgressBar != null)
                {
                    downloadProgressBar.value = 1f;
                }
            }

            #region Extract Full-Zip Build on Mac OS
                        Debug.Log(File.Exists(localZipFilePath) ? "DMG file exists" : "DMG file DOES NOT exist");

            Debug.Log($"DEBUG: Checking DMG file at: {localZipFilePath}");
            // Reading the first 100 bytes shows that the file can be opened before any shell step
            // runs; an exception here sets wasFail and stops.
            if (File.Exists(localZipFilePath)) {
                Debug.Log($"DEBUG: DMG file exists. Size: {new FileInfo(localZipFilePath).Length} bytes.");
                // Quick read test (safer than full load)
                try {
                    using (FileStream fs = File.OpenRead(localZipFilePath)) {
                        byte[] buffer = new byte[100]; // small test read
                        fs.Read(buffer, 0, buffer.Length);
                        Debug.Log("DEBUG: Successfully read a portion of the DMG file, confirming basic read access.");
                    }
                } catch (System.Exception e) {
                    Debug.LogError($"DEBUG: Failed to read DMG file due to permissions or corruption: {e.Message}");
                    wasFail = true;
                    if (serverMessage != null) serverMessage.text = "DMG file corrupted or inaccessible. Please try again.";
                    yield break;
                }

                // Attempt to remove quarantine attribute
                Debug.Log($"DEBUG: Attempting to remove quarantine attribute from DMG: {localZipFilePath}");
                // xattr -d removes the com.apple.quarantine attribute that macOS attaches to
                // downloaded files. A failure is only logged and the install continues.
                yield return StartCoroutine(ExecuteShellCommand($"xattr -d com.apple.quarantine {QuoteForShell(localZipFilePath)}", (success) => {
                    if (success) {
                        Debug.Log("DEBUG: Successfully removed quarantine attribute (if present).");
                    } else {
                        Debug.LogWarning("DEBUG: Failed to remove quarantine attribute (might not be present, or permissions issue for xattr).");
                    }
                }));

            } else {
                Debug.LogError("DEBUG: DMG file DOES NOT exist, cannot proceed with mounting.");
                wasFail = true;
                if (serverMessage != null) serverMessage.text = "Downloaded DMG file not found. Please try again.";
                yield break; // Stop execution here if file doesn't exist
            }

            if (File.Exists(localZipFilePath)) {
                Debug.Log($"Downloaded DMG size: {new System.IO.FileInfo(localZipFilePath).Length} bytes");
            }
            serverMessage.text = updateText;

            #region Mounting Stage
            // The mount point is fixed, so a mount left from an earlier run occupies it; the block
            // below tries to detach it first and stops when wasFail is set.
            string mountPoint = "/Volumes/MacBuild";
            Debug.Log($"mountPoint variable value is: {mountPoint}");

            string appName = "Build.app";
            Debug.Log($"appName variable value is: {appName}");

            // Built the same way as targetDirectory on macOS in StartLauncher, so the copied
            // bundle lands at targetDirectory + buildFolder.
            string destinationAppSupportPath = System.IO.Path.Combine(
                System.Environment.GetEnvironmentVariable("HOME"),
                "Library/Application Support",
                "com.NorleNex.ZombieLauncher"
            );
            Debug.Log($"destinationAppSupportPath variable value is: {destinationAppSupportPath}");

            // QuoteForShell single-quotes the paths, so a space such as the one in "Application
            // Support" stays inside one shell word.
            string mountCommand = $"hdiutil attach {QuoteForShell(localZipFilePath)} -mountpoint {QuoteForShell(mountPoint)}";
            Debug.Log($"Mount Command is: {mountCommand}");

            Debug.Log($"DEBUG: Checking if mount point directory exists: {mountPoint}");
            if (Directory.Exists(mountPoint)) {
                Debug.LogWarning($"DEBUG: Mount point '{mountPoint}' already exists. This might indicate a stale mount or a conflict. Trying to detach first.");
                yield return StartCoroutine(UnmountDMG(mountPoint, (success) => {
                    if (success) {
                        Debug.Log($"DEBUG: Successfully detached stale mount point '{mountPoint}'.");
                    } else {
                        Debug.LogError($"DEBUG: Failed to detach existing mount point '{mountPoint}'. Cannot proceed with new mount. Manual cleanup may be required.");
                        wasFail = true; // Mark as failed if can't detach
                        if (serverMessage != null) serverMessage.text = "Mount point conflict. Please restart and try again, or manually unmount.";
                    }
                }));
                // Stop if the stale mount could not be detached.
                if (wasFail) yield break;
            }

            // The callback runs synchronously inside ExecuteShellCommand, so mountFailed holds
            // this attempt's result by the time the next line reads it.
            yield return StartCoroutine(ExecuteShellCommand(mountCommand, (success) =>
            {
                mountFailed = !success;
                if (!success) Debug.LogError("Failed to mount DMG.");
            }));

            if (mountFailed)
            {
                wasFail = true;
            }
            else
            {
                Debug.Log("DMG mounted successfully.");

                // Now proceed to copy
                if (!Directory.Exists(destinationAppSupportPath)) {
                    Debug.Log("Folder dont exist! Creating!");
                    Directory.CreateDirectory(destinationAppSupportPath);
                }

                string sourceAppPath = System.IO.Path.Combine(mountPoint, appName);
                Debug.Log($"sourceAppPath variable value is: {sourceAppPath}");
                // The destination directory exists by this point, so cp -R copies the bundle into
                // it as destination/Build.app; a destination that did not exist would receive the
                // bundle's contents under its own name instead.
                string copyCommand = $"cp -R {QuoteForShell(sourceAppPath)} {QuoteForShell(destinationAppSupportPath)}";
                Debug.Log($"Copy Command is: {copyCommand}");

                yield return StartCoroutine(ExecuteShellCommand(copyCommand, (success) =>
                {

                    copyFailed = !success;
                    if (!success) Debug.Log("Copy from DMG was a failure and aborted!");

                }));

                // A failed copy still detaches the image, without a callback, and leaves the prefs
                // unchanged, so the game is not marked installed.
                if (copyFailed)
                {
                    wasFail = true;
                    yield return StartCoroutine(UnmountDMG(mountPoint)); // Still try to unmount cleanly

                }
                else
                {
                    Debug.Log("Application bundle copied successfully.");

                    // Unmount
                    yield return StartCoroutine(UnmountDMG(mountPoint, (success) =>
                    {
                        unmountFailed = !success;
                        if (!success) Debug.Log("Unmount DMG was a failure and aborted!");
                    }));

                    if (unmountFailed)
                    {
                        wasFail = true;
                    }

                    Debug.Log("DMG unmounted successfully.");
                    #endregion

                    // Try to delete existing zip file with retries
                    yield return StartCoroutine(AttemptDeleteFileWithRetries(localZipFilePath, "post-extraction ZIP"));

                    // Final state update
                    isDownloading = false;
                    // Same success state as the other platforms: wasInstalled = 1 and
                    // actualVersion = serverText.
                    serverMessage.text = welcomeText;
                    progressBar.SetActive(false);
                    canStart = true;
                    isOutdated = false;
                    wasInstalled = true;
                    PlayerPrefs.SetInt("wasInstalled", 1);
                    PlayerPrefs.SetString("actualVersion", serverText);
                    progressBar.SetActive(false);
                    serverVersion.text = serverText;
                    serverMessage.text = welcomeText;
                    playButton.text = playText;
                    wasFail = false;
                }
            }

            // Reached after a mount or copy failure: the bar is hidden, failText is shown, and
            // isDownloading is cleared so that DownloadGame can start again.
            if (wasFail) {
                isDownloading = false;
                progressBar.SetActive(false);
                serverMessage.text = failText;
            }
        }
        #endregion
        #endregion

        #region Extract Zip File on Linux
        /// <summary>
        /// Linux variant of ExtractWin with a single archive and no bitness choice. The guard,
        /// pre-download delete, polling, failure reset, extraction and success state are the same.
        /// The extracted binary is not made executable here; PlayButton runs chmod on the first
        /// play.
        /// </summary>
        private IEnumerator ExtractLinux() {
            if (isDownloading) {
                yield break;
            }

            LoadDefaultExtraction();
            localZipFilePath = targetDirectory + "/LinuxBuild.zip";

            if (PlayerPrefs.GetString("actualVersion") != serverText) {
                isOutdated = true;

                // Try to delete existing zip file with retries
                if (File.Exists(localZipFilePath)) {
                    PlayerPrefs.SetInt("wasInstalled", 0);
                    PlayerPrefs.SetString("actualVersion", ""); 
                    yield return StartCoroutine(AttemptDeleteFileWithRetries(localZipFilePath, "pre-download ZIP"));
                }
            }

            using (UnityWebRequest request = UnityWebRequest.Get(linuxFileUrl)) {
                request.downloadHandler = new DownloadHandlerFile(localZipFilePath);
                request.SendWebRequest();

                #region Process Bar Update Loop
                while (!request.isDone && request.result != UnityWebRequest.Result.ConnectionError && request.result != UnityWebRequest.Result.ProtocolError) {
                    if (downloadProgressBar != null) {
                        downloadProgressBar.value = request.downloadProgress;
                    }
                    yield return null;
                }
                #endregion

                #region Check Failures in the Process
                if (request.result == UnityWebRequest.Result.ConnectionError || request.result == UnityWebRequest.Result.ProtocolError) {
                    isDownloading = false;
                    wasInstalled = false;
                    progressBar.SetActive(false);
                    serverMessage.text = failText;
                    PlayerPrefs.SetInt("wasInstalled", 0);
                    PlayerPrefs.SetString("actualVersion", "");
                    yield break;
                }
                #endregion

                if (downloadProgressBar != null) {
                    downloadProgressBar.value = 1f;
                }
            }

            #region Extract Full-Zip Build on Linux OS
            serverMessage.text = updateText;

            try {           
                ZipFile.ExtractToDirectory(localZipFilePath, targetDirectory, true);
            } catch (System.IO.IOException) {
                isDownloading = false;
                wasInstalled = false;
                progressBar.SetActive(false);
                serverMessage.text = failText;
                PlayerPrefs.SetInt("wasInstalled", 0);
                PlayerPrefs.SetString("actualVersion", ""); 
                yield break;
            }   catch (System.Exception) {
                isDownloading = false;
                wasInstalled = false;
                progressBar.SetActive(false);
                serverMessage.text = failText;
                PlayerPrefs.SetInt("wasInstalled", 0);
                PlayerPrefs.SetString("actualVersion", ""); 
                yield break;
            }

            yield return StartCoroutine(AttemptDeleteFileWithRetries(localZipFilePath, "post-extraction ZIP"));
            #endregion

            isDownloading = false;
            serverMessage.text = welcomeText;
            progressBar.SetActive(false);
            canStart = true;
            isOutdated = false;
            wasInstalled = true;
            PlayerPrefs.SetInt("wasInstalled", 1);
            PlayerPrefs.SetString("actualVersion", serverText);
            progressBar.SetActive(false);
            serverVersion.text = serverText;
            serverMessage.text = welcomeText;
            playButton.text = playText;
            wasFail = false;
        }
        #endregion

        #region Unix command controller
        /// <summary>
        /// Runs one command line through /bin/bash -c and reports success to callback when the exit
        /// code is 0. Although it is a coroutine, all the work happens before its only yield, so
        /// the Unity main thread waits until the command has finished.
        /// </summary>
        private IEnumerator ExecuteShellCommand(string command, System.Action<bool> callback) {
            // The whole command becomes a single bash argument wrapped in double quotes, so any
            // embedded double quotes are backslash-escaped. Single-quoted paths from QuoteForShell
            // pass through unchanged, and bash removes those quotes.
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo {
                FileName = "/bin/bash",
                Arguments = "-c \"" + command.Replace("\"", "\\\"") + "\"", // Escape quotes if needed
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            System.Diagnostics.Process process = new System.Diagnostics.Process { StartInfo = startInfo };
            bool success = false;
            string output = "";
            string errorOutput = "";

            try
            {
                process.Start();
                // Stdout is read to the end, then stderr, and both before WaitForExit, so the two
                // strings hold the whole output by the time the exit code is read.
                output = process.StandardOutput.ReadToEnd();
                errorOutput = process.StandardError.ReadToEnd();
                process.WaitForExit();

                if (process.ExitCode == 0)
                {
                    success = true;
                    Debug.Log($"Command '{command}' executed successfully.");
                    if (!string.IsNullOrEmpty(output)) Debug.Log("Command Output: " + output);
                }
                else
                {
                    success = false; // Mark as not successful
                    Debug.LogError($"Command '{command}' failed with exit code {process.ExitCode}.");
                    if (!string.IsNullOrEmpty(errorOutput)) {
                        // The checks below run in order and stop at the first match. The generic
                        // "not found" test comes last because "command not found" also contains
                        // it.
                        Debug.LogError("Command StdErr: " + errorOutput);
                        // More specific error checks
                        if (errorOutput.ToLower().Contains("no such file or directory")) {
                            Debug.LogError("Specific Error: File or directory not found during command execution.");
                        } else if (errorOutput.ToLower().Contains("command not found")) {
                            Debug.LogError("Specific Error: Shell command not found. Check if the executable is installed or in PATH.");
                        } else if (errorOutput.ToLower().Contains("image not recognized") && command.Contains("hdiutil attach")) {
                            // This is the specific error for DMG mounting issues
                            Debug.LogError("Specific Error: DMG image not recognized or corrupted, or the DMG file path is incorrect.");
                        } else if (errorOutput.ToLower().Contains("not found")) {
                            Debug.LogError("Specific Error: A referenced resource (e.g., a file or path within the command arguments) was not found.");
                        }
                    }
                    if (!string.IsNullOrEmpty(output)) Debug.LogError("Command StdOut: " + output); // Also log StdOut if failed, for more context
                }
            } catch (System.Exception e)
            {
                success = false;
                Debug.LogError($"Exception executing command '{command}': {e.Message}");
                Debug.LogError(e.StackTrace); // Log stack trace for deeper debugging
            } finally {
                process.Dispose(); // Ensure process resources are released
                callback?.Invoke(success); // Invoke the callback with the final success status
            }
            yield break;
        }        

        /// <summary>
        /// Wraps a value in single quotes for bash and turns each embedded ' into '\'' (close the
        /// quote, add an escaped quote, reopen). For example, /Volumes/My Build becomes
        /// '/Volumes/My Build', and it's becomes 'it'\''s'.
        /// </summary>
        private string QuoteForShell(string value) {
            return "'" + value.Replace("'", "'\\''") + "'";
        }

        /// <summary>
        /// Detaches a mounted image with hdiutil detach. onComplete may be null, because
        /// ExecuteShellCommand invokes it with ?.. The method also sets the status line to
        /// welcomeText before the result is known.
        /// </summary>
        private IEnumerator UnmountDMG(string mountPoint, System.Action<bool> onComplete = null) {
            serverMessage.text = welcomeText;
            string detachCommand = $"hdiutil detach {QuoteForShell(mountPoint)}";
            Debug.Log($"Executing unmount command: {detachCommand}");
            yield return StartCoroutine(ExecuteShellCommand(detachCommand, onComplete));
        }
        #endregion
        #endregion

        #region Detectors for OSs behaviors
        /// <summary>
        /// Sets is64Bits from the OS first and then, when the pointer size is 4 or 8, from the
        /// running process, so the process wins. A 32-bit launcher on 64-bit Windows gets false and
        /// downloads the x86 archives. The OS value remains only if IntPtr.Size is neither 4 nor 8.
        /// </summary>
        public void DetectOSBitness() {
            if (System.Environment.Is64BitOperatingSystem) {
                is64Bits = true;
            } else {
                is64Bits = false;
            }

            if (System.IntPtr.Size == 8) {
                is64Bits = true;
                return;
            }

            if (System.IntPtr.Size == 4) {
                is64Bits = false;
                return;
            }
        }

        /// <summary>
        /// Sets a 1000x800 windowed resolution and maps Application.platform to currentSystem. The
        /// three tests are separate ifs, so a later one overwrites an earlier one; tvOS and
        /// visionOS count as macOS (1). If nothing matches, currentSystem keeps its default 0, the
        /// Windows code.
        /// </summary>
        private void CheckSystem() {
            infoScreen.SetActive(false);
            Screen.SetResolution(1000, 800, false);

            // Detect Windows
            if (Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.WindowsServer) {
                currentSystem = 0;
            }

            // Detect macOS (Editor is usually indicative of Mac)
            if (Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.OSXServer ||
                Application.platform == RuntimePlatform.OSXEditor ||
                Application.platform == RuntimePlatform.tvOS ||
                Application.platform == RuntimePlatform.VisionOS
            ) {
                currentSystem = 1;
            }

            // Detect Linux
            if (Application.platform == RuntimePlatform.LinuxPlayer ||
                Application.platform == RuntimePlatform.LinuxEditor ||
                Application.platform == RuntimePlatform.LinuxServer) {
                currentSystem = 2;
            }

            // Crucial: Override based on your specific boolean flags if they are explicitly set
            if (isMac) currentSystem = 1;
            if (isLinux) currentSystem = 2;

        }
        #endregion

        #region Language Support Methods
        /// <summary>
        /// Chooses between a launcher self-update and the normal text setup once the server fetch
        /// ends. When offline, or when the launcherActualVersion pref equals
        /// launcherCurrentVersion, it runs UpdateTexts and hides the update button. Otherwise
        /// Windows starts LoadNewLauncher, unless a download is already running, and other
        /// platforms run UpdateTexts and show the update button.
        /// </summary>
        private void LoadLocalData() {
            if (isOnline && PlayerPrefs.GetString("launcherActualVersion") != launcherCurrentVersion) {
                if(currentSystem == 0) {
                    if (!isDownloading) {
                        DetectOSBitness();

                        infoText.text = launcherUpdateText;
                        infoScreen.SetActive(true);

                        if(is64Bits) {
                            launcherFileUrl = "https://downloads.example/zombieapocalypse/launcher/zombieLauncher_x64.zip";
                        } else {
                            launcherFileUrl = "https://downloads.example/zombieapocalypse/launcher/zombieLauncher_x86.zip";
                        }
                        progressBar.SetActive(true);
                        serverMessage.text = launcherUpdateText;
                        // isDownloading is set before the coroutine starts, so DownloadGame cannot
                        // begin a game download next to the self-update; UpdateTexts and
                        // CheckStatus are skipped on this path.
                        isDownloading = true;
                        StartCoroutine("LoadNewLauncher");
                    }
                } else {
                    UpdateTexts();
                    updateLauncherButton.SetActive(true);
                    // Written after UpdateTexts has set patchInfo to patchText, so the warning
                    // replaces the patch notes.
                    patchInfo.text = launcherWarning;
                }
            } else {
                UpdateTexts();
                updateLauncherButton.SetActive(false);
            }

        }   

        /// <summary>
        /// Maps a dropdown index to a language name: 0 Russian, 1 Ukrainian, 2 English, 3
        /// Portuguese, 4 Spanish. Any other index takes the default case and acts like 0. The name
        /// is saved in the actualLanguage pref and the texts are fetched again, so each call starts
        /// a new fetch that ends in LoadLocalData.
        /// </summary>
        public void ChangeLanguage(int newLanguage) {
            switch (newLanguage) {    
                default:
                    currentLanguage = "Русский";
                    languageDropdown.value = 0;
                break;
                case 0:
                    currentLanguage = "Русский";
                    languageDropdown.value = 0;
                    break;    
                case 1:
                    currentLanguage = "Українська";
                    languageDropdown.value = 1;
                    break;    
                case 2:
                    currentLanguage = "English";
                    languageDropdown.value = 2;
                    break;  
                case 3:
                    currentLanguage = "Português";
                    languageDropdown.value = 3;
                    break;  
                case 4:
                    currentLanguage = "Español";
                    languageDropdown.value = 4;
                    break;  
            }
            PlayerPrefs.SetString("actualLanguage", currentLanguage);
            LoadServerData();
        }

        /// <summary>
        /// Fills the visible texts and then runs CheckStatus. Offline, it loads the strings from
        /// the tables below and sets serverText to the stored actualVersion, so the versions always
        /// match and an installed game becomes playable without the server; a missing install still
        /// goes to DownloadGame. Online, it keeps the server strings, writes only the form labels,
        /// and clears canStart when serverText differs from the stored version.
        /// </summary>
        private void UpdateTexts() {
            if (!isOnline) {
                switch (currentLanguage) {
                    case "Русский":
                        playText = "Играть";
                        failText = "Обновление не удалось! Нажмите, чтобы повторить.";
                        updateText = "Загружается обновление...";
                        downloadText = "Игра загружается...";
                        startText = "Идет инициализация...";
                        offlineText = "Сервер недоступен";
                        connectingText = "Подключаемся...";
                        welcomeText = "Добро пожаловать в\u00A0лаунчер «Zомби-Апокалипсис»!";
                        repairText = "ОТРЕМОНТИРОВАТЬ УСТАНОВКУ";
                        outdateText = "Игра устарел!";
                        launcherRepairText = "Восстановление установки...";
                        currentText = "Версия";
                        // With no server version available, the stored installed version is used;
                        // the text is empty when nothing is installed.
                        serverText = PlayerPrefs.GetString("actualVersion");
                        patchText = "Мы наконец-то вернулись!\r\n\r\nПриготовьтесь пройти обучение и отправить свой результат в мировую таблицу лидеров. Наша система подсчета очков активно разрабатывается, чтобы как можно скорее предоставить вам многопользовательские уровни!\r\n\r\nЧто нового:\r\n* Автоматические обновления игры через лаунчер\r\n* Улучшенная анимация\r\n* Усовершенствованная серверная система для лучшего сбора игровых данных\r\n* Более умное определение мультиплатформенного запуска\r\n\r\nСкоро (исправления ошибок):\r\n* Настройки громкости в Главном меню не сохраняются корректно для уровней.";
                        launcherUpdateText = "Лаунчер обновляется...";
                        launcherOpenGame = "ОТКРЫТЬ ПАПКУ ИГРЫ";
                        launcherOpenLauncher = "ОТКРЫТЬ ПАПКУ ЛАУНЧЕРА";
                        // launcherCurrentVersion is compared only while online, so this offline
                        // value never starts a self-update.
                        launcherCurrentVersion = "1";
                        launcherSendReport = "ОТПРАВИТЬ ОТЧЁТ";
                        launcherSupport = "ПОДДЕРЖКА";
                        supportMessage = "Спасибо за отправку отчёта!\r\nЧтобы мы могли как можно точнее диагностировать и решить проблему, система автоматически собирает нужные игровые файлы при нажатии «Отправить отчёт».\r\n\r\nЭти файлы, такие как игровые журналы и данные об ошибках (если применимо), необходимы нашей команде для анализа конкретного контекста вашей проблемы и предоставления эффективной помощи. Просто заполните свои данные и нажмите кнопку «Отправить отчёт» мы займёмся остальным!";
                        sentTicket = "ТИКЕТ ОТПРАВЛЕН №";
                        nameText.text = "Никнейм:";
                        emailText.text = "Электронная почта:";
                        countryText.text = "Страна:";
                        opText.text = "Операционная система";
                        updateLauncher.text = "Обновить Лаунчер";
                        serverIssue = "Обнаружена проблема:";
                    break;
                    case "Українська":
                        playText = "Грати";
                        failText = "Оновлення не вдалося! Натисніть, щоб повторити.";
                        updateText = "Завантажується оновлення ...";
                        downloadText = "Гра завантажується...";
                        startText = "Ініціалізація триває...";
                        offlineText = "Сервер недоступний!";
                        connectingText = "Підключаємося...";
                        welcomeText = "Ласкаво просимо до\u202Fлаунчера «Zомбі‑Апокаліпсис»!";
                        repairText = "ВІДРЕМОНТУВАТИ УСТАНОВКУ";
                        outdateText = "Гра застарілий!";
                        launcherRepairText = "Відновлення встановлення...";
                        currentText = "Версія";
                        serverText = PlayerPrefs.GetString("actualVersion");
                        patchText = "Ми нарешті повернулися!\r\n\r\nПриготуйтеся пройти навчання та надіслати свій результат до світової таблиці лідерів. Наша система підрахунку очок активно розробляється, щоб якнайшвидше надати вам багатокористувацькі рівні!\r\n\r\nЩо нового:\r\n* Автоматичні оновлення гри через лаунчер\r\n* Покращена анімація\r\n* Вдосконалена серверна система для кращого збору ігрових даних\r\n* Розумніше визначення мультиплатформного запуску\r\n\r\nНезабаром (виправлення помилок):\r\n* Налаштування гучності в головному меню не зберігаються коректно для рівнів.";
                        launcherUpdateText = "Лаунчер оновлюється… ";
                        launcherOpenGame = "ВІДКРИТИ ПАПКУ ГРИ";
                        launcherOpenLauncher = "ВІДКРИТИ ПАПКУ ЛАУНЧЕРА";
                        launcherCurrentVersion = "1";
                        launcherSendReport = "НАДІСЛАТИ ЗВІТ";
                        launcherSupport = "ПІДТРИМКА";
                        supportMessage = "Дякуємо за повідомлення про проблему!\r\nЩоб ми змогли точно діагностувати й швидко вирішити її, система автоматично збирає необхідні ігрові файли при натисканні «Надіслати звіт».\r\n\r\nЦі файли, такі як журнали гри та дані про збої (якщо є), необхідні нашій команді для аналізу конкретного контексту вашої проблеми й надання ефективної допомоги. Просто заповніть свої дані та натисніть кнопку «Надіслати звіт» а ми подбаємо про решту!";
                        sentTicket = "ТІКЕТ НАДІСЛАНО №";
                        nameText.text = "Нікнейм:";
                        emailText.text = "Електронна пошта:";
                        countryText.text = "Країна:";
                        opText.text = "Операційна система";
                        updateLauncher.text = "Оновити Лаунчер";
                        serverIssue = "Виявлено проблему:";
                    break;
                    case "English":
                        playText = "Play";
                        failText = "Update failed! Click to retry.";
                        updateText = "Downloading update...";
                        downloadText = "Downloading game...";
                        startText = "Initializing...";
                        offlineText = "Server offline";
                        connectingText = "Connecting...";
                        welcomeText = "Welcome to Zombie Apocalypse Launcher!";
                        repairText = "REPAIR INSTALL";
                        outdateText = "Game outdated!";
                        launcherRepairText = "Repairing launcher...";
                        currentText = "Version";
                        serverText = PlayerPrefs.GetString("actualVersion");
                        patchText = "We are finally back!\r\n\r\nGet ready to Play the Tutorial and submit your score to the world-wide leaderboard. Our score system is actively being developed to bring you multiplayer levels even sooner!\r\n\r\nWhat's New:\r\n* Automatic game updates through the launcher\r\n* Enhanced animations\r\n* Improved server system for better game data collection\r\n* Smarter multiplatform launch detection\r\n\r\nComing Soon (Bug Fixes):\r\n* Volume settings in Main Menu´s data isn't saving correctly to levels.";
                        launcherUpdateText = "Updating launcher...";
                        launcherOpenGame = "OPEN GAME FOLDER";
                        launcherOpenLauncher = "OPEN LAUNCHER FOLDER";
                        launcherCurrentVersion = "1";
                        launcherSendReport = "SEND REPORT";
                        launcherSupport = "SUPPORT";
                        supportMessage = "Thanks for reporting your issue! To help us accurately diagnose and resolve it as quickly as possible, this system is designed to automatically collect relevant game files when you click 'Send Report'.\r\n\r\nThese files, such as game logs and crash data (if applicable), are essential for our team to analyze the specific context of your problem and provide you with effective feedback. Simply fill in your details and click the button Send Report – we'll handle the rest!";
                        sentTicket = "SENT TICKET #";
                        nameText.text = "Nickname:";
                        emailText.text = "Email:";
                        countryText.text = "Country:";
                        opText.text = "Operating System:";
                        updateLauncher.text = "Update Launcher";
                        serverIssue = "Issue Detected:";
                    break;
                    case "Português":
                        playText = "Jogar";
                        failText = "Falha na atualização! Clique para tentar novamente.";
                        updateText = "Baixando atualização...";
                        downloadText = "O jogo está carregando...";
                        startText = "Inicializando...";
                        offlineText = "Servidor desconectado";
                        connectingText = "Conectando...";
                        welcomeText = "Bem vindo ao Zombie Apocalypse Launcher!";
                        repairText = "REPARAR INSTALAÇÃO";
                        outdateText = "Jogo desatualizado!";
                        launcherRepairText = "Reparando launcher...";
                        currentText = "Versão";
                        serverText = PlayerPrefs.GetString("actualVersion");
                        patchText = "Finalmente estamos de volta!\r\n\r\nPrepare-se para jogar o Tutorial e enviar sua pontuação para o placar mundial. Nosso sistema de pontuação está sendo ativamente desenvolvido para trazer níveis multiplayer ainda mais cedo!\r\n\r\nO que há de novo:\r\n* Atualizações automáticas do jogo através do launcher\r\n* Animações aprimoradas\r\n* Sistema de servidor melhorado para uma melhor coleta de dados do jogo\r\n* Detecção de lançamento multiplataforma mais inteligente\r\n\r\nEm breve (Correções de Bugs):\r\n* As configurações de volume dos dados do Menu Principal não estão salvando corretamente para os níveis.";
                        launcherUpdateText = "Atualizando launcher...";
                        launcherOpenGame = "ABRIR PASTA DO JOGO";
                        launcherOpenLauncher = "ABRIR PASTA DO LAUNCHER";
                        launcherCurrentVersion = "1";
                        launcherSendReport = "ENVIAR INFORME";
                        launcherSupport = "SUPORTE";
                        supportMessage = "Obrigado por relatar o seu problema! Para nos ajudar a diagnosticar com precisão e resolvê-lo o mais rápido possível, este sistema foi projetado para coletar automaticamente os arquivos relevantes do jogo quando você clica em \"Enviar Relatório\".\r\n\r\nEsses arquivos, como logs de jogo e dados de travamento (se aplicável), são essenciais para que nossa equipe analise o contexto específico do seu problema e forneça um feedback eficaz. Basta preencher seus dados e clicar no botão Enviar Informe – nós cuidamos do resto!";
                        sentTicket = "ENVIADO TICKET #";
                        nameText.text = "Apelido:";
                        emailText.text = "Email:";
                        countryText.text = "País:";
                        opText.text = "Sistema Operacional:";
                        updateLauncher.text = "Atualizar Launcher";
                        serverIssue = "Problema detectado:";
                    break;
                    case "Español":
                        playText = "Jugar";
                        failText = "¡Error en la actualización! Haz clic para reintentar.";
                        updateText = "La actualización se está cargando...";
                        downloadText = "El juego se está cargando...";
                        startText = "Inicializando...";
                        offlineText = "Servidor desconectado";
                        connectingText = "Conectando...";
                        welcomeText = "¡Bienvenido al Zombie Apocalypse Launcher!";
                        repairText = "REPARAR LA INSTALACIÓN";
                        outdateText = "¡El juego está desactualizado!";
                        launcherRepairText = "Reparando launcher...";
                        currentText = "Versión";
                        serverText = PlayerPrefs.GetString("actualVersion");
                        patchText = "¡Por fin hemos vuelto!\r\n\r\nPrepárate para jugar el Tutorial y enviar tu puntuación a la tabla de clasificación mundial. ¡Nuestro sistema de puntuación está siendo desarrollado activamente para traerte niveles multijugador aún más pronto!\r\n\r\nNovedades:\r\n* Actualizaciones automáticas del juego a través del launcher\r\n* Animaciones mejoradas\r\n* Sistema de servidor optimizado para una mejor recopilación de datos del juego\r\n* Detección de lanzamiento multiplataforma más inteligente\r\n\r\nPróximamente (Corrección de errores):\r\n* Los datos de configuración de volumen en el Menú Principal no se guardan correctamente en los niveles.";
                        launcherUpdateText = "Actualizando el launcher...";
                        launcherOpenGame = "ABRIR CARPETA DEL JUEGO";
                        launcherOpenLauncher = "ABRIR CARPETA DEL LAUNCHER";
                        launcherCurrentVersion = "1";
                        launcherSendReport = "ENVIAR INFORME";
                        launcherSupport = "SUPORTE";
                        supportMessage = "¡Gracias por reportar tu problema! Para ayudarnos a diagnosticarlo con precisión y resolverlo lo más rápido posible, este sistema está diseñado para recopilar automáticamente los archivos relevantes del juego al hacer clic en \"Enviar reporte\".\r\n\r\nEstos archivos, como los registros del juego y los datos de fallos (si corresponde), son esenciales para que nuestro equipo analice el contexto específico de tu problema y te brinde una respuesta eficaz. Simplemente completa tus datos y haz clic en el botón Enviar Informe - ¡nos encargamos del resto!";
                        sentTicket = "ENVIADO TICKET #";
                        nameText.text = "Apodo:";
                        emailText.text = "Correo Eletrónico:";
                        countryText.text = "País:";
                        opText.text = "Sistema Operativo:";
                        updateLauncher.text = "Atualizar Launcher";
                        serverIssue = "Problema detectado:";
                    break;
                }

                // Hides the bar and sets the status line to connectingText; CheckStatus below
                // overwrites it.
                progressBar.SetActive(false);
                serverMessage.text = connectingText;
                serverVersion.text = PlayerPrefs.GetString("actualVersion");
                patchInfo.text = patchText;
                
            } else {
                switch (currentLanguage) {
                    case "Русский":
                    nameText.text = "Никнейм:";
                    emailText.text = "Электронная почта:";
                    countryText.text = "Страна:";
                    opText.text = "Операционная система";
                    updateLauncher.text = "Обновить Лаунчер";
                    break;
                    case "Українська":
                    nameText.text = "Нікнейм:";
                    emailText.text = "Електронна пошта:";
                    countryText.text = "Країна:";
                    opText.text = "Операційна система";
                    updateLauncher.text = "Оновити Лаунчер";
                    break;
                    case "English":
                    nameText.text = "Nickname:";
                    emailText.text = "Email:";
                    countryText.text = "Country:";
                    opText.text = "Operating System:";
                    updateLauncher.text = "Update Launcher";
                    break;
                    case "Português":
                    nameText.text = "Apelido:";
                    emailText.text = "Email:";
                    countryText.text = "País:";
                    opText.text = "Sistema Operacional:";
                    updateLauncher.text = "Atualizar Launcher";
                    break;
                    case "Español":
                    nameText.text = "Apodo:";
                    emailText.text = "Correo Eletrónico:";
                    countryText.text = "País:";
                    opText.text = "Sistema Operativo:";
                    updateLauncher.text = "Atualizar Launcher";
                    break;
                }

                // canStart stays as it was only when the server version equals the installed one;
                // otherwise CheckStatus below goes down the CheckInstall path.
                if (serverText != PlayerPrefs.GetString("actualVersion")) {
                    canStart = false;
                }
               
                serverVersion.text = serverText;
                serverVersion.color = Color.white;
                serverMessage.text = startText;
                patchInfo.text = patchText;
            }

            if (currentSystem == 0) {
                gamePath.text = "";
                laucherPath.text = "";
            }

            if (currentSystem == 1) {
                gamePath.text = "";
                laucherPath.text = "";
            }

            if (currentSystem == 2) {
                gamePath.text = "";
                laucherPath.text = "";
            }

            // For example, currentText "Version" and serverText "1.4" give the title "Version
            // 1.4".
            patchTitle.text = currentText + " " + serverText;
            infoText.text = launcherRepairText;
            repairButton.text = repairText;

            launcherButton.text = launcherOpenLauncher;
            gameButton.text = launcherOpenGame;

            sendReport.text = launcherSendReport;
            support.text = launcherSupport;
            supportMessageTXT.text = supportMessage;

            currentIssue.text = serverIssue;

            // CheckStatus drives the install chain, so a text refresh can start a download
            // whenever the game is missing or outdated.
            CheckStatus();

            StopCoroutine("LoadServerDataCoroutine");
        }
        #endregion

        #region Player.Log File methods for Support Email
        /// <summary>
        /// Builds the support report. It finds the launcher's and the game's Player.log for the
        /// current platform, reads both, collects the form answers and joins everything into body;
        /// SendEmail then posts it. Only CheckData calls it, after name and email have been
        /// checked.
        /// </summary>
        private void CanInform() {
            string companyName = "NorleNex";
            string productName = "ZombieApocalypse";
            string gameLogFilePath = "";
            string fullGameLogPath = "";
            // Default launcher log path, used on Windows and Linux; the macOS branch replaces it
            // with a Library/Logs location.
            string fullLauncherLogPath = Path.Combine(targetDirectory, "Player.log");

            if (currentSystem == 0)
            {
                // ApplicationData is the Roaming folder. Its parent plus LocalLow, then the
                // company and product names, gives the Windows folder where the game's Player.log
                // is looked for.
                gameLogFilePath = Path.Combine(Path.Combine(Path.GetDirectoryName(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData)), "LocalLow"), companyName, productName);
            }

            if (currentSystem == 1) {
                string launcherLogDir = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Library",
                                                "Logs", companyName, "ZombieLauncher");
                gameLogFilePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Library", 
                                                "Logs", companyName, productName); 
                fullLauncherLogPath = System.IO.Path.Combine(launcherLogDir, "Player.log");
            }

            if (currentSystem == 2) {
                // On Linux the game log is looked for under ~/.config/unity3d/<company>/<product>.
                gameLogFilePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), ".config", "unity3d", companyName, productName);
            }


            // Besides building the game log path, this block resets the shared targetDirectory to
            // the normalized persistentDataPath, and other methods read that field later.
            if (!string.IsNullOrEmpty(gameLogFilePath)) {
                string persistentPath = Application.persistentDataPath;
                targetDirectory = persistentPath.Replace("\\", "/");
                fullGameLogPath = Path.Combine(gameLogFilePath, "Player.log");

                if (File.Exists(fullLauncherLogPath)) {
                    ReadLogFile(fullLauncherLogPath, "Launcher Log");
                } else {
                    Debug.Log("Launcher Log File Dont Exist!");
                }

                if (File.Exists(fullGameLogPath)) {
                    ReadLogFile(fullGameLogPath, "Game Log");
                } else {
                    Debug.Log("Game Log File Dont Exist!");
                }
            }

            // When a field is empty its variable keeps the previous value; CheckData ensures name
            // and email are non-empty on this path.
            if (userName.text != "") {
                getUser = userName.text;
            }

            if (userEmail.text != "") {
                getEmail = userEmail.text;
            }

            if (countryList.value != 0)
            {
                getCountry = countryList.options[countryList.value].text;
            } else {
                getCountry = "Not answered!";
            }

            if (opSysList.value != 0)
            {
                getOp = opSysList.options[opSysList.value].text;
            } else {
                getOp = "Not answered!";
            }

            if (issueDetected.text != "")
            {
                getIssue = issueDetected.text;
            } else {
                getIssue = "Not answered!";
            }

            // Plain text with CRLF line breaks: the form answers first, then the full launcher and
            // game log contents, so body grows with the size of the logs.
            body = "\r\n\r\n######## NEW SUPPORT TICKET!########\r\n\r\nUser: " + getUser + "\r\nEmail: " + getEmail + "\r\nCountry: " + getCountry + "\r\nOperating System: " + getOp + "\r\nIssue Detected: " + getIssue + "\r\n\r\n######## LAUNCHER LOG ########\r\nLauncher Log: " + actualLauncherLog +
             "\r\n######## GAME LOG ########\r\nGame Log: " + actualGameLog + "\r\n";

            SendEmail();
        }

        /// <summary>
        /// Reads a whole log into actualLauncherLog or actualGameLog, chosen by the exact logName
        /// string; any other name reads the file but stores nothing. FileShare.ReadWrite allows
        /// opening a log that another process still holds open for writing. Read errors are logged
        /// and the field keeps its previous value.
        /// </summary>
        private void ReadLogFile(string filePath, string logName) {
            if (File.Exists(filePath)) {
                string logContent = "";
                try {
                    using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
                        using (StreamReader reader = new StreamReader(fs)) {
                            logContent = reader.ReadToEnd();
                        }
                    }
                    Debug.Log($"{logName} Content:\n" + logContent);

                    if (logName == "Launcher Log") {
                        actualLauncherLog = logContent;
                    } else if (logName == "Game Log") {
                        actualGameLog = logContent;                       
                    }
                    
                } catch (IOException e) {
                    Debug.LogError($"Error reading {logName} at {filePath}: {e.Message}");
                } catch (System.Exception e) {
                    Debug.LogError($"An unexpected error occurred reading {logName} at {filePath}: {e.Message}");
                }
            } else {
                Debug.LogWarning($"{logName} File Does Not Exist at: {filePath}");
            }
        }
        #endregion

        /// <summary>
        /// Handler for the send-report button. Name and email must both be non-empty; otherwise
        /// their labels turn red and nothing is sent. OpenReport turns them white again.
        /// </summary>
        public void CheckData()
        {
            if (userName.text != "" && userEmail.text != "") {
                nameText.color = Color.white;
                emailText.color = Color.white;
                CanInform();
            } else {
                nameText.color = Color.red;
                emailText.color = Color.red;
            }    
        }   

        #region Open Paths Controller

        #region Open Game Paths
        /// <summary>
        /// Opens persistentDataPath itself, not targetDirectory.
        /// </summary>
        public void OpenGameFolder() {
            string gameFolderPath = Application.persistentDataPath;
            Debug.Log($"Attempting to open game folder: {gameFolderPath}");
            OpenPath(gameFolderPath);
        }
        #endregion

        #region Open Launcher Path
        /// <summary>
        /// Finds the folder that holds the launcher from Application.dataPath. On Windows and Linux
        /// dataPath is &lt;exe folder&gt;/&lt;name&gt;_Data, so one parent is enough. On macOS it
        /// is &lt;bundle&gt;.app/Contents, so two parents give the folder that contains the .app.
        /// </summary>
        public void OpenLauncherFolder() {
            string exeDirectory = "";
            if (currentSystem == 0) {
                exeDirectory = Path.GetDirectoryName(Application.dataPath);
                Debug.Log("Windows folder location: " + exeDirectory);
            }

            if (currentSystem == 1) {
                exeDirectory = Path.GetDirectoryName(Path.GetDirectoryName(Application.dataPath));
                Debug.Log("MacOS folder location: " + exeDirectory);
            }

            if (currentSystem == 2) {
                exeDirectory = Path.GetDirectoryName(Application.dataPath);
                Debug.Log("Linux folder location: " + exeDirectory);
            }

            if (string.IsNullOrEmpty(exeDirectory)) {
                Debug.LogError("Could not determine the executable directory for the launcher folder.");
                return;
            }
            Debug.Log($"Attempting to open launcher folder (executable directory): {exeDirectory}");
            OpenPath(exeDirectory);
        }
        #endregion

        #region Open File Explorer Method for Paths
        /// <summary>
        /// Passes an existing folder path to the operating system's shell through UseShellExecute
        /// so that its default handler opens it; a missing folder or a start failure is only
        /// logged.
        /// </summary>
        void OpenPath(string path) {
            if (!Directory.Exists(path)) {
                Debug.LogError($"ERROR: Cannot open folder. Directory does not exist: {path}");
                return;
            }
            try {
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                startInfo.FileName = path;
                startInfo.UseShellExecute = true;
                startInfo.WorkingDirectory = Path.GetDirectoryName(path);
                System.Diagnostics.Process.Start(startInfo);
                Debug.Log($"DEBUG: Successfully opened folder: {path}");
            } catch (System.ComponentModel.Win32Exception e) {
                Debug.LogError($"ERROR: Win32Exception while trying to open folder '{path}': {e.Message} (Error Code: {e.NativeErrorCode}). " +
                               "This often means the path is invalid or access is denied by the OS.");
            } catch (System.Exception e) {
                Debug.LogError($"ERROR: General error while trying to open folder '{path}': {e.Message}");
            }
        }
        #endregion

        #endregion

        #region Checks Method Status
        /// <summary>
        /// Starts the install decision once the texts are set. When canStart is true the launcher
        /// shows ready; otherwise the Play button shows "X" and CheckInstall chooses between a
        /// fresh download and an update check.
        /// </summary>
        public void CheckStatus() {
            if (canStart) {
                progressBar.SetActive(false);
                serverMessage.text = welcomeText;
                playButton.text = playText;
            } else {
                playButton.text = "X";
                serverMessage.text = startText;
                CheckInstall();
            }
        }
        #endregion

        #region Methods Run First to Load Download System
        /// <summary>
        /// Marks a download as running and shows the bar. Each download coroutine and
        /// LoadNewLauncher call it in their first synchronous step.
        /// </summary>
        private void LoadDefaultExtraction() {
            isDownloading = true;
            progressBar.SetActive(true);
        }
        #endregion

        #region Method to Check the Install
        /// <summary>
        /// When wasInstalled is false the full build is downloaded; when it is true the version
        /// check runs, and it may download the build again.
        /// </summary>
        private void CheckInstall() {
            if (!wasInstalled) {
                DownloadGame();
            } else {
                CheckForUpdates();
            }
        }
        #endregion

        #region Methods to Download the game Based on the OS
        /// <summary>
        /// Starts the platform's download coroutine unless one is already running. isDownloading is
        /// set only after the DownloadX call, because StartCoroutine runs the coroutine up to its
        /// first yield immediately, and the coroutine's own isDownloading guard would stop it if
        /// the flag were already true.
        /// </summary>
        private void DownloadGame() {
            if (!isDownloading) {
                progressBar.SetActive(true);
                serverMessage.text = downloadText;

                if (currentSystem == 0) {
                    DownloadWin();
                }

                if (currentSystem == 1) {
                    DownloadMac();
                }

                if (currentSystem == 2) {
                    DownloadLinux();
                }
                isDownloading = true;
            }
        }

        /// <summary>
        /// Resets the slider to 0 and starts ExtractWin by its method name; DownloadMac and
        /// DownloadLinux do the same for their platforms.
        /// </summary>
        private void DownloadWin() {
            if (downloadProgressBar != null) {
                downloadProgressBar.value = 0f;
            }
            progressBar.SetActive(true);
            StartCoroutine("ExtractWin");
        }

        private void DownloadMac() {
            if (downloadProgressBar != null) {
                downloadProgressBar.value = 0f;
            }
            progressBar.SetActive(true);
            StartCoroutine("ExtractMac");
        }

        private void DownloadLinux() {
            if (downloadProgressBar != null) {
                downloadProgressBar.value = 0f;
            }
            progressBar.SetActive(true);
            StartCoroutine("ExtractLinux");
        }
        #endregion

        #region Method to Check Updates
        /// <summary>
        /// Compares the stored actualVersion with serverText. A mismatch marks the game as not
        /// installed, sets isUpdated and downloads the whole build again through DownloadGame; a
        /// match makes the game playable. For example, stored "1.3" against server "1.4" sets
        /// wasInstalled to 0 and isUpdated to true, and the extract coroutine runs. While a
        /// download or update is running, only the status line is refreshed.
        /// </summary>
        private void CheckForUpdates() {
            if (!isDownloading && !isUpdated) {
                if (PlayerPrefs.GetString("actualVersion") != serverText) {
                    wasInstalled = false;
                    PlayerPrefs.SetInt("wasInstalled", 0);
                    isUpdated = true;
                    DownloadGame();
                } else {
                    isDownloading = false;
                    isUpdated = false;
                    canStart = true;
                    serverMessage.text = welcomeText;
                    playButton.text = playText;
                    progressBar.SetActive(false);
                }
            } else if (isDownloading) {
                serverMessage.text = downloadText;
                progressBar.SetActive(true);
            } else if (isUpdated) {
                serverMessage.text = updateText;
                progressBar.SetActive(true);
            }
        }
        #endregion

        #region Start / Repair Game Methods

        #region Method to Client Start The Game
        /// <summary>
        /// Starts the installed game for the current platform, but only when no repair is running
        /// and wasInstalled is true; a missing executable or bundle is only logged.
        /// </summary>
        public void PlayButton() {
            if (!isRepairing && wasInstalled) {
                Debug.Log("Game installed detected!");

                if (currentSystem == 0) {
                    Debug.Log("Windows detected!");
                    Debug.Log("Trying to open the game...");

                    // The Windows executable must sit inside the extracted build folder, at
                    // targetDirectory + buildFolder plus the fixed file name.
                    string gameExePath = targetDirectory + buildFolder + "/ZombieApocalypse.exe";
                    Debug.Log($"Windows Game Path is: {gameExePath}");
                    if (File.Exists(gameExePath)) {
                        Debug.Log("Executable exist! Trying to start the game...");
                        System.Diagnostics.Process.Start(gameExePath);
                    }
                    else {
                        Debug.Log("Launcher could not start the game because executable file was not found!");
                    }
                }

                if (currentSystem == 1) {
                    Debug.Log("Mac detected!");
                    Debug.Log("Trying to open the game...");

                    string gameAppPath = targetDirectory + buildFolder;
                    Debug.Log($"Mac Game Path is: {gameAppPath}");
                    if (Directory.Exists(gameAppPath)) {
                        try {
                            Debug.Log("Mac is trying to open the game...");
                            Debug.Log("Executing bash command...");
                            Debug.Log($"Bash command: \"/bin/bash\" $\"{{{gameAppPath}}}\"");

                            // An .app bundle is a folder, so on macOS it is launched through the
                            // open command rather than started directly.
                            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo() {
                                FileName = "open",
                                Arguments = "\"" + gameAppPath + "\"",
                                UseShellExecute = true
                            };

                            System.Diagnostics.Process.Start(startInfo);
                        }   catch (System.Exception e) {
                            Debug.Log("Could not execute bash command! Error: " + e);
                        }
                    }
                    else {
                        Debug.Log($"Mac Directory {gameAppPath} dont exist!");
                    }
                }
                else if (currentSystem == 2) {
                    Debug.Log("Linux detected!");
                    Debug.Log("Trying to open the game...");

                    string linuxExe = targetDirectory + buildFolder + "/ZombieApocalypse.x86_64";
                    Debug.Log($"Linux Game Path is: {linuxExe}");
                    if (File.Exists(linuxExe)) {
                        // chmod +x runs once per install: a success sets linuxPermissionAdded, and
                        // StartRepairSetup resets that pref so a re-downloaded binary is made
                        // executable again. If chmod fails without throwing, the launch is still
                        // attempted and chmod runs again on the next play.
                        if (PlayerPrefs.GetInt("linuxPermissionAdded") == 0) {
                            try {
                                Debug.Log($"Executing bash command...");
                                Debug.Log($"Bash command: \"/bin/bash\" $\"-c \\\"chmod +x \\\\\\\"{{{linuxExe}}}\\\\\\\"\\\"\"");

                                System.Diagnostics.ProcessStartInfo chmodStartInfo = new System.Diagnostics.ProcessStartInfo();
                                chmodStartInfo.FileName = "/bin/bash";
                                chmodStartInfo.Arguments = "-c \"chmod +x " + QuoteForShell(linuxExe) + "\"";
                                chmodStartInfo.UseShellExecute = false;
                                chmodStartInfo.RedirectStandardOutput = true;
                                chmodStartInfo.RedirectStandardError = true;
                                chmodStartInfo.CreateNoWindow = true;

                                Debug.Log("Trying to get permissions from Linux...");
                                using (System.Diagnostics.Process chmodProcess = System.Diagnostics.Process.Start(chmodStartInfo)) {
                                    chmodProcess.WaitForExit();
                                    string output = chmodProcess.StandardOutput.ReadToEnd();
                                    string error = chmodProcess.StandardError.ReadToEnd();

                                    if (chmodProcess.ExitCode == 0) {
                                        Debug.Log("Linux permissions granted!");
                                        PlayerPrefs.SetInt("linuxPermissionAdded", 1);
                                    } else {
                                        Debug.Log("Linux permissions denied! Error: " + chmodProcess.ExitCode + " Process: " + chmodProcess);
                                    }
                                }
                            } catch (System.Exception e) {
                                Debug.Log("Bash command failed! Error: " + e);
                                // An exception while running bash skips the launch entirely.
                                return;
                            }
                        }

                        try {
                            Debug.Log("Linux is trying to open the game...");

                            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo() {
                                FileName = linuxExe,
                                UseShellExecute = true,
                            };
                            System.Diagnostics.Process.Start(startInfo);
                        } catch (System.Exception e) {
                            Debug.Log("Launcher could not start game! Error: " + e);
                        }
                    }
                }
            }
        }
        #endregion

        #region Method to Client Repair the wrong Install
        /// <summary>
        /// Deletes the installed build and reruns the launcher flow, which downloads the build
        /// again. It acts only when no repair is running and the build folder exists. isRepairing
        /// is set after DeleteBuildFolder returns, so StartLauncher inside that call sees false.
        /// </summary>
        public void RepairButton() {
            if (!isRepairing && Directory.Exists(targetDirectory + buildFolder)) {
                DeleteBuildFolder();
                isRepairing = true;
            }
        }

        /// <summary>
        /// Clears the install prefs, including linuxPermissionAdded, and reruns StartLauncher,
        /// which fetches the texts again and, through CheckStatus, starts a fresh download. About 2
        /// seconds later DisableRepair hides the info screen and clears isRepairing.
        /// </summary>
        private void StartRepairSetup() {
            PlayerPrefs.SetString("actualVersion", "");
            PlayerPrefs.SetInt("wasInstalled", 0);
            PlayerPrefs.SetInt("linuxPermissionAdded", 0);
            wasInstalled = false;
            infoText.text = launcherRepairText;
            Invoke("DisableRepair", 2.0f);
            StartLauncher();
        }

        private void DisableRepair() {
            RepairConfirm();
        }

        public void RepairConfirm() {
            isRepairing = false;
            infoScreen.SetActive(false);
        }
        #endregion

        #region Method to Open URLs Support
        public void OpenURL(int urlIndex) {
            switch (urlIndex) {
                case 1:
                    Application.OpenURL("https://www.game-site.example/"); // Website
                break;
                case 2:
                    Application.OpenURL("https://www.facebook.com/examplegamepage"); // Facebook
                break;
                case 3:
                    Application.OpenURL("https://www.instagram.com/examplegamepage/"); // Instagram
                break;
                case 4:
                    Application.OpenURL("https://www.youtube.com/@examplegamepage"); // Youtube
                break;
                case 5:
                    Application.OpenURL("https://www.tiktok.com/@examplegamepage"); // Tiktok
                break;
                case 6:
                    Application.OpenURL("https://t.me/examplegamepage"); // Telegram
                break;
                case 7:
                    Application.OpenURL("https://discord.gg/exampleinvite"); // Discord
                break;
                case 8:
                    Application.OpenURL("https://www.game-site.example/pages/credits"); // Credits
                break;
                case 9:
                    Application.OpenURL("https://www.indiegogo.com/projects/example-game"); // Indigogo
                break;  
                case 10:
                    Application.OpenURL("https://store.example/game"); // itch.io
                break;   
            }
        }
        #endregion

        #region Method to Control the Background Sound
        public void LauncherMusicButton() {
            if (!isSoundOff) {
                launcherMusic.Pause();
                soundIcon.sprite = soundOff;
                PlayerPrefs.SetInt("isSound", 1);
                isSoundOff = true;
            } else {
                launcherMusic.Play();
                soundIcon.sprite = soundOn;
                PlayerPrefs.SetInt("isSound", 0);
                isSoundOff = false;
            }
        }
        #endregion

        #region Delete Method Used by Repair Button
        // Method to delete the game build folder
        private void DeleteBuildFolder()
        {
            // StartCoroutine runs the first delete attempt before it returns, so an unlocked
            // folder is gone before StartLauncher checks for it. If that first attempt hits an
            // IOException, the folder still exists at that point, and StartLauncher sets
            // wasInstalled back to 1.
            string folderPath = targetDirectory + buildFolder;
            if (Directory.Exists(folderPath))
            {
                StartCoroutine(AttemptDeleteDirectoryWithRetries(folderPath, "Build folder"));

                // These prefs are cleared here and again in StartRepairSetup.
                PlayerPrefs.SetInt("wasInstalled", 0);
                PlayerPrefs.SetString("actualVersion", "");
                wasInstalled = false;

                infoText.text = repairText;
                infoScreen.SetActive(true);
                StartRepairSetup();
            }
        }
        #endregion

        #region Set Command to Open the Options Panel
        /// <summary>
        /// Toggles the options panel; it is ignored while a repair runs.
        /// </summary>
        public void OpenOptionsPanel() {
            if (!isRepairing) {
                if (!isOptionsPanelOpen) {
                    optionsPanel.SetActive(true);
                    isOptionsPanelOpen = true;
                } else {
                    optionsPanel.SetActive(false);
                    isOptionsPanelOpen = false;
                }
            }
        }
        #endregion

        #region Method to Reset the Background Sound
        /// <summary>
        /// Forces the music on and saves that state, whatever the player chose before.
        /// </summary>
        private void ResetSound() {
            launcherMusic.Play();
            soundIcon.sprite = soundOn;
            PlayerPrefs.SetInt("isSound", 0);
            isSoundOff = false;
        }
        #endregion
        #endregion

        #region Support Methods

        #region Methods to Open the Report Panel
        /// <summary>
        /// Toggles the support form and turns back to white the labels CheckData may have turned
        /// red. DisableTicket also calls it, which closes the form after a report has been sent.
        /// </summary>
        public void OpenReport() {
            nameText.color = Color.white;
            emailText.color = Color.white;

            if (!isReport) {
                reportScreen.SetActive(true);
                isReport = true;
            } else {
                reportScreen.SetActive(false);
                isReport = false;
            }
        }
        #endregion

        #region Update Lonucher Button (when it goes Release)
        /// <summary>
        /// Opens the store page and quits; the button for it is shown on platforms where
        /// LoadLocalData does not self-update.
        /// </summary>
        public void UpdateLauncherButton() {
            Application.OpenURL("https://store.example/game");
            Application.Quit();
        }
        #endregion

        #region Method to Inform the Team the Ticket was sent with success
        /// <summary>
        /// Shows sentTicket followed by randomTicket, for example the prefix plus 417, for 5
        /// seconds; DisableTicket then hides it and closes the report form.
        /// </summary>
        private void InformTicket() {
            infoText.text = sentTicket + randomTicket.ToString();
            infoScreen.SetActive(true);

            Invoke("DisableTicket", 5f);
        }

        private void DisableTicket() {
            infoScreen.SetActive(false);
            OpenReport();
        }
        #endregion    

        #region Email Support System
        /// <summary>
        /// The number is drawn before posting, so the email subject and the on-screen confirmation
        /// show the same value.
        /// </summary>
        private void SendEmail() {
            randomTicket = Random.Range(0, 1000);
            StartCoroutine(PostEmailData());
        }

        /// <summary>
        /// Posts recipient, subject and body as form fields to a server script. Only a Success
        /// result shows the confirmation; any other result shows nothing to the player.
        /// </summary>
        IEnumerator PostEmailData() {
            WWWForm form = new WWWForm();
            form.AddField("recipient", "support@mail.example");
            form.AddField("subject", "Game Support - Ticket #" + randomTicket.ToString());
            form.AddField("body", body); 

            using (UnityWebRequest www = UnityWebRequest.Post("https://downloads.example/zombieapocalypse/email.php", form)) {
                yield return www.SendWebRequest();
                if (www.result == UnityWebRequest.Result.Success) {
                    InformTicket();
                }
                Invoke("StopPostEmailDataCoroutine", 3.0f);
            }
        }

        private void StopPostEmailDataCoroutine() {
            StopCoroutine("PostEmailData");
        }
        #endregion
        #endregion

        #region Main Buttons Press Support Controller
        /// <summary>
        /// PlayOneShot plays the clip without replacing what launcherEffects is already playing;
        /// setting clip and loop first only affects later Play calls.
        /// </summary>
        public void SoundButtonClick() {
            launcherEffects.clip = buttonClickClip;
            launcherEffects.loop = false;
            launcherEffects.PlayOneShot(buttonClickClip);
        }

        /// <summary>
        /// Invoked by Update two seconds after the ready state. It stops every coroutine on this
        /// component, including a support post or a delete retry that is still running.
        /// </summary>
        private void StopProcessess() {
            StopAllCoroutines();
        }
        #endregion

        #region Method to control processess
        /// <summary>
        /// Stops the coroutines when the component is destroyed or the application quits, so that
        /// none of them keeps writing to UI objects that are being torn down.
        /// </summary>
        public void OnDestroy() {
            StopAllCoroutines();
        }


        public void OnApplicationQuit() {
            StopAllCoroutines();
        }      
        #endregion
    }
}
