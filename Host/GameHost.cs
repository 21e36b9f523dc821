/*
 * Drives the game as a text session. Start resets the engine, registers the scene and prefab
 * builders, loads IntroScene and runs one step. Execute turns one command line into engine calls:
 * advancing time, clicking or tapping a named object, pressing escape, or dumping the screen.
 * Everything printed during a call, including engine log lines, collects in one shared buffer.
 * Each entry point clears that buffer first and returns it through Flush, so a caller gets only
 * the output of its own call. Screen lists the visible labels, sprites and buttons on every active
 * object, with a short parent path and a rounded position.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class GameHost
{
    /// <summary>
    /// Filled by Print between the Clear at the start of Start or Execute and the Flush that
    /// returns it.
    /// </summary>
    private static readonly StringBuilder _out = new StringBuilder();

    public static bool Echo { get; set; }

    public static string Start()
    {
        _out.Clear();
        Engine.Reset();
        // Routing Engine.Log to Print lets engine messages land in the same returned text as the
        // host's own lines.
        Engine.Log = Print;
        // Registration comes before LoadScene so the name IntroScene, and the prefab paths its
        // objects load, are already known when the scene is built.
        Scenes.Register();
        Prefabs.Register();
        SceneManager.LoadScene("IntroScene");
        // One step runs after the load so the new scene gets a frame before its output is
        // returned.
        Engine.Step();
        return Flush();
    }

    public static string Execute(string line)
    {
        _out.Clear();
        // Splits on any whitespace into at most two parts, so the argument may contain spaces:
        // "click Ok Button" gives command "click" and arg "Ok Button". A blank line gives no words
        // and command "", which does nothing.
        string[] words = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        string arg = words.Length > 1 ? words[1].Trim() : "";
        GameObject target;
        switch (command)
        {
            case "wait":
                // The invariant culture makes the dot the decimal mark on every machine, so "wait
                // 1.5" always runs 1.5 seconds.
                if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    Engine.Run(seconds);
                }
                else
                {
                    Print("error: wait needs a number of seconds");
                }
                break;
            case "click":
                // Find prints its own error when nothing matches, so a missing target needs no
                // message here.
                if ((target = Find(arg)) != null)
                {
                    // click calls the object's OnClick handlers directly through SendMessage,
                    // while tap goes through Engine.Tap.
                    target.SendMessage("OnClick");
                }
                break;
            case "tap":
                if ((target = Find(arg)) != null)
                {
                    Engine.Tap(target);
                }
                break;
            case "key":
                // Only escape is recognised; any other key name prints an error and breaks out
                // before anything is pressed.
                if (arg != "escape")
                {
                    Print("error: unknown key '" + arg + "'");
                    break;
                }
                Engine.PressKey(KeyCode.Escape);
                // A step after the press runs a frame with the key down before the output is
                // returned.
                Engine.Step();
                break;
            case "back":
                Engine.RegainFocus();
                break;
            case "screen":
                // TrimEnd drops the final newline left by AppendLine, since Print adds its own.
                Print(Screen().TrimEnd());
                break;
            case "quit":
            // quit and a blank line give no output; Program ends its own loop on quit.
            case "":
                break;
            default:
                Print("error: unknown command '" + command + "'");
                break;
        }
        return Flush();
    }

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        // Objects are walked in Engine.Objects order and their components in component order, so
        // one object can give several lines.
        foreach (GameObject go in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                // Disabled labels and renderers, and sprites with no image name, give null and are
                // skipped. A button is listed whether or not it is enabled, marked "(disabled)"
                // when it is not.
                string line = c switch
                {
                    UILabel l when l.enabled => "label " + Path(go) + " \"" + l.text + "\"",
                    UISprite s when s.enabled => Sprite(go, s.spriteName),
                    UI2DSprite s when s.enabled => Sprite(go, s.sprite2D?.name),
                    SpriteRenderer r when r.enabled => Sprite(go, r.sprite?.name),
                    UIButton b => "button " + Path(go) + (b.isEnabled ? "" : " (disabled)"),
                    _ => null
                };
                if (line != null)
                {
                    Vector3 p = go.transform.position;
                    screen.AppendLine(line + " (" + Number(p.x) + ", " + Number(p.y) + ")");
                }
            }
        }
        return screen.ToString();
    }

    private static string Sprite(GameObject go, string name)
    {
        // A null name, such as an unset sprite, returns null so Screen skips that component.
        return name == null ? null : "sprite " + Path(go) + " \"" + name + "\"";
    }

    private static string Path(GameObject go)
    {
        Transform parent = go.transform.parent;
        // Only one parent level is shown: an object C under B under A prints as B/C.
        return parent == null ? go.name : parent.name + "/" + go.name;
    }

    private static string Number(float v)
    {
        // Rounds to two decimals, and adding 0.0 turns a negative zero into plain zero. So -0.001
        // prints as 0 rather than -0, 1.239 prints as 1.24, and 2.5 prints as 2.5.
        return (Math.Round(v, 2) + 0.0).ToString("0.##", CultureInfo.InvariantCulture);
    }

    private static GameObject Find(string name)
    {
        // The first active object with exactly this name wins; inactive objects with the same name
        // are ignored.
        GameObject go = Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        if (go == null)
        {
            Print("error: no active object named '" + name + "'");
        }
        return go;
    }

    private static void Print(string text)
    {
        _out.AppendLine(text);
        if (Echo)
        {
            // With Echo set, each line is also written to the console as it is printed.
            Console.WriteLine(text);
        }
    }

    private static string Flush()
    {
        string text = _out.ToString();
        // Clearing after reading keeps a later call from returning this text again.
        _out.Clear();
        return text;
    }
}
