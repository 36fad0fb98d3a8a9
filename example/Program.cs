// The example: plays Unity's part for the match. It loads the match scene, reads input lines from
// the file named on the command line or from standard input, runs the frames and prints what the
// screen shows after each wait.
//   press P ACTION | release P ACTION | axis P AXIS VALUE | wait SECONDS   (P: 0 to 3 or system)
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using GGJ2018;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program {
    public static void Main(string[] args) {
        MatchScene.Load();
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        for (string line = input.ReadLine(); line != null; line = input.ReadLine()) {
            string[] words = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0 && !Play(words)) {
                Console.WriteLine("cannot read: " + line.Trim());
            }
        }
    }

    private static bool Play(string[] words) {
        bool hasNumber = float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float number);
        if (words[0] == "wait" && words.Length == 2 && hasNumber) {
            Engine.Run(number);
            PrintScreen();
            return true;
        }
        Player pad = null;
        if (words.Length > 2 && words[1] == "system") {
            pad = ReInput.players.GetSystemPlayer();
        }
        else if (words.Length > 2 && int.TryParse(words[1], out int id) && id >= 0 && id < 4) {
            pad = ReInput.players.GetPlayer(id);
        }
        if (pad != null && words[0] == "press" && words.Length == 3) {
            pad.Press(words[2]);
        }
        else if (pad != null && words[0] == "release" && words.Length == 3) {
            pad.Release(words[2]);
        }
        else if (pad != null && words[0] == "axis" && words.Length == 4 && hasNumber) {
            pad.SetAxis(words[2], number);
        }
        else {
            return false;
        }
        return true;
    }

    private static string Shown(GameObject panel) {
        return panel.activeSelf ? "shown" : "hidden";
    }

    private static void PrintScreen() {
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "=== {0:F2} s", Time.time));
        string end = MatchScene.End.activeSelf ? "\"" + MatchScene.End.GetComponentInChildren<TMP_Text>().text + "\"" : "hidden";
        Console.WriteLine("title {0}, pause {1}, stats {2}, end {3}", Shown(MatchScene.Title), Shown(MatchScene.Pause), Shown(MatchScene.Stats), end);
        AudioSource music = Object.FindObjectOfType<GameManager>().GetComponent<AudioSource>();
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "music: {0}, {1}, volume {2:F1}", music.clip ? music.clip.name : "none", music.isPlaying ? "playing" : "stopped", music.volume));
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "camera: at {0}, field of view {1:F1}", Camera.main.transform.position, Camera.main.fieldOfView));
        for (int id = 0; id < MatchScene.Stats.transform.childCount; id++) {
            Transform row = MatchScene.Stats.transform.GetChild(id);
            Text label = row.GetChild(0).GetComponent<Text>();
            int color = Array.IndexOf(MatchScene.Colors, label.color);
            string texts = string.Join(", ", Enumerable.Range(0, 5).Select(i => row.GetChild(i).GetComponent<Text>().text));
            PlayerMainComponent player = Object.FindObjectsOfType<PlayerMainComponent>().LastOrDefault(p => p.PlayerId == id);
            string where = player == null ? "not in the arena" : string.Format("{0} at {1}, over it \"{2}\", animator {3}", player.gameObject.name, player.transform.position,
                player.GetComponentInChildren<TMP_Text>().text, player.GetComponentInChildren<Animator>().lastTriggerOrState ?? "idle");
            Console.WriteLine("  {0} ({1}), {2}; {3}", texts, color < 0 ? label.color.ToString() : MatchScene.ColorNames[color], row.GetChild(5).gameObject.activeSelf ? "dead" : "alive", where);
        }
        var spawned = Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.name.EndsWith("(Clone)")).GroupBy(t => t.gameObject.name).Select(g => g.Key + " x" + g.Count());
        Console.WriteLine("spawned: " + string.Join(", ", spawned));
        Console.WriteLine("controls popup: " + (MatchScene.Controls ? "up" : "gone"));
    }
}
