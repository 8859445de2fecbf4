// The host: starts the game on the engine stand-in as Unity's player would, then reads typed
// commands from standard input, one a line (see README.md), and answers each with what changed on
// the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Numbers are parsed and printed in the invariant format, so "wait 0.5" and the slider and
        // fill values that Describe prints use a dot whatever the machine's locale; the
        // float.Parse of "@x,y" positions in Scene.Build depends on it as well.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Scene.Load();
        Console.WriteLine("ready");
        string line;
        // Input ends at the end of the stream or at a line that reads "quit" once trimmed; only
        // then is OnApplicationQuit broadcast.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // The whole screen is captured before and after each command, and only the difference
            // is printed: "+ " with path and description for an entry that is new or changed, "- "
            // with the path for one that is gone. A command that fails prints its error and no
            // difference.
            var before = Screen(null);
            string error = Run(words);
            if (error != null)
            {
                Console.WriteLine("error: " + error);
                continue;
            }
            var after = Screen(null);
            foreach (var entry in after.Where(e => !before.TryGetValue(e.Key, out var old) || old != e.Value)) Console.WriteLine("+ " + entry.Key + entry.Value);
            foreach (var entry in before.Where(e => !after.ContainsKey(e.Key))) Console.WriteLine("- " + entry.Key);
            Console.WriteLine("ok");
        }
        EngineLoop.Broadcast("OnApplicationQuit");
    }

    static string Run(string[] words)
    {
        // Every argument after the command is looked up as an object path; only "wait", whose
        // argument is a number, may leave one unresolved.
        var objects = words.Skip(1).Select(Scene.Find).ToArray();
        if (words[0] != "wait" && objects.Any(o => o == null)) return "no object at " + string.Join(" ", words.Skip(1));
        // The key joins the command and its argument count, so "drag A B" becomes "drag/2", and a
        // command with the wrong number of arguments falls to the default error.
        switch (words[0] + "/" + (words.Length - 1))
        {
            case "show/0":
            case "show/1":
                // With no argument, FirstOrDefault gives null and the whole screen is listed.
                // Since show changes nothing, Main then prints no difference.
                foreach (var entry in Screen(objects.FirstOrDefault())) Console.WriteLine(entry.Key + entry.Value);
                return null;
            case "wait/1":
                if (!float.TryParse(words[1], out float seconds)) return "not a number of seconds: " + words[1];
                // Wait returns here, without the extra frame that the commands below get.
                EngineLoop.Run(seconds);
                return null;
            case "pause/0":
            case "resume/0":
                // Pause sends true and resume sends false.
                EngineLoop.Broadcast("OnApplicationPause", words[0] == "pause");
                break;
            case "tap/1":
                Tap(objects[0]);
                break;
            case "drag/2":
                Drag(objects[0], objects[1]);
                break;
            default:
                return "unknown command: " + string.Join(" ", words);
        }
        // One frame runs after pause, tap or drag, so that what they set off gets a frame before
        // Main takes the second snapshot.
        EngineLoop.Frame();
        return null;
    }

    static void Tap(GameObject target)
    {
        var data = new PointerEventData(EventSystem.current) { position = target.transform.position };
        // The pressed object is the first one up from target that handles pointer down, or, when
        // none does, the one that would take the click.
        var press = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
        data.pointerPress = press;
        ExecuteEvents.Execute(press, data, ExecuteEvents.pointerUpHandler);
        // Click is sent only when the pressed object is also the click handler for target.
        if (press == ExecuteEvents.GetEventHandler<IPointerClickHandler>(target)) ExecuteEvents.Execute(press, data, ExecuteEvents.pointerClickHandler);
    }

    static void Drag(GameObject from, GameObject to)
    {
        var data = new PointerEventData(EventSystem.current) { position = from.transform.position };
        // Events go in this order: down on from, drag at the position of to, enter on to, up on
        // the pressed object, drop on to, exit from to. No begin-drag or end-drag event is sent.
        data.pointerPress = ExecuteEvents.ExecuteHierarchy(from, data, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(from);
        data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(from);
        data.position = to.transform.position;
        ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
        ExecuteEvents.ExecuteHierarchy(to, data, ExecuteEvents.pointerEnterHandler);
        ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.ExecuteHierarchy(to, data, ExecuteEvents.dropHandler);
        ExecuteEvents.ExecuteHierarchy(to, data, ExecuteEvents.pointerExitHandler);
    }

    // The active objects under root (the whole screen without one), each with its path, in which
    // "#N" stands for a child whose name its siblings share, and what it shows.
    static Dictionary<string, string> Screen(GameObject root)
    {
        var screen = new Dictionary<string, string>();
        foreach (var top in root == null ? EngineLoop.Roots().ToList() : new List<GameObject> { root })
        {
            // A single root is keyed by its full path from the top, so its keys match those of the
            // whole-screen snapshot and can be passed back to Scene.Find.
            Walk(top.transform, root == null ? top.name : Path(top.transform), screen);
        }
        return screen;
    }

    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + Segment(t);
    }

    // A child's name, or "#N" when a sibling shares it.
    static string Segment(Transform t)
    {
        // A name shared by two or more siblings is replaced by the index: children "Icon",
        // "Level", "Icon" give "#0", "Level", "#2". Scene.Find reads "#N" back as that index.
        bool shared = Enumerable.Range(0, t.parent.childCount).Count(i => t.parent.GetChild(i).name == t.name) > 1;
        return shared ? "#" + t.GetSiblingIndex() : t.name;
    }

    static void Walk(Transform t, string path, Dictionary<string, string> screen)
    {
        // An inactive object hides its whole subtree, so closing a panel prints one "- " line for
        // every object that was under it.
        if (!t.gameObject.activeInHierarchy) return;
        screen[path] = Describe(t.gameObject);
        for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), path + "/" + Segment(t.GetChild(i)), screen);
    }

    static string Describe(GameObject go)
    {
        // Each part begins with a space, so a plain object describes as the empty string and "+ "
        // plus key plus value reads naturally.
        string text = "";
        var label = go.GetComponent<Text>();
        if (label != null) text += " \"" + label.text + "\"";
        var image = go.GetComponent<Image>();
        if (image != null && image.sprite != null) text += " [" + image.sprite.name + "]";
        if (image != null && image.color != Color.white) text += " " + image.color;
        // Fill is printed with up to two decimals, so 0.333 shows as "0.33" and 0.5 as "0.5".
        if (image != null && image.fillAmount != 1) text += " fill " + image.fillAmount.ToString("0.##");
        var slider = go.GetComponent<Slider>();
        if (slider != null) text += " " + slider.value + "/" + slider.maxValue;
        var grid = go.GetComponent<GridLayoutGroup>();
        if (grid != null) text += " columns " + grid.constraintCount;
        var animator = go.GetComponent<Animator>();
        if (animator != null && animator.speed != 1) text += " speed " + animator.speed;
        // Rotation is listed only when not zero, as for the odd uncle slots that Scene.Wire turns
        // 180 degrees about Y.
        if (go.transform.localEulerAngles != Vector3.zero) text += " rotation " + go.transform.localEulerAngles;
        return text;
    }
}
