using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the program as its start does, with commands for standard input and its own preferences file.</summary>
public sealed class Session : IDisposable
{
    public readonly string Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    public string Run(string scene, params string[] commands)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Prefs);
        TextWriter output = Console.Out, errors = Console.Error;
        StringWriter captured = new StringWriter();
        Console.SetOut(captured);
        Console.SetError(TextWriter.Null);
        try { Program.Run(scene, new StringReader(string.Join("\n", commands) + "\nquit\n")); }
        finally { Console.SetOut(output); Console.SetError(errors); }
        return captured.ToString();
    }

    public string Pref(string kind, string key)
    {
        var o = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Prefs));
        return o[kind][key]?.ToJsonString();
    }

    public void Dispose() { File.Delete(Prefs); }
}
