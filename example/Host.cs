// The start: does the engine's part for the game's scripts. It builds the scene, runs the frames,
// reads a player's commands from standard input, a line each, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Host
{
    /// <summary>
    /// Every object Add makes, by name; Do finds the zone and the rocks here. Adding a name again
    /// replaces its entry, so a Build after reload points each name at the new object.
    /// </summary>
    public readonly Dictionary<string, GameObject> objects = new();
    public BlackishAccount account;
    public GameControlScript game;

    public Host()
    {
        // Begin comes before Build because it clears the scene list and coroutines, resets time to
        // 0 and reads the prefs before any script's Awake or Start.
        Player.Begin();
        Screen.SetResolution(800, 600, false);
        Build();
    }

    /// <summary>
    /// The name is what the GUI stub prints for a drawn texture, as in Texture "loading3".
    /// </summary>
    static Texture2D Blank(string name) => new Texture2D(16, 16) { name = name };

    GameObject Add(string name, string tag = "Untagged")
    {
        return objects[name] = new GameObject(name) { tag = tag };
    }

    // The scene as the game has it.
    public void Build()
    {
        var gameObject = Add("Game", "GameController");
        game = gameObject.AddComponent<GameControlScript>();

        var accountObject = Add("Account");
        var skin = new GUISkin();
        accountObject.AddComponent<AudioSource>();
        // One clip named click, so sounds[0] exists and a played click prints (sound) click.
        accountObject.AddComponent<AudioController>().sounds = new[] { new AudioClip { name = "click" } };
        var hoverwindow = accountObject.AddComponent<BlackishHoverwindow>();
        hoverwindow.mySkin = skin;
        account = accountObject.AddComponent<BlackishAccount>();
        account.target = gameObject;
        account.mySkin = skin;
        account.bg = Blank("bg");
        account.loadingFrames = Enumerable.Range(0, 8).Select(i => Blank("loading" + i)).ToArray();
        account.hoverwindow = hoverwindow;
        account.flag = Resources.Load("flagsSmall/xx", typeof(Texture2D)) as Texture2D;

        Add("FreeGuardZone").AddComponent<FreeGuardZoneScript>();
        foreach (var (name, tag) in new[] { ("rock1", "ActiveRock"), ("rock2", "ActiveRock"), ("rock3", "Rock") })
        {
            var rock = Add(name, tag);
            rock.AddComponent<rockStats>();
            rock.AddComponent<Collider>();
        }

        Add("Capture").AddComponent<UnityCapture>();
    }

    static Event Key(EventType type, string name)
    {
        var control = name.StartsWith("ctrl+");
        // For ctrl+a, control is true and the rest, a, parses case-insensitively to KeyCode.A; an
        // unknown key name throws from Enum.Parse.
        return new Event { type = type, control = control, keyCode = Enum.Parse<KeyCode>(control ? name[5..] : name, true) };
    }

    // Runs one command; false when the player quits.
    public bool Do(string line)
    {
        // Splitting at the first space keeps the argument whole, so type hello world also types
        // the space; click and resize take two numbers from it, and fewer throw.
        var words = line.Trim().Split(' ', 2);
        var argument = words.Length > 1 ? words[1] : "";
        var numbers = argument.Split(' ');
        switch (words[0])
        {
            case "click":
                Player.Frame(new Event { type = EventType.MouseDown, mousePosition = new Vector2(float.Parse(numbers[0]), float.Parse(numbers[1])) });
                break;
            case "type":
                Player.Frame(argument.Select(c => new Event { type = EventType.KeyDown, character = c }).ToArray());
                break;
            case "key":
                // Down and up go in one frame, so that frame's Update sees GetKey and GetKeyUp
                // together.
                Player.Frame(Key(EventType.KeyDown, argument), Key(EventType.KeyUp, argument));
                break;
            case "wait":
                // Frames run until game time passes end, so wait 0 runs none; each frame adds its
                // elapsed time, or 1/captureFramerate when that is set.
                var end = Time.time + float.Parse(argument);
                while (Time.time < end) Player.Frame();
                break;
            case "enter":
            case "exit":
                // The physics engine's part: the rock's collider enters or leaves the zone's trigger.
                objects["FreeGuardZone"].SendMessage(words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", objects[argument].GetComponent<Collider>());
                Player.Frame();
                break;
            case "resize":
                Screen.SetResolution(int.Parse(numbers[0]), int.Parse(numbers[1]), Screen.fullScreen);
                Player.Frame();
                break;
            case "reload":
                // Only the scene and coroutines go; the prefs stay as they are in memory, and the
                // new components start in the next frame.
                Player.LoadLevel();
                Build();
                Player.Frame();
                break;
            case "show":
                // The frame comes first: its Repaint pass clears and refills GUI.drawn, so what
                // prints is this frame's screen.
                Player.Frame();
                foreach (var drawn in GUI.drawn) Console.WriteLine(drawn);
                Console.WriteLine($"game: trial={game.trial} enabled={game.enabled}");
                foreach (var rock in objects.Values.Where(o => o.GetComponent<rockStats>()))
                    Console.WriteLine($"{rock.name} ({rock.tag}): inTheFGZ={rock.GetComponent<rockStats>().inTheFGZ}");
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("commands: click X Y, type TEXT, key NAME, key ctrl+NAME, wait SECONDS, enter NAME, exit NAME, resize W H, reload, show, quit");
                break;
        }
        return true;
    }

    public static void Main()
    {
        var host = new Host();
        string line;
        // Ends on end of input or quit; Player.Quit then sends OnApplicationQuit to every
        // component in the scene.
        while ((line = Console.ReadLine()) != null && host.Do(line)) { }
        Player.Quit();
    }
}
