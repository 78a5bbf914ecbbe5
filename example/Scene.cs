// The launcher's scene, made in code as Unity would load it: every public field of LauncherSystem
// filled with a UI object named after the field before Awake runs, ButtonCheck on the buttons and
// ImageDownloader with its Image. Sprites and clips are blank placeholders with names.
using System.Collections.Generic;
using System.Reflection;
using com.NorleNex.ZombieApocalypse;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public sealed class Scene
    {
        public readonly LauncherSystem launcher;
        public readonly List<ButtonCheck> buttons = new List<ButtonCheck>();
        public readonly Image banner;

        /// <summary>
        /// isMac and isLinux are set as each OS build sets them in the Inspector; neither is the Windows build.
        /// player is the Unity player it runs as: by default, that build's.
        /// </summary>
        public Scene(bool isMac, bool isLinux, RuntimePlatform? player = null)
        {
            PlayerHost.Boot("NorleNex", "ZombieLauncher",
                player ?? (isMac ? RuntimePlatform.OSXPlayer : isLinux ? RuntimePlatform.LinuxPlayer : RuntimePlatform.WindowsPlayer));
            var root = new GameObject("LauncherSystem");
            root.SetActive(false);
            launcher = root.AddComponent<LauncherSystem>();
            foreach (var field in typeof(LauncherSystem).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                object value = field.FieldType == typeof(GameObject) ? new GameObject(field.Name)
                    : typeof(Component).IsAssignableFrom(field.FieldType) ? new GameObject(field.Name).AddComponent(field.FieldType)
                    : field.FieldType == typeof(Sprite) ? new Sprite(field.Name)
                    : field.FieldType == typeof(AudioClip) ? new AudioClip(field.Name)
                    : field.Name == nameof(LauncherSystem.isMac) ? isMac
                    : (object)isLinux;
                field.SetValue(launcher, value);
            }
            launcher.reportScreen.SetActive(false);
            launcher.updateLauncherButton.SetActive(false);
            launcher.launcherMusic.clip = launcher.launcherMusicClip;
            launcher.launcherMusic.loop = true;
            launcher.languageDropdown.AddOptions(new List<string> { "Русский", "Українська", "English", "Português", "Español" });
            launcher.countryList.AddOptions(new List<string> { "-" });
            launcher.opSysList.AddOptions(new List<string> { "-", "Windows", "macOS", "Linux" });

            AddButton("PlayButton", launcher.playButton, false);
            var crowdfundingLabel = new GameObject("IndieGogoLabel").AddComponent<Text>();
            crowdfundingLabel.text = "INDIEGOGO";
            AddButton("IndieGogoButton", crowdfundingLabel, true);

            var bannerObject = new GameObject("Banner");
            bannerObject.SetActive(false);
            banner = bannerObject.AddComponent<Image>();
            banner.sprite = new Sprite("bannerPlaceholder");
            bannerObject.AddComponent<ImageDownloader>().targetUIImage = banner;
            bannerObject.SetActive(true);

            root.SetActive(true);
        }

        private void AddButton(string name, Text label, bool isIndieGogo)
        {
            var button = new GameObject(name);
            button.SetActive(false);
            var look = button.AddComponent<ButtonCheck>();
            look.buttonBackground = button.AddComponent<Image>();
            look.textBTN = label;
            look.buttonDefault = new Sprite("buttonDefault");
            look.buttonHover = new Sprite("buttonHover");
            look.isIndieGogo = isIndieGogo;
            button.SetActive(true);
            buttons.Add(look);
        }
    }
}
