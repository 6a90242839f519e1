using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots a layout through the stand-in loop as the host does, with a save folder of its own.
/// </summary>
public class Boot : IDisposable
{
    public readonly string SaveDir;

    public Boot() : this(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"))) { }

    public Boot(string saveDir)
    {
        SaveDir = saveDir;
        Directory.CreateDirectory(saveDir);
    }

    public static string Root
    {
        get
        {
            foreach (string start in new[] { AppContext.BaseDirectory, SourceDir() })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (File.Exists(Path.Combine(d.FullName, "Assets", "Main.layout"))) return d.FullName;
            throw new DirectoryNotFoundException("Assets/Main.layout");
        }
    }

    static string SourceDir([System.Runtime.CompilerServices.CallerFilePath] string file = "") => Path.GetDirectoryName(file);

    /// <summary>Loads the start layout, reports the remote alone, and runs the given seconds; the
    /// save has had today's login reward unless the test plays it.</summary>
    public Boot Start(float seconds = 3f, bool loginRewardGiven = true)
    {
        Engine.Reset();
        // A fresh start, as the host's: no input handler of an earlier run is left on the events.
        foreach (var f in typeof(GameInputController).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
        Engine.ProjectRoot = Root;
        Application.persistentDataPath = SaveDir;
        Input.SetJoystickNames("remote");
        Engine.LoadLayout(Path.Combine(Root, "Assets/Main.layout"));
        UnityEngine.Object.FindObjectOfType<GameInputController>().gameObject.SendMessage("AndroidUpdateJoy", "");
        Engine.Run(seconds);
        if (loginRewardGiven) Main.archiveMgr.currArchive.gameArc.loginRewardDate = DateTime.Now.Date;
        return this;
    }

    public void Press(KeyCode key)
    {
        Input.SetKey(key, true); Engine.Step();
        Input.SetKey(key, false); Engine.Step();
    }

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(SaveDir, true); } catch (IOException) { }
    }
}
