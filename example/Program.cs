// The example program. It plays the Unity player's part, and no more: it builds the scenes and
// prefabs (Scenes.cs), runs the engine stand-in's frames and takes typed commands, one a line, each
// followed by one frame:
//   show              prints each active object, indented under its parent
//   click NAME [X Y]  clicks the active button of that name or label; X Y taps it at that screen point
//   wait SECONDS      lets game time pass
//   offline, online   set the network's reachability
//   pause, resume     pause and resume the application
//   push SENDER       a push message from SENDER arrives
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Boot();
        Run(Console.In);
    }

    /// <summary>Starts the game afresh: World.Init once, then the load scene.</summary>
    public static void Boot()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.Start(typeof(World).Assembly, "Scenes/Load");
    }

    public static void Run(TextReader input)
    {
        for (string line = input.ReadLine(); line != null; line = input.ReadLine())
        {
            Execute(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            Engine.Frame();
        }
    }

    private static void Execute(string[] words)
    {
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "show":
                foreach (GameObject root in Engine.Roots.ToList()) Show(root, "");
                break;
            case "click" when words.Length > 1 && words.Skip(2).All(w => !float.IsNaN(Number(w))):
                Button button = Engine.Roots.ToList().SelectMany(Active).Select(g => g.GetComponent<Button>())
                    .FirstOrDefault(b => b != null && (b.name == words[1] || Active(b.gameObject).Any(g => g.GetComponent<Text>()?.text == words[1])));
                if (button == null)
                {
                    Console.WriteLine("No active button named " + words[1]);
                    break;
                }
                if (words.Length == 4) Input.mousePosition = new Vector3(Number(words[2]), Number(words[3]), 0);
                button.Click();
                break;
            case "wait" when words.Length > 1 && !float.IsNaN(Number(words[1])):
                Engine.Wait(Number(words[1]));
                break;
            case "offline":
                Application.internetReachability = NetworkReachability.NotReachable;
                break;
            case "online":
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "pause":
            case "resume":
                Engine.Pause(words[0] == "pause");
                break;
            case "push" when words.Length > 1:
                FirebaseMessaging.Deliver(words[1]);
                break;
            default:
                Console.WriteLine("Unknown command " + words[0] + ": show, click NAME [X Y], wait SECONDS, offline, online, pause, resume, push SENDER");
                break;
        }
    }

    // The number a word reads as, or NaN where it reads as none.
    private static float Number(string word) { return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number : float.NaN; }

    // The object and its active children, parents first.
    private static IEnumerable<GameObject> Active(GameObject go)
    {
        if (!go.activeSelf) return Enumerable.Empty<GameObject>();
        return new[] { go }.Concat(Enumerable.Range(0, go.transform.childCount).SelectMany(i => Active(go.transform.GetChild(i).gameObject)));
    }

    // A line an object: its text, its picture, a mark on buttons and the screen rectangle of a picture region.
    private static void Show(GameObject go, string indent)
    {
        if (!go.activeSelf) return;
        string line = indent + go.name;
        if (go.GetComponent<Button>() != null) line += " [button]";
        Text text = go.GetComponent<Text>();
        if (text != null) line += " \"" + text.text + "\"";
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null) line += " <" + image.sprite.name + ">";
        if (go.name.EndsWith("Region"))
        {
            RectTransform rt = go.GetComponent<RectTransform>();
            float left = rt.position.x - rt.pivot.x * rt.sizeDelta.x;
            float bottom = rt.position.y - rt.pivot.y * rt.sizeDelta.y;
            line += string.Format(CultureInfo.InvariantCulture, " screen x {0:0.#}..{1:0.#}, y {2:0.#}..{3:0.#}", left, left + rt.sizeDelta.x, bottom, bottom + rt.sizeDelta.y);
        }
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, indent + "  ");
    }
}
