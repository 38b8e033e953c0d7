// The host: does Unity's part for the game: it starts the first scene, runs the player loop and passes on typed input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    private static readonly BlockingCollection<string> lines = new BlockingCollection<string>();

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        PlayerLoop.scenes = SceneTable.Build();
        PlayerLoop.Start(SceneTable.first);
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
        });
        reader.IsBackground = true;
        reader.Start();
        Stopwatch clock = Stopwatch.StartNew();
        long frame = 0;
        while (!PlayerLoop.quitRequested)
        {
            string command;
            if (lines.TryTake(out command))
            {
                Run(command.Trim());
                continue;
            }
            PlayerLoop.Frame();
            frame++;
            int wait = (int)(frame * Time.step * 1000 - clock.ElapsedMilliseconds);
            if (wait > 0)
            {
                Thread.Sleep(wait);
            }
        }
        return 0;
    }

    // one line of typed input
    public static void Run(string command)
    {
        string[] parts = command.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts[0].StartsWith("#"))
        {
            return;
        }
        switch (parts[0])
        {
            case "frames":
                PlayerLoop.Frames(int.Parse(parts[1]));
                break;
            case "click":
                if (!Click(string.Join(" ", parts, 1, parts.Length - 1)))
                {
                    Console.WriteLine("no active object " + command.Substring(6));
                }
                break;
            case "type":
                Type(parts[1], parts.Length > 2 ? parts[2] : string.Empty);
                break;
            case "tap":
                Input.Tap(new Vector2(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture)));
                PlayerLoop.Frames(2);
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1]));
                PlayerLoop.Frame();
                break;
            case "pause":
                PlayerLoop.Pause(true);
                break;
            case "resume":
                PlayerLoop.Pause(false);
                break;
            case "tree":
                Tree();
                break;
            case "quit":
                PlayerLoop.Quit();
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
    }

    // a pointer click on the active object of that name (its pointer handlers, or a Button), then a frame
    public static bool Click(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            return false;
        }
        PointerEventData data = new PointerEventData(EventSystem.current);
        data.position = Camera.main != null ? (Vector2)Camera.main.WorldToScreenPoint(go.transform.position) : Vector2.zero;
        ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerClickHandler);
        PlayerLoop.Frame();
        return true;
    }

    private static void Type(string name, string text)
    {
        GameObject go = GameObject.Find(name);
        InputField field = go != null ? go.GetComponent<InputField>() : null;
        if (field == null)
        {
            Console.WriteLine("no active input field " + name);
            return;
        }
        field.text = text;
        field.onEndEdit.Invoke(text);
        PlayerLoop.Frame();
    }

    private static void Tree()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            if (go.transform.parent == null)
            {
                Print(go.transform, 0);
            }
        }
    }

    private static void Print(Transform t, int depth)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        Text text = t.GetComponent<Text>();
        Console.WriteLine(new string(' ', depth * 2) + t.name + (text != null && text.text.Length > 0 ? " \"" + text.text.Replace("\n", "\\n") + "\"" : string.Empty));
        foreach (Transform child in t)
        {
            Print(child, depth + 1);
        }
    }
}
