// Stand-in for the Unity player (PLAN.md): makes the first scene's root object, a placeholder GameObject
// named GameRoot (so it carries the game's GameRoot component), and runs the frame loop while it reads
// commands, one a line, from standard input or from the file named as its argument.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Player player = new Player(Console.Out);
        player.Start();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (!player.Run(line)) break;
        }
        player.Frames(5);
        return 0;
    }
}

/// <summary>The Player's commands over the engine stand-in.</summary>
public class Player
{
    readonly TextWriter output;

    public Player(TextWriter output) { this.output = output; }

    public GameObject Root { get; private set; }

    /// <summary>The first scene: its root object, then the first frame.</summary>
    public void Start()
    {
        Root = Placeholders.Make("GameRoot");
        Frames(1);
    }

    public void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Frame();
    }

    /// <summary>Runs one command line; false on quit.</summary>
    public bool Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return true;
        string[] parts = line.Split(new[] { ' ' }, 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "wait": Frames(int.Parse(arg)); break;
            case "dump": Dump(arg); break;
            case "quit": return false;
            default: output.WriteLine("Player: unknown command: " + line); break;
        }
        return true;
    }

    /// <summary>Prints the active hierarchy under a path, a line an object: its path and its components.</summary>
    public void Dump(string path)
    {
        List<Transform> start = new List<Transform>();
        if (path.Length == 0) start.AddRange(Engine.Roots);
        else
        {
            GameObject go = GameObject.Find(path);
            if (go == null) { output.WriteLine("Player: no object at " + path); return; }
            start.Add(go.transform);
        }
        foreach (Transform t in start) dump(t);
    }

    void dump(Transform t)
    {
        if (!t.gameObject.activeInHierarchy) return;
        StringBuilder sb = new StringBuilder(PathOf(t));
        sb.Append(" [");
        bool first = true;
        foreach (Component c in t.GetComponents<Component>())
        {
            if (c is Transform) continue;
            sb.Append(first ? "" : ", ").Append(c.GetType().Name);
            first = false;
        }
        sb.Append("]");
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
