/*
 * Runs the game without the Unity player: it sets the data folder and SDK addresses, registers the
 * scenes, loads LoadScene, then drives frames on the main thread at about fifty a second. A
 * background thread copies standard input lines into a blocking queue. The loop takes at most one
 * command per frame, and only once the wait set by the previous command has passed. A click
 * presses on one frame and releases on the next, and a key stays held until its duration ends. The
 * program returns 0 when the game asks to quit, or when input has closed and every queued command
 * has been taken.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using WelroRo;
using WelroRo.NetSpeedTestTools;
using WelroRo.Remote;

/// <summary>
/// The start program: plays the host's part of Unity. It builds the scenes, runs frames paced in
/// real time, and turns typed commands into taps, keys, waits and the messages that parts of the
/// game outside this project send.
/// </summary>
public static class Program
{
    /// <summary>
    /// Target frame length; the sleep at the end of the loop pads each frame out to it.
    /// </summary>
    const float FrameSeconds = 0.02f;

    public static int Main(string[] args)
    {
        Application.persistentDataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA") ?? "gamedata");
        PointSdkAt(Environment.GetEnvironmentVariable("TORLARA_SERVER"));
        // As in a development build, the SDK's console is shown.
        TorlaraConsole.Enable();
        Scenes.Register();
        Engine.Reset();
        Engine.LoadScene("LoadScene");

        BlockingCollection<string> commands = new BlockingCollection<string>();
        // ReadLine blocks, so input is read on its own thread and frames keep running while none
        // arrives; CompleteAdding at end of input lets the loop end once the queue is drained.
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) commands.Add(line);
            commands.CompleteAdding();
        });
        // A background thread does not keep the process alive, so returning from Main ends the
        // program even while ReadLine is still blocked.
        reader.IsBackground = true;
        reader.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double last = 0, busyUntil = 0;
        GameObject tapped = null;
        string heldKey = null;
        while (true)
        {
            double now = clock.Elapsed.TotalSeconds;
            // The step is capped at 0.1 seconds, so a stall of half a second still advances the
            // game by only 0.1.
            Engine.Frame((float)Math.Min(now - last, 0.1));
            last = now;
            // The mouse-up goes out one frame after the mouse-down sent by the click command, and
            // before any new command is read.
            if (tapped != null) { Engine.Tap(tapped, "OnMouseUp"); tapped = null; }
            if (Engine.quitRequested) { Console.WriteLine("Application quit"); return 0; }
            if (now >= busyUntil)
            {
                // A held key is released on the first frame after its duration, before the next
                // command can press another.
                if (heldKey != null) { Engine.heldKeys.Remove(heldKey); heldKey = null; }
                string command;
                if (commands.TryTake(out command))
                {
                    Console.WriteLine("> " + command);
                    string[] words = command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    // busyUntil counts from this frame's start; a command that returns 0 lets the
                    // next one be taken on the next frame.
                    if (words.Length > 0) Engine.Guard(() => busyUntil = now + Run(words, ref tapped, ref heldKey));
                }
                else if (commands.IsCompleted) return 0;
            }
            // Sleeps for what is left of the frame: begun at 1.000 s and finished at 1.012 s, it
            // sleeps 8 ms; an overrun gives 0.
            Thread.Sleep(Math.Max(0, (int)((last + FrameSeconds - clock.Elapsed.TotalSeconds) * 1000)));
        }
    }

    /// <summary>Points the ad SDK's servers and speed test at one address, such as the stand-in server's.</summary>
    public static void PointSdkAt(string server)
    {
        if (string.IsNullOrEmpty(server)) return;
        server = server.TrimEnd('/');
        TorlaraRemoteGlossary.hermesApi = server + "/api/v4/hermes";
        TorlaraRemoteGlossary.oracleApi = server + "/api/v4/sessions";
        NetSpeedTestOptions.defaultDownloadLink = server + "/speedtest";
    }

    /// <summary>Carries out one command; answers how many seconds it keeps the input waiting.</summary>
    static double Run(string[] words, ref GameObject tapped, ref string heldKey)
    {
        // Everything after the second word, rejoined with single spaces, so pref can store a
        // string that contains spaces.
        string rest = string.Join(" ", words.Skip(2));
        switch (words[0])
        {
            case "click":
                // With no active object of that name, tapped stays null and neither mouse-down nor
                // mouse-up is sent.
                tapped = Find(words[1]);
                if (tapped != null) Engine.Tap(tapped, "OnMouseDown");
                return 0;
            case "key":
                // Lower-cased; it stays in heldKeys for words[2] seconds and the main loop removes
                // it.
                heldKey = words[1].ToLowerInvariant();
                Engine.heldKeys.Add(heldKey);
                return Seconds(words[2]);
            case "wait":
                return Seconds(words[1]);
            case "send":
                GameObject target = Find(words[1]);
                if (target == null) return 0;
                // Only the fourth word is passed, converted by Value; any later words are dropped.
                if (words.Length > 3) target.SendMessage(words[2], Value(words[3]));
                else target.SendMessage(words[2]);
                return 0;
            case "pref":
                // The type follows the text: "pref cash 500" sets an int, "pref speed 1.5" a
                // float, "pref name Goa FC" the string "Goa FC".
                object value = Value(rest);
                if (value is int) PlayerPrefs.SetInt(words[1], (int)value);
                else if (value is float) PlayerPrefs.SetFloat(words[1], (float)value);
                else PlayerPrefs.SetString(words[1], rest);
                return 0;
            case "show":
                Show();
                return 0;
            case "pause":
            case "resume":
                Engine.Broadcast("OnApplicationPause", words[0] == "pause");
                return 0;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                return 0;
        }
    }

    static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) Console.WriteLine("No active object named " + name);
        return go;
    }

    static double Seconds(string text)
    {
        // Invariant culture reads "1.5" with a dot whatever the locale; text that is not a number
        // throws.
        return double.Parse(text, CultureInfo.InvariantCulture);
    }

    static object Value(string text)
    {
        int i;
        float f;
        // int is tried first, so "3" stays an int while "3.0" becomes a float.
        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
        return text;
    }

    /// <summary>
    /// The scene, the time scale, and for each active object its text, its position where it is not
    /// (0, 0, 0), and what its renderer shows: a sprite renderer's sprite, else the texture or material.
    /// </summary>
    public static void Show()
    {
        Console.WriteLine("Scene: " + Application.loadedLevelName + "  timeScale: " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
        foreach (GameObject go in Engine.ActiveObjects())
        {
            TextMesh text = go.GetComponent<TextMesh>();
            if (text != null) Console.WriteLine("  " + go.name + ": " + text.text);
            if (go.transform.position != Vector3.zero) Console.WriteLine("  " + go.name + " at " + go.transform.position);
            Renderer renderer = go.GetComponent<Renderer>();
            SpriteRenderer sprite = renderer as SpriteRenderer;
            // A SpriteRenderer is also a Renderer, so it is tested first to print its sprite
            // rather than a material; a disabled renderer of either kind prints nothing.
            if (sprite != null && sprite.enabled)
                Console.WriteLine("  " + go.name + " shows " + (sprite.sprite != null ? sprite.sprite.name : "no sprite"));
            else if (renderer != null && renderer.enabled)
                Console.WriteLine("  " + go.name + " shows " + (renderer.material.mainTexture != null ? renderer.material.mainTexture.name : renderer.material.name));
        }
    }
}
