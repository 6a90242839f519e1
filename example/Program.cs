// The host: plays the Unity player's part (loads a layout and runs the frame loop) and the
// Android side's part (reports pads to GameInputController as the plugin does), and reads
// commands from standard input, one a line.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string layout = "Assets/Main.layout", save = "save";
        int pads = 0;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--layout": layout = args[i + 1]; break;
                case "--save": save = args[i + 1]; break;
                case "--pads": pads = int.Parse(args[i + 1]); break;
                case "--log": Engine.Verbose = args[i + 1] == "on"; break;
                default: Console.Error.WriteLine("options: --layout FILE --save FOLDER --pads 0|1|2 --log on|off"); return;
            }
        }
        string root = Engine.ProjectRoot;
        Directory.CreateDirectory(save);
        Engine.Reset();
        Application.persistentDataPath = Path.GetFullPath(save);
        Engine.LoadLayout(Path.Combine(root, layout));
        SetPads(pads);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            switch (w[0])
            {
                case "wait": Engine.Run(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); break;
                case "press": Set(w[1], true); Engine.Step(); Set(w[1], false); Engine.Step(); break;
                case "hold": Set(w[1], true); Engine.Step(); break;
                case "release": Set(w[1], false); Engine.Step(); break;
                case "axis": Input.SetAxis(w[1], float.Parse(w[2], System.Globalization.CultureInfo.InvariantCulture)); Engine.Step(); break;
                case "show": Console.Write(Engine.Show()); break;
                case "pads": SetPads(int.Parse(w[1])); Engine.Step(); break;
                case "background": Engine.ApplicationPause(w[1] == "on"); Engine.Step(); break;
                case "debug": Engine.UnitySendMessage("Debug", "OpenCloseDebug", w[1] == "on" ? "true" : "false"); Engine.Step(); break;
                case "read": BarrageController._instance.GetScriptToReadConfigData(w[1]); break;
                case "save": BarrageController._instance.GetScriptToSaveConfigData(w[1]); break;
                case "purge": BarrageController._instance.ClearAllExtraFile(); break;
                case "send": Send(w); break;
                case "quit": return;
                default: Console.WriteLine("commands: wait S, press K, hold K, release K, axis NAME V, show, pads N, background on|off, debug on|off, read P, save P, purge, send OBJ METHOD [ARG...], quit"); break;
            }
        }
    }

    // send OBJ METHOD [ARG...]: calls the method of that name and argument count on the object's
    // scripts, as SendMessage does, each argument converted to its parameter's type (bool, int,
    // float, string); a coroutine is started.
    static void Send(string[] w)
    {
        GameObject go = GameObject.Find(w[1]);
        string[] args = w.Skip(3).ToArray();
        foreach (MonoBehaviour mb in go != null ? go.GetComponents<MonoBehaviour>() : new MonoBehaviour[0])
        {
            MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == w[2] && x.GetParameters().Length == args.Length);
            if (m == null) continue;
            ParameterInfo[] ps = m.GetParameters();
            object[] values = new object[args.Length];
            for (int i = 0; i < args.Length; i++) values[i] = Convert.ChangeType(args[i], ps[i].ParameterType, CultureInfo.InvariantCulture);
            try
            {
                if (m.Invoke(mb, values) is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
            return;
        }
        Console.Error.WriteLine("send: no " + w[2] + " with " + args.Length + " arguments on " + w[1]);
    }

    // Keys: a KeyCode name (UpArrow, Escape, Menu...), "ok" for the remote's OK key (code 10);
    // anything else is a pad button name (Button0, Button1a...).
    static void Set(string name, bool down)
    {
        if (name == "ok") Input.SetKey((KeyCode)10, down);
        else if (Enum.TryParse(name, true, out KeyCode key)) Input.SetKey(key, down);
        else Input.SetButton(name, down);
    }

    // The Android side reports the remote alone (one device, no pad id), or one or two pads (one
    // device and one id each: slot 0 reads Button0/axisX0, slot 1 Button0a/axisX01); the pad ids
    // are joined by '-'. With pads, the remote's Escape (back) still reaches the game.
    static void SetPads(int pads)
    {
        string[] names = pads == 0 ? new[] { "remote" } : new string[pads];
        string ids = "";
        for (int i = 0; i < pads; i++) { names[i] = "pad" + (i + 1); ids += i + "-"; }
        Input.SetJoystickNames(names);
        var input = UnityEngine.Object.FindObjectOfType<GameInputController>();
        if (input != null) input.gameObject.SendMessage("AndroidUpdateJoy", ids);
    }
}
