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
    /// <summary>
    /// Filled by the reader thread and drained by the main loop; BlockingCollection lets one thread
    /// add while the other takes, with no further locking.
    /// </summary>
    private static readonly BlockingCollection<string> lines = new BlockingCollection<string>();

    /// <summary>
    /// Each pass either runs one waiting command, or steps one frame and sleeps until that frame's
    /// deadline, so typed commands always go ahead of timed frames. The loop ends once
    /// PlayerLoop.quitRequested is set, and Main then returns 0.
    /// </summary>
    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        PlayerLoop.scenes = SceneTable.Build();
        PlayerLoop.Start(SceneTable.first);
        // ReadLine blocks, so input is read on a separate thread; that thread's loop ends when
        // input ends and ReadLine gives null.
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
        });
        // As a background thread, the reader does not keep the process alive, so Main can return
        // while the reader is still blocked in ReadLine.
        reader.IsBackground = true;
        reader.Start();
        Stopwatch clock = Stopwatch.StartNew();
        long frame = 0;
        while (!PlayerLoop.quitRequested)
        {
            string command;
            // TryTake returns at once, and continue goes back to the top without running a frame,
            // so a burst of queued lines all runs before the next timed frame.
            if (lines.TryTake(out command))
            {
                Run(command.Trim());
                continue;
            }
            PlayerLoop.Frame();
            frame++;
            // Frame n is due n × Time.step seconds after the start. With a 0.02 s step, the
            // deadline after frame 50 is 1000 ms, so a clock at 940 ms gives a 60 ms sleep. When
            // the loop is behind, wait is 0 or less, and frames run back to back to catch up.
            // Frames that commands run are not counted in frame.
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
        // The split gives at most three parts, with empty ones dropped, so the third part keeps
        // its inner spaces. "type name hello world" gives type, name and "hello world"; "drag card
        // 10 20" gives drag, card and "10 20".
        string[] parts = command.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # do nothing.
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
            case "hold":
                // For click, the third word is an index among active objects of the same name
                // (default 1). For hold, the third word is the frame count, so hold always takes
                // the first match. "click OK 2" clicks the second OK; "hold OK 30" holds the first
                // OK for 30 frames.
                GameObject target = Find(parts[1], parts[0] == "click" && parts.Length > 2 ? int.Parse(parts[2]) : 1);
                if (target == null)
                {
                    Console.WriteLine("no active object " + parts[1]);
                }
                else
                {
                    Hold(target, parts[0] == "hold" ? int.Parse(parts[2]) : 0);
                }
                break;
            case "drag":
                // One word means drop on the object of that name. Two words are an x y screen
                // point; then drop stays null and only the source must exist.
                string[] to = parts[2].Split(' ');
                GameObject source = Find(parts[1], 1);
                GameObject drop = to.Length == 1 ? Find(to[0], 1) : null;
                if (source == null || (drop == null && to.Length == 1))
                {
                    // The message names the source when the source is missing, and otherwise the
                    // drop object.
                    Console.WriteLine("no active object " + (source == null ? parts[1] : to[0]));
                }
                else
                {
                    // Invariant culture reads "1.5" the same way whatever the system locale is.
                    Drag(source, drop, drop != null ? Vector2.zero : new Vector2(float.Parse(to[0], CultureInfo.InvariantCulture), float.Parse(to[1], CultureInfo.InvariantCulture)));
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
                // The word must be a KeyCode member name, matched case-sensitively, as in "key
                // Escape"; any other word makes Enum.Parse throw.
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

    // the N-th active object of that name (from 1), in the order tree prints them
    public static GameObject Find(string name, int index)
    {
        // index counts down only on name matches, because && stops at a wrong name. With index 2,
        // the first match leaves 1, and the second match reaches 0 and is returned. An index of 0
        // or less never reaches 0 here, so it gives null.
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            if (go.name == name && --index == 0)
            {
                return go;
            }
        }
        return null;
    }

    // a click as Unity's input module gives it: a press, a release and a click on that object, through its pointer handlers or a Button, then a frame
    public static void Click(GameObject go)
    {
        Hold(go, 0);
    }

    // a press held for that many frames before the release and the click
    public static void Hold(GameObject go, int frames)
    {
        PointerEventData data = new PointerEventData(EventSystem.current);
        // The press lands at the object's world position as projected by the main camera, or at
        // (0, 0) when there is no main camera.
        data.position = Camera.main != null ? (Vector2)Camera.main.WorldToScreenPoint(go.transform.position) : Vector2.zero;
        // ExecuteHierarchy goes up from the object to the first one that has this handler, so a
        // press on a child, such as a label, reaches the Button above it. The down, up and click
        // events each search again.
        ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
        // The held frames run between the press and the release; Click passes 0.
        PlayerLoop.Frames(frames);
        ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerClickHandler);
        PlayerLoop.Frame();
    }

    // a drag: begun on one object, dragged, dropped on another (or, with none, let go at a screen point), ended, then a frame
    public static void Drag(GameObject source, GameObject target, Vector2 point)
    {
        PointerEventData data = new PointerEventData(EventSystem.current);
        // Unlike Hold, Execute reaches only handlers on the object itself, not on its parents, and
        // this event data carries no position.
        ExecuteEvents.Execute(source, data, ExecuteEvents.beginDragHandler);
        if (target == null)
        {
            // With no drop object, the pointer is moved to the point before the drag event, so the
            // drag and end handlers run after the move.
            Input.Move(point);
        }
        ExecuteEvents.Execute(source, data, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(target, data, ExecuteEvents.dropHandler);
        ExecuteEvents.Execute(source, data, ExecuteEvents.endDragHandler);
        PlayerLoop.Frame();
    }

    private static void Type(string name, string text)
    {
        // GameObject.Find sees only active objects and returns a single match; it takes no index
        // as click does.
        GameObject go = GameObject.Find(name);
        InputField field = go != null ? go.GetComponent<InputField>() : null;
        if (field == null)
        {
            Console.WriteLine("no active input field " + name);
            return;
        }
        field.text = text;
        // Setting text does not end the edit, so onEndEdit is raised by hand with the same string,
        // as when typing is finished.
        field.onEndEdit.Invoke(text);
        PlayerLoop.Frame();
    }

    private static void Tree()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            int depth = 0;
            // depth counts the object's ancestors: a root object is 0 and its child is 1, and each
            // level indents two more spaces.
            for (Transform p = go.transform.parent; p != null; p = p.parent)
            {
                depth++;
            }
            Text text = go.GetComponent<Text>();
            // A non-empty Text is printed in quotes with its newlines shown as \n, so each object
            // stays on one output line.
            Console.WriteLine(new string(' ', depth * 2) + go.name + (text != null && text.text.Length > 0 ? " \"" + text.text.Replace("\n", "\\n") + "\"" : string.Empty));
        }
    }
}
