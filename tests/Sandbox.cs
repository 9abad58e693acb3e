using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using WelroRo;
using WelroRo.Local;
using WelroRo.NetSpeedTestTools;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh player for each test: its own data folder, no objects, and the SDK's singletons cleared.</summary>
static class Sandbox
{
    static StringWriter output;

    /// <summary>What the game printed since the reset.</summary>
    public static string Printed { get { lock (output) return output.ToString(); } }

    public static int Count(string text)
    {
        return Printed.Split(new[] { text }, StringSplitOptions.None).Length - 1;
    }

    public static string Reset()
    {
        Engine.Reset();
        output = new StringWriter();
        Console.SetOut(TextWriter.Synchronized(output));
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
        Clear(typeof(Torlara), "instance", "isDone", "saved", "doQuit");
        Clear(typeof(TorlaraLocalPaths), "isInit");
        Clear(typeof(TorlaraMonitor), "instance", "levelStats");
        Clear(typeof(EventExchange), "OnTorlaraAdDownloaded", "OnGameQuit");
        Clear(typeof(WelroRo.Ads.TorlaraCache), "OnTorlaraAdLoad");
        NetSpeedTest.Reset();
        typeof(NetSpeedTest).GetField("resultValueSum", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(NetSpeedTest.Instance, NetSpeedTestResultValues.EmptyValues());
        return Application.persistentDataPath;
    }

    static void Clear(Type type, params string[] fields)
    {
        foreach (string name in fields)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }
    }

    /// <summary>A fresh player with these prefs set, the SDK pointed at a closed port here, and the scene loaded.</summary>
    public static void Load(string sceneName, params object[] prefs)
    {
        Reset();
        for (int i = 0; i < prefs.Length; i += 2)
        {
            if (prefs[i + 1] is int) PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
            else PlayerPrefs.SetString((string)prefs[i], (string)prefs[i + 1]);
        }
        Program.PointSdkAt("http://127.0.0.1:1");
        Scenes.Register();
        Engine.LoadScene(sceneName);
        Engine.Frame(0.02f);
    }

    /// <summary>A tap on the active object: OnMouseDown, then OnMouseUp a frame later.</summary>
    public static void Click(string name)
    {
        GameObject target = GameObject.Find(name);
        Assert.True(target != null, name + " is not active");
        Engine.Tap(target, "OnMouseDown");
        Engine.Frame(0.02f);
        Engine.Tap(target, "OnMouseUp");
    }

    public static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<TextMesh>().text;
    }

    public static bool Active(string name)
    {
        return GameObject.Find(name) != null;
    }

    /// <summary>Runs frames, paced so that network answers arrive, until the condition holds.</summary>
    public static void RunUntil(Func<bool> condition, float frame = 0.1f, int sleepMs = 10, int seconds = 30)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!condition())
        {
            Assert.True(DateTime.Now < end, "timed out");
            Engine.Frame(frame);
            System.Threading.Thread.Sleep(sleepMs);
        }
    }

    /// <summary>Steps frames of the given length until the time has passed.</summary>
    public static void Run(float seconds, float frame = 0.1f)
    {
        for (float t = 0; t < seconds - 1e-4f; t += frame) Engine.Frame(frame);
    }
}
