using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the program as its start does, with commands for standard input and its own preferences file.</summary>
public sealed class Session : IDisposable
{
    public readonly string Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    readonly TextWriter output = Console.Out, errors = Console.Error;
    StringWriter captured = new StringWriter();

    public Session(string prefs = null)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Prefs);
        if (prefs != null) File.WriteAllText(Prefs, prefs);
        Console.SetOut(captured);
        Console.SetError(TextWriter.Null);
    }

    /// <summary>The game as the menu's new game leaves it.</summary>
    public static Session NewGame() { return new Session("{\"int\":{\"newgame\":1}}"); }

    /// <summary>A whole run: the start, the commands, quit.</summary>
    public string Run(string scene, params string[] commands)
    {
        captured.GetStringBuilder().Clear();
        Program.Run(scene, new StringReader(string.Join("\n", commands) + "\nquit\n"));
        return captured.ToString();
    }

    /// <summary>Starts and runs commands, leaving the program running for more.</summary>
    public string Start(string scene, params string[] commands)
    {
        Program.Start(scene);
        return Do(commands);
    }

    public string Do(params string[] commands)
    {
        captured.GetStringBuilder().Clear();
        foreach (string c in string.Join("\n", commands).Split('\n')) Program.Command(c);
        return captured.ToString();
    }

    public static GameObject Find(string path) { return Program.Find(path); }

    public const string Inventory = "tap CanvasGame/btnAvatar\ntap CanvasGame/PanelPlayerInfo/inventoryBtn";
    public const string Cell = "CanvasGame/PanelPlayerInfo/PanelInventory/cell ";
    // Places a building item, chosen in the inventory, on the clearing south of the start.
    public const string BuildOnClearing = "face Island(Clone)/Clearing\nwait 0.2\npress Fire1\nwait 0.2";
    public static PlayerController Player { get { return GameManager.Instance.playerController; } }
    public static int Amount(ResType type) { return InventoryController.Instance.playerItems.Where(i => i.resType == type).Sum(i => i.amount); }

    public string Pref(string kind, string key)
    {
        var o = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Prefs));
        return o[kind][key]?.ToJsonString();
    }

    public void Dispose()
    {
        Console.SetOut(output);
        Console.SetError(errors);
        File.Delete(Prefs);
    }
}
