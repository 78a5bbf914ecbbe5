// The start: builds the launcher's scene, runs the player's frames in real time (about 30 a second)
// and handles typed lines between frames in place of clicks, printing the screen after each.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using com.NorleNex.ZombieApocalypse;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Number of lines the xdg-open log already held at start. Show skips that many, so it
        /// lists only folders opened during this run.
        /// </summary>
        private static int openedBefore;

        public static void Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            openedBefore = File.Exists(OpenedLog) ? File.ReadAllLines(OpenedLog).Length : 0;
            var scene = new Scene(args.Contains("--mac"), args.Contains("--linux"));
            var typed = new ConcurrentQueue<string>();
            // Console.ReadLine blocks, so lines are read on their own thread and queued, which
            // leaves the frame loop free. When input ends, "quit" is queued so the loop still
            // stops.
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) typed.Enqueue(line);
                typed.Enqueue("quit");
            }) { IsBackground = true }.Start();

            // The first screen comes at frame 60, about two seconds at 33 ms a frame, so Awake,
            // Start and early coroutines have run by then. No typed line is taken before it.
            int frame = 0, showAt = 60;
            while (!PlayerHost.quitRequested)
            {
                PlayerHost.Frame();
                frame++;
                if (frame == showAt) Console.WriteLine(Show(scene));
                // At most one line is taken per frame. After a command, showAt moves six frames on
                // and this test waits past it: a line handled at frame 70 gets its screen at 76,
                // and the next line is taken at 77 at the earliest.
                if (frame > showAt && typed.TryDequeue(out string line))
                {
                    Console.WriteLine("> " + line);
                    // Leaving here still prints the final screen and runs Shutdown below. The same
                    // happens when the loop ends because Application.Quit was called.
                    if (line.Trim() == "quit") break;
                    Console.Write(Handle(scene, line.Trim()));
                    showAt = frame + 6;
                }
                Thread.Sleep(33);
            }
            Console.WriteLine(Show(scene));
            PlayerHost.Shutdown();
        }

        private static string Handle(Scene scene, string line)
        {
            // The line is split into at most three parts, so the text after "type NAME" keeps its
            // spaces: "type field John Smith" gives the text "John Smith".
            var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            var launcher = scene.launcher;
            try
            {
                switch (parts.FirstOrDefault())
                {
                    // An empty line or "show" changes nothing, but the screen still follows six
                    // frames later.
                    case null:
                    case "show":
                        break;
                    case "type":
                        Field<InputField>(launcher, parts[1]).text = parts.Length > 2 ? parts[2] : "";
                        break;
                    case "select":
                        var dropdown = Field<Dropdown>(launcher, parts[1]);
                        int before = dropdown.value;
                        dropdown.value = int.Parse(parts[2]);
                        // ChangeLanguage is called only for the language dropdown, and only when
                        // its value really changed.
                        if (dropdown == launcher.languageDropdown && dropdown.value != before) launcher.ChangeLanguage(dropdown.value);
                        break;
                    case "hover":
                    case "leave":
                    case "press":
                    case "release":
                        // An unknown button name makes First throw, and the catch below turns that
                        // into an error line.
                        var button = scene.buttons.First(b => b.gameObject.name == parts[1]);
                        var pointer = new PointerEventData();
                        if (parts[0] == "hover") button.OnPointerEnter(pointer);
                        if (parts[0] == "leave") button.OnPointerExit(pointer);
                        if (parts[0] == "press") button.OnPointerDown(pointer);
                        if (parts[0] == "release") button.OnPointerUp(pointer);
                        break;
                    default:
                        // Any other word names a public LauncherSystem method. It is called with
                        // one int parsed from the second word, or with no arguments:
                        // "ChangeLanguage 2" calls ChangeLanguage(2).
                        var handler = typeof(LauncherSystem).GetMethod(parts[0], BindingFlags.Public | BindingFlags.Instance);
                        if (handler == null) return "unknown command: " + line + Environment.NewLine;
                        handler.Invoke(launcher, parts.Length > 1 ? new object[] { int.Parse(parts[1]) } : null);
                        break;
                }
            }
            catch (Exception e)
            {
                // Reflection wraps whatever the called method throws in a
                // TargetInvocationException. Unwrapping it reports the launcher's own error, both
                // in Player.log and on screen.
                var error = e is TargetInvocationException ? e.InnerException : e;
                UnityEngine.Debug.LogError(error.ToString());
                return "error: " + error.Message + Environment.NewLine;
            }
            return "";
        }

        /// <summary>
        /// An unknown field name gives null from GetField, and a field of another type fails the
        /// cast. Both throw into Handle's catch.
        /// </summary>
        private static T Field<T>(LauncherSystem launcher, string name) =>
            (T)typeof(LauncherSystem).GetField(name, BindingFlags.Public | BindingFlags.Instance).GetValue(launcher);

        public static string Show(Scene scene)
        {
            var launcher = scene.launcher;
            var screen = new StringBuilder("---- screen ----" + Environment.NewLine);
            var panels = new StringBuilder();
            // Texts, input fields and dropdowns each get their own line. Active GameObject fields
            // are gathered into the single "panels shown" line, and fields of any other type are
            // skipped.
            foreach (var field in typeof(LauncherSystem).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                switch (field.GetValue(launcher))
                {
                    case Text text:
                        screen.AppendLine($"{field.Name}: {Flat(text.text)}{Colour(text.color)}");
                        break;
                    case InputField input:
                        screen.AppendLine($"{field.Name}: [{input.text}]");
                        break;
                    case Dropdown dropdown:
                        // ElementAtOrDefault gives null for a value outside the options, so an
                        // empty label is printed instead of an exception.
                        screen.AppendLine($"{field.Name}: {dropdown.options.ElementAtOrDefault(dropdown.value)?.text} ({dropdown.options.Count} options)");
                        break;
                    case GameObject panel when panel.activeSelf:
                        panels.Append(" " + field.Name);
                        break;
                }
            }
            screen.AppendLine("panels shown:" + panels);
            screen.AppendLine($"progress: {launcher.downloadProgressBar.value:0.00}");
            // The played list only grows, so the click count covers the whole run.
            screen.AppendLine($"sound icon: {launcher.soundIcon.sprite?.name}, music {(launcher.launcherMusic.isPlaying ? "playing" : "paused")}, clicks played: {launcher.launcherEffects.played.Count}");
            foreach (var button in scene.buttons)
                screen.AppendLine($"{button.gameObject.name}: {button.buttonBackground.sprite?.name}, label {button.textBTN.text}{Colour(button.textBTN.color)}");
            var banner = scene.banner;
            // The size appears only once the banner's sprite has a texture; the placeholder sprite
            // has none.
            screen.AppendLine($"banner: {banner.sprite?.name}" + (banner.sprite?.texture == null ? ""
                : $" {banner.sprite.texture.width}x{banner.sprite.texture.height}, sizeDelta {banner.rectTransform.sizeDelta.x}x{banner.rectTransform.sizeDelta.y}"));
            foreach (var url in PlayerHost.openedURLs) screen.AppendLine("browser: " + url);
            if (File.Exists(OpenedLog))
                foreach (var folder in File.ReadAllLines(OpenedLog).Skip(openedBefore)) screen.AppendLine("desktop: " + folder);
            return screen.ToString();
        }

        /// <summary>Where the stand-in xdg-open in stubs/bin writes each folder handed to the desktop.</summary>
        private static string OpenedLog => Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "", "xdg-open.log");

        /// <summary>
        /// "\r\n" is replaced first so that it gives one separator, not two: "A\r\nB" becomes "A |
        /// B".
        /// </summary>
        private static string Flat(string text) => text.Replace("\r\n", " | ").Replace("\n", " | ");

        /// <summary>
        /// White prints nothing, red and black are named, and any other colour prints its
        /// components.
        /// </summary>
        private static string Colour(Color color) =>
            color == Color.white ? "" : color == Color.red ? " (red)" : color == Color.black ? " (black)" : $" ({color})";
    }
}
