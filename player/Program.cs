// The example that does the host's part: it loads the game's first scene in the engine stand-in
// and runs frames on commands read one a line from standard input (see README.md), printing the
// controls drawn in the last frame after each command.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Wraps the engine for one run of the game: each input command queues its input in the engine, and
/// then runs the frames that deliver it. The engine matches queued clicks and values only while the
/// next frame's OnGUI draws its controls.
/// </summary>
public sealed class Session
{
    public Session(int? seed)
    {
        // Start clears engine state and PlayerPrefs and then loads scene 0. A null seed seeds
        // Random from the tick count, so only a given seed repeats a run.
        Engine.Start(Scenes.All, seed);
    }

    /// <summary>Runs one command line and gives back what the player prints for it.</summary>
    public string Run(string line)
    {
        // Splits off at most the first word, so a label like "Buy Fuel" reaches rest whole. An
        // empty line gives the empty command and falls to the help text.
        string[] words = line.Trim().Split(' ', 2);
        string command = words[0], rest = words.Length > 1 ? words[1].Trim() : "";
        StringBuilder output = new StringBuilder();
        switch (command)
        {
            case "step":
                // Frames stops early once the game quits, so "step 50" may run fewer frames.
                Frames(rest.Length == 0 ? 1 : int.Parse(rest));
                break;
            case "click":
                // "#K" names a control by its place in the last frame's list. Any other text
                // matches a label, which is the text or, failing that, the style name.
                if (rest.StartsWith("#"))
                {
                    int index = Index(rest);
                    if (index < 0 || index >= Engine.screen.Count || !Engine.screen[index].clickable)
                        return "no button or toggle #" + rest.Substring(1) + "\n";
                    Engine.Click(index);
                }
                else
                {
                    // The label is checked against the last frame's controls. The click itself is
                    // matched only when the next frame draws a Button or Toggle with that label.
                    if (!Engine.screen.Any(c => c.clickable && c.label == rest))
                        return "no button or toggle \"" + rest + "\"\n";
                    Engine.Click(rest);
                }
                // The first frame hands the click to the control as OnGUI draws it. The second
                // frame draws the screen that results from the game's reaction.
                Frames(2);
                break;
            case "set":
                string[] parts = rest.Split(' ', 2);
                // A word not in the "#K" form gives -1, which the range check below turns away.
                int control = Index(parts[0]);
                string value = parts.Length > 1 ? parts[1] : "";
                // On a Slider, "set #2 0.5" passes, but "set #2 high" gives the error line and
                // runs no frame.
                if (control < 0 || control >= Engine.screen.Count || !Engine.screen[control].settable || !Fits(Engine.screen[control], value))
                    return "no slider, toggle or text field " + parts[0] + " to take \"" + value + "\"\n";
                Engine.Set(control, value);
                Frames(1);
                break;
            case "key":
                // The key joins the held keys at the start of the next frame and is cleared at
                // that frame's end, so it is down for exactly one frame.
                Engine.PressKey(rest);
                Frames(1);
                break;
            case "send":
                string[] target = rest.Split(' ', 2);
                // Objects are matched by the instance id as the "objects" command prints it.
                GameObject found = Engine.objects.FirstOrDefault(g => g.GetInstanceID().ToString() == target[0]);
                if (found == null || target.Length < 2)
                    return "no object " + target[0] + "\n";
                Engine.Send(found, target[1].Trim());
                Frames(1);
                break;
            // Runs no frame, so the screen that follows is the same as before.
            case "objects":
                foreach (GameObject g in Engine.objects.Where(g => rest.Length == 0 || g.tag == rest))
                    output.AppendLine(Describe(g));
                break;
            case "quit":
                // Quit calls OnApplicationQuit on every live behaviour before setting quit, so
                // Screen then reports only that the game has quit.
                Engine.Quit();
                break;
            default:
                return "commands: step [N], click TEXT, click #K, set #K VALUE, key NAME, send ID MESSAGE, objects [TAG], quit\n";
        }
        // Every command that gets this far ends with the current screen.
        return output.Append(Screen()).ToString();
    }

    /// <summary>
    /// "#3" gives 3, while "3" and "#x" give -1.
    /// </summary>
    static int Index(string word) => word.StartsWith("#") && int.TryParse(word.Substring(1), out int index) ? index : -1;

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so a TextField takes any value. A Toggle needs "true" or
    /// "false" in any case, and a Slider needs an invariant-culture number such as "0.5".
    /// </summary>
    static bool Fits(Control control, string value) =>
        control.kind == "TextField" || control.kind == "Toggle" && bool.TryParse(value, out _)
        || control.kind == "Slider" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _);

    static void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.quit; i++)
            Engine.Frame();
    }

    /// <summary>
    /// At most two decimals with trailing zeros dropped: 3f gives "3", 2.5f gives "2.5" and 1.234f
    /// gives "1.23", always with a dot.
    /// </summary>
    static string Number(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

    /// <summary>Id, name, tag, position, whether its renderer (and route line) is on, and what its audio plays.</summary>
    static string Describe(GameObject g)
    {
        Vector3 p = g.transform.position;
        string text = $"{g.GetInstanceID()} {g.name} [{g.tag}] ({Number(p.x)}, {Number(p.y)}, {Number(p.z)})";
        // The renderer flag appears only for objects that have a renderer.
        if (g.renderer)
            text += g.renderer.enabled ? " renderer on" : " renderer off";
        if (g.GetComponent<LineRenderer>())
            text += g.GetComponent<LineRenderer>().enabled ? " route on" : " route off";
        if (g.audio && g.audio.isPlaying)
            text += $" playing {g.audio.clip.name} at volume {Number(g.audio.volume)}";
        return text;
    }

    /// <summary>The controls drawn in the last frame, numbered, with kind, text, style and value.</summary>
    public string Screen()
    {
        if (Engine.quit)
            return "the game has quit\n";
        StringBuilder text = new StringBuilder($"-- {Engine.sceneName}, frame {Engine.frame}, time {Number(Time.time)} s, "
            + $"{UnityEngine.Screen.width}x{UnityEngine.Screen.height}{(UnityEngine.Screen.fullScreen ? " full screen" : "")}\n");
        for (int i = 0; i < Engine.screen.Count; i++)
        {
            Control c = Engine.screen[i];
            text.Append($"#{i} {c.kind}");
            if (!string.IsNullOrEmpty(c.text))
                text.Append($" \"{c.text.Replace("\n", "\\n")}\"");
            if (c.style != null)
                text.Append($" [{c.style}]");
            if (c.value != null)
                text.Append(" = " + (c.value is float f ? Number(f) : c.value));
            text.AppendLine();
        }
        return text.ToString();
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        // IndexOf gives -1 when "--seed" is absent; otherwise the seed is the argument after it.
        int seedAt = Array.IndexOf(args, "--seed");
        Session session = new Session(seedAt >= 0 ? int.Parse(args[seedAt + 1]) : (int?)null);
        // No frame has run yet, so this first screen shows the header at frame 0 with no controls.
        Console.Write(session.Screen());
        string line;
        // Blank lines are skipped, and reading stops at end of input or as soon as a command quits
        // the game.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            if (line.Trim().Length > 0)
                Console.Write(session.Run(line));
        // Input that ends without "quit" still quits, so OnApplicationQuit runs and the final line
        // is printed.
        if (!Engine.quit)
            Console.Write(session.Run("quit"));
    }
}
