// Starts the game on the engine stand-in, as Unity would on a phone, and reads one command a line on
// standard input (README lists them); it prints what the screen shows on `show`.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each command line is echoed, then run, and any error is printed as one line starting with a
/// question mark so reading can go on.
/// </summary>
public static class Program
{
    /// <summary>
    /// Builds the objects that outlive scenes before the first scene starts at the name in the
    /// first argument, Title when none is given, then runs one frame so that scene is under way
    /// before any command is read.
    /// </summary>
    public static void Main(string[] args)
    {
        Scenes.Register();
        Scenes.BuildPersistent();
        Host.Start(args.Length > 0 ? args[0] : "Title");
        Scenes.Frame();
        string line;
        // Reads until end of input; blank lines and lines beginning with # are skipped without
        // being echoed, so a script can carry notes.
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try
            {
                // Only quit makes Command return false, and that ends Main.
                if (!Command(words)) return;
            }
            catch (Exception e)
            {
                // Game code reached through reflection has its exceptions wrapped in
                // TargetInvocationException, so the inner message is printed where there is one.
                Console.WriteLine("? " + (e.InnerException ?? e).Message);
            }
        }
    }

    /// <summary>
    /// Commands that end in break get one frame at the end so their effect is in place before the
    /// next show; wait, tap, hold and swipe run their own frames, while show, unknown words and
    /// quit run none.
    /// </summary>
    static bool Command(string[] w)
    {
        switch (w[0])
        {
            case "load": Application.LoadLevel(w[1]); break;
            case "wait": Scenes.Run(float.Parse(w[1])); return true;
            case "click": Scenes.Click(w[1], w.ElementAtOrDefault(2), w.ElementAtOrDefault(3)); break;
            case "tap": Scenes.Touch(new Vector3(0, 0, 0), w.Length > 2 ? new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0) : (Vector3?)null); return true;
            case "hold": Scenes.Touch(new Vector3(0, 0, 0), w.Length > 3 ? new Vector3(float.Parse(w[2]), float.Parse(w[3]), 0) : (Vector3?)null, float.Parse(w[1])); return true;
            case "swipe":
                // A direction not in the list gives index -1, and indexing with it throws, which
                // Main prints as an error line.
                int dir = Array.IndexOf(new[] { "up", "down", "left", "right" }, w[1]);
                // Each swipe moves 100 px, more than the 50 px under which Touch treats a touch as
                // a tap.
                Scenes.Touch(new[] { new Vector3(0, 100, 0), new Vector3(0, -100, 0), new Vector3(-100, 0, 0), new Vector3(100, 0, 0) }[dir]);
                return true;
            case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
            case "pause": Host.SendApplicationPause(true); break;
            case "resume": Host.SendApplicationPause(false); break;
            case "activate": Scenes.Find(w[1]).SetActive(true); break;
            case "deactivate": Scenes.Find(w[1]).SetActive(false); break;
            case "set":
                int dot = w[1].LastIndexOf('.');
                string type = w[1].Substring(0, dot);
                FieldInfo field = (typeof(SystemManagerSingleton).Assembly.GetType(type) ?? typeof(Host).Assembly.GetType(type)).GetField(w[1].Substring(dot + 1));
                field.SetValue(null, Scenes.Convert(w[2], field.FieldType));
                break;
            case "show": Show(); return true;
            case "quit": return false;
            default: Console.WriteLine("? unknown command " + w[0]); return true;
        }
        Scenes.Frame();
        return true;
    }

    /// <summary>
    /// One line per object active in the hierarchy: its path from the root, then what its text,
    /// image, renderer, button, particles, playing audio and animator show, then its place.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        foreach (GameObject go in Host.SceneObjects().Where(g => g.activeInHierarchy))
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            string line = path;
            Text text = go.GetComponent<Text>();
            // Line breaks are written out as \n so each object stays on one output line.
            if (text != null && text.text != string.Empty) line += " \"" + text.text.Replace("\n", "\\n") + "\"";
            Image image = go.GetComponent<Image>();
            if (image != null) line += " [" + (image.sprite != null ? image.sprite.name : "no sprite") + " " + image.color + "]";
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null) line += " [" + sprite.color + "]";
            Button button = go.GetComponent<Button>();
            if (button != null) line += button.interactable ? " (interactable)" : " (not interactable)";
            ParticleSystem particles = go.GetComponent<ParticleSystem>();
            if (particles != null) line += " (" + (particles.enableEmission ? "emitting" : "not emitting") + " at " + go.transform.position + ")";
            foreach (AudioSource source in go.GetComponents<AudioSource>().Where(s => s.isPlaying))
            {
                line += " [plays " + source.clip.name + " volume " + source.volume.ToString("0.00") + (AudioListener.volume == 0 ? ", muted" : "") + "]";
            }
            Animator anim = go.GetComponent<Animator>();
            if (anim != null && anim.currentState != string.Empty) line += " <" + anim.currentState + ">";
            Vector2 at = ((RectTransform)go.transform).anchoredPosition;
            Transform parent = go.transform.parent;
            if (parent != null && parent.GetComponent<AttackManager>() != null)
            {
                // A board child's place becomes a cell: seven cells span the board's width and
                // (0,0) is the middle cell (3,3); on the 700 px board, (200,-100) gives
                // (2,-1)+(3,3) = (5,2), and flooring x+0.5 rounds to the nearest cell.
                Vector2 cell = at * (7 / ((RectTransform)parent).sizeDelta.x) + new Vector2(3, 3);
                line += " on (" + Mathf.Floor(cell.x + 0.5f) + "," + Mathf.Floor(cell.y + 0.5f) + ")";
            }
            else if (at != new Vector2(0, 0)) line += " at " + at;
            Console.WriteLine("  " + line);
        }
    }
}
