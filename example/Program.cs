/*
 * Console driver for the game: it registers two scenes, loads the first, then reads text commands
 * from standard input to tap, press buttons, let time pass, or print the screen as text. Screen
 * builds that dump from the live scene: loose labels, the state of each rotating player, and every
 * widget's labels and interactable buttons. Press walks the same UISystem widget list that Screen
 * prints, so the names listed under "buttons:" are what the counted form of click matches.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void RegisterScenes()
    {
        Host.RegisterScene(0, "Splash", () => Host.LoadView("Scenes/Splash"));
        // Scene 1 is built in code: a tilted camera tagged MainCamera, empty Map and bg_01
        // objects, and a GameMain, whose Awake starts the game systems.
        Host.RegisterScene(1, "Main", () =>
        {
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.transform.rotation = Quaternion.Euler(60, 45, 0);
            new GameObject("Map");
            new GameObject("bg_01").AddComponent<SpriteRenderer>();
            new GameObject("GameMain").AddComponent<GameMain>();
        });
    }

    public static string Screen()
    {
        var text = new StringBuilder();
        foreach (var label in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            // Labels inside a widget are skipped because the widget loop below prints them; empty
            // texts are skipped too.
            if (label.GetComponentInParent<IUIWidget>() == null && !string.IsNullOrEmpty(label.text))
            {
                text.AppendLine("[" + label.transform.root.name + "] " + label.name + "=\"" + label.text + "\"");
            }
        }
        foreach (var player in UnityEngine.Object.FindObjectsOfType<PlayerCube>())
        {
            if (player.enabled && player.IsRotating)
            {
                Transform pivot = player.transform;
                // The cylinder farther from the pivot counts as the stick end; on equal distances
                // RightCylinder is chosen.
                Transform end = (player.LeftCylinder.position - pivot.position).sqrMagnitude > (player.RightCylinder.position - pivot.position).sqrMagnitude ? player.LeftCylinder : player.RightCylinder;
                // Converting into the parent's local space puts the end in the same coordinates
                // that Tiles is checked with below.
                Vector3 local = pivot.parent.InverseTransformPoint(end.position);
                int left = 0;
                float nearest = float.MaxValue;
                foreach (Transform obstacle in player.Obstacle)
                {
                    // Only obstacles above local y -0.8 that are not flowers count; nearest stays
                    // at MaxValue and is printed only when at least one counts.
                    if (obstacle.localPosition.y > -0.8f && obstacle.GetComponent<Flower>() == null)
                    {
                        left++;
                        nearest = Math.Min(nearest, (float)Math.Sqrt((obstacle.position - end.position).sqrMagnitude));
                    }
                }
                // The casts truncate toward zero, so a local point (2.7, -0.4) is looked up as
                // tile (2, 0).
                text.AppendLine("[" + pivot.parent.name + "] stick end " + (player.Tiles.Contains(new Vector2((int)local.x, (int)local.z)) ? "over the map" : "off the map")
                    + ", " + left + " obstacles left" + (left > 0 ? string.Format(CultureInfo.InvariantCulture, ", nearest {0:F1} from the stick end", nearest) : ""));
            }
        }
        // Widgets returns a pruned copy, bottom of the stack first.
        foreach (var widget in UISystem.GetSingleton().Widgets)
        {
            text.Append("[" + widget.name + "]");
            foreach (var label in widget.GetComponentsInChildren<Text>())
            {
                if (!string.IsNullOrEmpty(label.text))
                {
                    text.Append(" " + label.name + "=\"" + label.text + "\"");
                }
            }
            text.AppendLine();
            text.Append("  buttons:");
            foreach (var button in widget.GetComponentsInChildren<Button>())
            {
                if (button.interactable)
                {
                    text.Append(" " + button.name);
                }
            }
            text.AppendLine();
        }
        return text.ToString();
    }

    public static bool Press(string name, int n)
    {
        foreach (var widget in UISystem.GetSingleton().Widgets)
        {
            foreach (var button in widget.GetComponentsInChildren<Button>())
            {
                // The pre-decrement counts matching buttons, so n = 1 presses the first match and
                // n = 2 the second; an n of 0 or less never reaches zero and the method returns
                // false.
                if (button.interactable && button.name == name && --n == 0)
                {
                    Host.Press(button);
                    return true;
                }
            }
        }
        return false;
    }

    public static void Main(string[] args)
    {
        RegisterScenes();
        SceneManager.LoadScene(0);
        Host.Run(0.5f);
        Console.WriteLine("commands: tap | click <name> [n] | wait <seconds> | screen | quit");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Repeated spaces collapse, so "click  Btn  2" still splits into three words.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            switch (words[0])
            {
                case "tap":
                    Host.Tap();
                    Host.Step();
                    break;
                case "click":
                    // A bare name goes to Host.Click; with a count, Press picks the nth match and
                    // any further words only appear in the error message. A non-numeric count
                    // makes int.Parse throw, which this loop does not catch.
                    if (words.Length < 2 || !(words.Length > 2 ? Press(words[1], int.Parse(words[2], CultureInfo.InvariantCulture)) : Host.Click(words[1])))
                    {
                        Console.WriteLine("no active button " + (words.Length < 2 ? "" : string.Join(" ", words, 1, words.Length - 1)));
                    }
                    // Step runs whether or not a button was pressed.
                    Host.Step();
                    break;
                case "wait":
                    // A wait with no number passes 1 to Host.Run.
                    Host.Run(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1);
                    break;
                case "screen":
                    Console.Write(Screen());
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("unknown command " + words[0]);
                    break;
            }
        }
    }
}
