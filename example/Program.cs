// The start: plays the game from typed commands, one a line, until the input ends.
// `dotnet run --project example` plays as a desktop build (keys); `-- --touch` as a touch device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public class Host
{
    const int FramesPerSecond = 60;
    /// <summary>
    /// Reads Enemy's private field by name; if that field is renamed, GetField gives null and Alive
    /// throws.
    /// </summary>
    static readonly FieldInfo alive = typeof(Enemy).GetField("alive", BindingFlags.Instance | BindingFlags.NonPublic);
    readonly TextWriter output;

    public Host(bool touch, TextWriter output)
    {
        this.output = output;
        Scenes.Boot(touch);
    }

    public static void Main(string[] args)
    {
        Host host = new Host(args.Contains("--touch"), Console.Out);
        for (string line; (line = Console.ReadLine()) != null;) host.Run(line);
    }

    public static bool Alive(Enemy enemy) => (bool)alive.GetValue(enemy);

    public void Frame(KeyCode[] keys = null, Touch[] touches = null, GameObject click = null) => Engine.Frame(1f / FramesPerSecond, keys, touches, click);

    void Frames(float seconds, KeyCode[] keys = null)
    {
        // At least one frame always runs, so "press H" with no time holds the key for a single
        // frame; 0.5 s gives 30 frames, each with the keys held.
        for (int i = Math.Max(1, (int)Math.Round(seconds * FramesPerSecond)); i > 0; i--) Frame(keys);
    }

    /// <summary>
    /// Invariant culture, so "0.5" reads the same whatever decimal sign the machine uses.
    /// </summary>
    static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    public void Run(string line)
    {
        // A blank or all-space line gives no words and falls to the null case, which does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds = 0;
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "wait" when words.Length == 2 && Number(words[1], out seconds):
                Frames(seconds);
                break;
            // IsDefined turns away numbers such as "999", which TryParse accepts for any enum.
            case "press" when words.Length >= 2 && Enum.TryParse(words[1], true, out KeyCode key) && Enum.IsDefined(key)
                              && (words.Length == 2 || words.Length == 3 && Number(words[2], out seconds)):
                Frames(seconds, new[] { key });
                break;
            case "click" when words.Length == 2:
                GameObject target = GameObject.Find(words[1]);
                if (target == null) output.WriteLine("nothing named " + words[1] + " to click");
                else Frame(click: target);
                break;
            case "touch" when words.Length == 3 && Number(words[1], out float x) && Enum.TryParse(words[2], true, out TouchPhase phase) && Enum.IsDefined(phase):
                // Only x is given; y is always 0.
                Frame(touches: new[] { new Touch { position = new Vector2(x, 0), phase = phase } });
                break;
            case "look":
                Look();
                break;
            default:
                output.WriteLine("unknown command: " + line.Trim());
                break;
        }
    }

    static IEnumerable<T> Active<T>() => Object.FindObjectsOfType(typeof(T)).Cast<T>();

    /// <summary>What the screen shows.</summary>
    void Look()
    {
        output.WriteLine("scene: " + Engine.scenes[Application.loadedLevel].name);
        foreach (GUIText text in Active<GUIText>()) output.WriteLine(text.gameObject.name + ": " + text.text);
        foreach (TextMesh text in Active<TextMesh>()) output.WriteLine(text.gameObject.name + ": " + text.text);
        PlayerController player = PlayerController.Instance;
        // A player that is kept but inactive prints as gone; with no player, nothing is printed.
        if (player) output.WriteLine(player.gameObject.activeInHierarchy ? "player hp: " + player.hp.ToString("0.##", CultureInfo.InvariantCulture) : "player: gone");
        foreach (Enemy enemy in Active<Enemy>())
            output.WriteLine("enemy " + enemy.gameObject.name + " x=" + X(enemy) + (Alive(enemy) ? " alive" : " not alive"));
        output.WriteLine("background x: " + string.Join(" ", Active<bg>().Select(X)));
        output.WriteLine("music: " + (music.Instance.source.isPlaying ? "playing" : "off"));
        // Lists objects whose script has a non-public OnMouseDown; a public one, or a private one
        // inherited from a base class, is not found.
        output.WriteLine("click: " + string.Join(" ", Active<MonoBehaviour>()
            .Where(b => b.GetType().GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic) != null).Select(b => b.gameObject.name)));
    }

    static string X(Component c) => c.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture);
}
