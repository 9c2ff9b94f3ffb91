// The start: loads scene 0 and plays the game from commands on standard input, one a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Reads standard input one line at a time and hands each line to Commands.Execute, stopping at end
/// of input or once World.QuitRequested is set after a command. Commands.Start has to run before
/// the first line is read. Execute takes the first word as the verb and the rest of the line as its
/// argument. It drives the game only through World: key events, then World.Step for one frame or
/// World.Run for a span of seconds. Bad input is reported as a line on World.Out, so a mistyped
/// command leaves the loop running.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Commands.Start();
        string line;
        while (!World.QuitRequested && (line = Console.ReadLine()) != null) Commands.Execute(line);
    }
}

/// <summary>The host's commands: keys, waits, menu clicks, moving the player and looking at objects.</summary>
public static class Commands
{
    /// <summary>
    /// The order is fixed: reset the world, register the scene builders, load scene 0, then step
    /// one frame before any command is read.
    /// </summary>
    public static void Start()
    {
        World.Reset();
        Scenes.Register();
        World.LoadScene(0);
        World.Step();
    }

    public static void Execute(string line)
    {
        // The count of 2 keeps everything after the verb together. For example, "hold W 1.5"
        // splits into "hold" and "W 1.5", and the hold case splits the second part again.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // The argument is trimmed so that extra spaces between verb and argument never reach the
        // key, number or name parsers.
        string rest = words.Length > 1 ? words[1].Trim() : "";
        // Only CommandError and IndexOutOfRangeException become messages. Any other exception
        // leaves Execute and ends Main.
        try
        {
            switch (words[0])
            {
                case "press": Press(Key(rest)); break;
                // "hold W 1.5" sets hold[0]="W" and hold[1]="1.5". "hold W" has no hold[1], which
                // throws IndexOutOfRangeException and prints "missing argument".
                case "hold":
                    string[] hold = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    KeyCode key = Key(hold[0]);
                    World.KeyDown(key);
                    World.Run(Seconds(hold[1]));
                    World.KeyUp(key);
                    // The extra frame after KeyUp lets the release be processed before the next
                    // command.
                    World.Step();
                    break;
                case "wait": World.Run(Seconds(rest)); break;
                case "click": Click(rest); break;
                // Sets the menu's text directly and runs no frame.
                case "type": Menu().puzzlenumber.text = rest; break;
                case "goto": Goto(rest); break;
                case "show": Show(Find(rest)); break;
                // Verbs are case-sensitive, unlike key names.
                default: World.Out.WriteLine($"unknown command: {words[0]}"); break;
            }
        }
        catch (CommandError e) { World.Out.WriteLine(e.Message); }
        catch (IndexOutOfRangeException) { World.Out.WriteLine($"missing argument: {line.Trim()}"); }
    }

    /// <summary>
    /// The key stays down for exactly one World.Step and is released over the next, so a press
    /// always takes two frames.
    /// </summary>
    public static void Press(KeyCode key)
    {
        World.KeyDown(key);
        World.Step();
        World.KeyUp(key);
        World.Step();
    }

    class CommandError : Exception { public CommandError(string message) : base(message) { } }

    /// <summary>
    /// ignoreCase is true, so "space" and "Space" give the same KeyCode.
    /// </summary>
    static KeyCode Key(string name) =>
        Enum.TryParse(name, true, out KeyCode key) ? key : throw new CommandError($"unknown key: {name}");

    /// <summary>
    /// InvariantCulture makes "1.5" parse the same in every locale. "1,5" fails and is reported as
    /// not a number.
    /// </summary>
    static float Seconds(string text) =>
        float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float s) ? s : throw new CommandError($"not a number: {text}");

    static MenuController Menu() => UnityEngine.Object.FindObjectOfType<MenuController>() ?? throw new CommandError("no menu in this scene");

    // As the menu's buttons call it; the frame after the click runs.
    static void Click(string button)
    {
        MenuController menu = Menu();
        switch (button)
        {
            case "Start": menu.StartGame(); break;
            case "Reset": menu.ResetGame(); break;
            case "Quit": menu.QuitGame(); break;
            // An unknown button throws before World.Step, so no frame runs.
            default: throw new CommandError($"unknown button: {button}");
        }
        World.Step();
    }

    /// <summary>
    /// GameObject.Find only returns active objects, so an inactive object cannot be shown or used
    /// as a goto target.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new CommandError($"no active object named {name}");

    // Moves the player there, as one drags it in the editor, then runs one frame.
    static void Goto(string where)
    {
        GameObject player = Find("Player");
        string[] xz = where.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // "goto 3 -4" keeps the player's height and sets x=3, z=-4. Anything else, even a single
        // number such as "goto 3", is looked up as an object name and copies that object's full
        // position, height included.
        if (xz.Length == 2 && float.TryParse(xz[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(xz[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float z))
            player.transform.position = new Vector3(x, player.transform.position.y, z);
        else
            player.transform.position = Find(where).transform.position;
        World.Step();
    }

    /// <summary>Prints the object and its components' public fields, like the Inspector.</summary>
    public static void Show(GameObject go)
    {
        // The position is in world space, but the rotation is the local one.
        World.Out.WriteLine($"{go.name} ({(go.activeInHierarchy ? "active" : "inactive")}) at {go.transform.position} rotation {go.transform.localEulerAngles}");
        foreach (Component c in go.GetComponents<Component>())
        {
            // The Transform is skipped because the header line already prints its position and
            // rotation.
            if (c is Transform) continue;
            // Lists public instance fields, inherited ones included. For properties it takes only
            // those declared on the component's own type, of a primitive type and without index
            // parameters, so string, enum and Vector3 properties are left out.
            var values = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => $"{f.Name}={Format(f.GetValue(c), 0)}")
                .Concat(c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    .Where(p => p.PropertyType.IsPrimitive && p.GetIndexParameters().Length == 0).Select(p => $"{p.Name}={Format(p.GetValue(c), 0)}"));
            World.Out.WriteLine($"  {c.GetType().Name}: {string.Join(", ", values)}");
        }
    }

    /// <summary>
    /// depth stops the expansion of class fields after three nested levels. Collections recurse
    /// without checking depth.
    /// </summary>
    static string Format(object value, int depth)
    {
        switch (value)
        {
            case null: return "null";
            // A destroyed Unity object tests false and prints "null". Materials and clips print
            // through ToString, other Unity objects by name.
            case UnityEngine.Object o: return !o ? "null" : o is Material || o is AudioClip ? o.ToString() : o.name;
            case string s: return "\"" + s + "\"";
            // "0.##" prints 2.5 as "2.5" and 0.333 as "0.33".
            case float f: return f.ToString("0.##", CultureInfo.InvariantCulture);
            // The string and dictionary cases must come before IEnumerable. Otherwise a string
            // would print as a list of characters and a dictionary as a list of entries.
            case IDictionary d: return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => $"{k}: {Format(d[k], depth + 1)}")) + "}";
            case IEnumerable e: return "[" + string.Join(", ", e.Cast<object>().Select(v => Format(v, depth + 1))) + "]";
        }
        Type t = value.GetType();
        // Class instances are expanded field by field below depth 3. Structs such as Vector3, and
        // anything deeper, fall back to ToString.
        if (t.IsClass && depth < 3)
            return "{" + string.Join(", ", t.GetFields().Select(f => $"{f.Name}={Format(f.GetValue(value), depth + 1)}")) + "}";
        return value.ToString();
    }
}
