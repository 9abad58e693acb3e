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
    public static string Reset()
    {
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
        Clear(typeof(Torlara), "instance", "isDone", "saved", "doQuit");
        Clear(typeof(TorlaraLocalPaths), "isInit");
        Clear(typeof(TorlaraMonitor), "instance", "levelStats");
        Clear(typeof(EventExchange), "OnTorlaraAdDownloaded", "OnGameQuit");
        Clear(typeof(WelroRo.Ads.TorlaraCache), "OnTorlaraAdLoad");
        NetSpeedTest.Reset();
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

    /// <summary>Steps frames of the given length until the time has passed.</summary>
    public static void Run(float seconds, float frame = 0.1f)
    {
        for (float t = 0; t < seconds - 1e-4f; t += frame) Engine.Frame(frame);
    }
}
