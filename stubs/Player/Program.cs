// Stand-in for the Unity player: makes the first scene's root object, a placeholder GameObject
// named GameRoot (so it carries the game's GameRoot component), and runs the frame loop while it reads
// commands, one a line, from standard input or from the file named as its argument. When nothing answers on
// 127.0.0.1:GAME_SERVER_PORT (default 9001) it starts the server stand-in beside it (GameServer.dll from its own
// folder, its log in the server's data folder) and stops it when it exits.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Process server = StartServer();
        try
        {
            // Each install (its own persistent folder) draws its own random numbers, so two Players get two guest ids.
            int seed = 17;
            foreach (char c in Application.persistentDataPath) seed = seed * 31 + c;
            UnityEngine.Random.InitState(seed);
            Player player = new Player(Console.Out);
            player.Start();
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (!player.Run(line)) break;
            }
            player.Frames(5);
        }
        finally
        {
            StopServer(server);
        }
        return 0;
    }

    /// <summary>Starts the server stand-in unless one answers on its port (or the game's server is set to another host);
    /// null when none was started.</summary>
    static Process StartServer()
    {
        int port;
        if (!int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port)) port = 9001;
        string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
        if (!string.IsNullOrEmpty(host) && host != "127.0.0.1") return null;
        if (Answers(port))
        {
            Console.WriteLine("Player: a game server answers on 127.0.0.1:" + port + "; using it");
            return null;
        }
        string data = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
        if (string.IsNullOrEmpty(data)) data = Path.Combine(AppContext.BaseDirectory, "data");
        Directory.CreateDirectory(data);
        string logFile = Path.Combine(data, "server.log");
        StreamWriter log = new StreamWriter(logFile, true);
        log.AutoFlush = true;
        string dotnet = Environment.GetEnvironmentVariable("DOTNET_HOST_PATH");
        ProcessStartInfo psi = new ProcessStartInfo(string.IsNullOrEmpty(dotnet) ? "dotnet" : dotnet);
        psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "GameServer.dll"));
        psi.Environment["GAME_SERVER_PORT"] = port.ToString();
        psi.Environment["GAME_SERVER_DATA"] = data;
        psi.UseShellExecute = false;
        psi.RedirectStandardOutput = true;
        psi.RedirectStandardError = true;
        Process p = Process.Start(psi);
        DataReceivedEventHandler write = (sender, e) => { if (e.Data != null) lock (log) log.WriteLine(e.Data); };
        p.OutputDataReceived += write;
        p.ErrorDataReceived += write;
        p.BeginOutputReadLine();
        p.BeginErrorReadLine();
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => StopServer(p);
        Stopwatch watch = Stopwatch.StartNew();
        while (!p.HasExited && !Answers(port) && watch.ElapsedMilliseconds < 20000) System.Threading.Thread.Sleep(100);
        if (p.HasExited) Console.WriteLine("Player: the game server stopped at its start; see " + logFile);
        else Console.WriteLine("Player: started the game server on 127.0.0.1:" + port + " (process " + p.Id + ", log " + logFile + ")");
        return p;
    }

    static void StopServer(Process p)
    {
        if (p == null || p.HasExited) return;
        p.Kill();
        p.WaitForExit(5000);
        Console.WriteLine("Player: stopped the game server (process " + p.Id + ")");
    }

    static bool Answers(int port)
    {
        using (TcpClient c = new TcpClient())
        {
            try
            {
                return c.ConnectAsync("127.0.0.1", port).Wait(1000) && c.Connected;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

/// <summary>The Player's commands over the engine stand-in.</summary>
public class Player
{
    readonly TextWriter output;

    public Player(TextWriter output) { this.output = output; }

    /// <summary>The first scene: its root object, then the first frame.</summary>
    public void Start()
    {
        // With env GAME_STRESS_TEST=1 the first scene is the load test's own (its object, ServerStressTest), as nothing
        // in the game reaches it.
        Placeholders.Make(Environment.GetEnvironmentVariable("GAME_STRESS_TEST") == "1" ? "ServerStressTest" : "GameRoot");
        Frames(1);
    }

    public void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Frame();
    }

    /// <summary>Runs frames for this many real seconds, a frame each 1/30 s.</summary>
    public void RealTime(double seconds)
    {
        Stopwatch watch = Stopwatch.StartNew();
        for (long n = 0; watch.Elapsed.TotalSeconds < seconds; n++)
        {
            Engine.Frame();
            int ahead = (int)((n + 1) * 1000 / 30 - watch.ElapsedMilliseconds);
            if (ahead > 0) System.Threading.Thread.Sleep(ahead);
        }
    }

    /// <summary>Runs one command line; false on quit. As in Unity, an exception from a handler the command reaches is
    /// logged (Debug.LogException) and the game goes on.</summary>
    public bool Run(string line)
    {
        try { return Command(line); }
        catch (Exception e) { UnityEngine.Debug.LogException(e); return true; }
    }

    bool Command(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return true;
        output.WriteLine("> " + line);
        string[] parts = line.Split(new[] { ' ' }, 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        GameObject go;
        switch (parts[0])
        {
            // A millisecond of real time a frame, so the server's replies come in over the waited frames.
            case "wait": for (int i = int.Parse(arg); i > 0; i--) { Frames(1); System.Threading.Thread.Sleep(1); } break;
            // Two Players playing each other: frames at the game's own pace (30 a real second) so each sees the other's messages in time.
            case "realtime": RealTime(double.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
            case "dump": Dump(arg); break;
            case "tap":
                if ((go = Find(arg)) != null) UICamera.Tap(go);
                Frames(1);
                break;
            case "type":
                string[] pt = arg.Split(new[] { ' ' }, 2);
                UIInput field = (go = Find(pt[0])) == null ? null : go.GetComponent<UIInput>();
                if (field == null) output.WriteLine("Player: no input at " + pt[0]);
                else { field.value = pt.Length > 1 ? pt[1] : ""; field.Submit(); }
                Frames(1);
                break;
            // The pointer (Input's mouse): press at the screen point of the object at PATH (the main camera's view of
            // it), move by DX, DY screen units over FRAMES frames (default 10), release.
            case "drag":
                string[] pd = arg.Split(' ');
                if ((go = Find(pd[0])) == null) break;
                Vector3 at = Camera.main.WorldToScreenPoint(go.transform.position);
                Vector3 by = new Vector3(float.Parse(pd[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(pd[2], System.Globalization.CultureInfo.InvariantCulture), 0f);
                int frames = pd.Length > 3 ? int.Parse(pd[3]) : 10;
                Input.SetPointer(at, true);
                Frames(1);
                for (int i = 1; i <= frames; i++) { Input.SetPointer(at + by * ((float)i / frames), true); Frames(1); }
                Input.SetPointer(at + by, false);
                Frames(1);
                break;
            case "gui": GUIInput.Press(arg); Frames(1); break;
            case "guitype": GUIInput.Type(arg); Frames(1); break;
            // The game's own client as a load-test robot (nothing in the game starts it).
            case "robot": GameRoot.Root.gameObject.AddComponent<StressRobotBehavior>().InitStressRobot(); Frames(1); break;
            // Stand in for the buttons on the missing main-screen art.
            case "open": SystemBasis<UIFactory>.Instance.PushGamePanel((EUIResID)Enum.Parse(typeof(EUIResID), arg)); Frames(1); break;
            case "pop": SystemBasis<UIFactory>.Instance.PopGamePanel((EUIResID)Enum.Parse(typeof(EUIResID), arg)); Frames(1); break;
            case "quit": return false;
            default: output.WriteLine("Player: unknown command: " + line); break;
        }
        return true;
    }

    /// <summary>The active object at a hierarchy path from a root, as dump prints it; nothing is made on the way.</summary>
    public GameObject Find(string path)
    {
        string[] names = path.Split('/');
        foreach (Transform root in Engine.Roots)
        {
            Transform t = root.name == names[0] && root.gameObject.activeInHierarchy ? root : null;
            for (int i = 1; t != null && i < names.Length; i++) t = child(t, names[i]);
            if (t != null) return t.gameObject;
        }
        output.WriteLine("Player: no object at " + path);
        return null;
    }

    static Transform child(Transform t, string name)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (c.name == name && c.gameObject.activeInHierarchy) return c;
        }
        return null;
    }

    /// <summary>Prints the active hierarchy under a path, a line an object: its path, its components and what it shows.</summary>
    public void Dump(string path)
    {
        List<Transform> start = new List<Transform>();
        if (path.Length == 0) start.AddRange(Engine.Roots);
        else
        {
            GameObject go = Find(path);
            if (go == null) return;
            start.Add(go.transform);
        }
        foreach (Transform t in start) dump(t);
        if (GUIInput.LastButtons.Count > 0) output.WriteLine("gui: " + string.Join(" | ", GUIInput.LastButtons));
    }

    void dump(Transform t)
    {
        if (!t.gameObject.activeInHierarchy) return;
        StringBuilder sb = new StringBuilder(PathOf(t)).Append(" [");
        List<string> names = new List<string>();
        foreach (Component c in t.GetComponents<Component>())
        {
            if (c is Transform) continue;
            names.Add(c.GetType().Name);
        }
        sb.Append(string.Join(", ", names)).Append("]");
        foreach (UILabel l in t.GetComponents<UILabel>()) sb.Append(" \"").Append(l.text).Append("\"");
        foreach (UISprite s in t.GetComponents<UISprite>()) sb.Append(" sprite=").Append(s.spriteName);
        foreach (UIInput i in t.GetComponents<UIInput>()) sb.Append(" input=\"").Append(i.value).Append("\"");
        output.WriteLine(sb.ToString());
        for (int i = 0; i < t.childCount; i++) dump(t.GetChild(i));
    }

    public static string PathOf(Transform t)
    {
        string p = t.name;
        for (Transform q = t.parent; q != null; q = q.parent) p = q.name + "/" + p;
        return p;
    }
}
