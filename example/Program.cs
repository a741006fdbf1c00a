// The host's part that Unity's player would do: loads MainClassic, then reads one command a line
// (see README.md) and drives the engine stand-in with it.
using System;
using System.Globalization;
using System.Linq;
using Multiplayer;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            // The invariant culture makes float.Parse expect a dot, and makes the printed numbers
            // use one, whatever the machine's locale.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Scenes.Register();
            Engine.LoadLevel("MainClassic");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Repeated spaces are dropped, and blank lines and lines that start with '#' are
                // skipped without an echo.
                string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (a.Length == 0 || a[0].StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                // A missing argument, a bad number or a null component throws; the message is
                // printed and the next line still runs.
                try
                {
                    Run(a);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
        }

        private static void Run(string[] a)
        {
            // These are looked up on every command because a level load replaces the camera; in
            // MainClassic both are null, so players, color, pos and synced throw there.
            GameNetHandle net = Camera.main?.GetComponent<GameNetHandle>();
            Multiplayer.GameControl race = Camera.main?.GetComponent<Multiplayer.GameControl>();
            switch (a[0])
            {
                case "load": Engine.LoadLevel(a[1]); break;
                case "frames": Frames(int.Parse(a[1])); break;
                // Seconds become whole frames, rounded up: with a frame time of 0.1, wait 0.25
                // runs ceil(2.5) = 3 frames.
                case "wait": Frames((int)Math.Ceiling(float.Parse(a[1]) / Engine.FrameTime)); break;
                case "click": Engine.Click(float.Parse(a[1]), float.Parse(a[2])); break;
                case "press":
                    if (!Engine.Press(a[1]))
                    {
                        Console.WriteLine("nothing to press at " + a[1]);
                    }
                    break;
                case "pause": Engine.ApplicationPause(a[1] == "1"); break;
                case "focus": Engine.ApplicationFocus(a[1] == "1"); break;
                case "prefs": PlayerPrefs.SetInt(a[1], int.Parse(a[2])); break;
                case "zone": ADCAdManager.SetZoneAvailable(a[1], a[2] == "1"); break;
                // what the race's network would send
                case "players": race.Players = int.Parse(a[1]); break;
                // The name is matched ignoring case, so color red and color RED pick the same
                // member; an unknown name throws.
                case "color": net.playerColor0 = Enum.Parse<NetworkController.NETWORK_PLAYERCOLOR>("NETWORK_PLAYER_" + a[1], true); break;
                // Player 0 writes cubePos and player n writes cubePosn, so pos 2 5 sets cubePos2
                // to (0, 0, 5); an unknown field name leaves GetField null, and SetValue then
                // throws.
                case "pos": typeof(GameNetHandle).GetField(a[1] == "0" ? "cubePos" : "cubePos" + a[1]).SetValue(net, new Vector3(0f, 0f, float.Parse(a[2]))); break;
                case "synced": race.SyncCheck = a[1] == "1"; break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown command " + a[0]); break;
            }
        }

        private static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Engine.Frame();
            }
        }

        private static void Show()
        {
            // Casting to object gives the two unrelated Status enums a common type for ??; the
            // Classic one is tried first, and with neither present the status prints empty.
            object status = (object)Camera.main?.GetComponent<Classic.GameControl>()?.Status ?? Camera.main?.GetComponent<Multiplayer.GameControl>()?.Status;
            Console.WriteLine($"level {Application.loadedLevelName}  time {Time.time:0.00}  timeScale {Time.timeScale}  status {status}");
            Engine.Draws.ForEach(d => Console.WriteLine("  gui " + d));
            foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy))
            {
                Image image = g.GetComponent<Image>();
                Button button = g.GetComponent<Button>();
                RectTransform rect = (RectTransform)g.transform;
                // Each extra appears only where it applies, such as the anchored position of a
                // Move object, a camera's angles or a playing sound.
                Console.WriteLine("  " + g.Path
                    + (image ? $" alpha={image.color.a:0.00}" + (image.sprite ? " sprite=" + image.sprite.name : "") : "")
                    + (button ? " interactable=" + button.interactable : "")
                    + (g.name.StartsWith("Move") ? " at " + rect.anchoredPosition3D : "")
                    + (g.GetComponent<Camera>() ? " angles " + g.transform.eulerAngles : "")
                    + (g.GetComponent<AudioSource>()?.isPlaying == true ? " playing" : "")
                    + (g.GetComponent<BoxCollider>() is BoxCollider c ? " collider=" + c.enabled : ""));
            }
        }
    }
}
