using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a game through the example's host and keeps what it prints, as a player hears and sees it.
/// </summary>
public sealed class Play : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    int read;

    public Host Host { get; }

    /// <summary>
    /// With no game, only keeps what is printed.
    /// </summary>
    public Play(string game)
    {
        Console.SetOut(output);
        Host = game == null ? null : new Host(game);
    }

    /// <summary>
    /// Runs the commands and returns the lines printed since the last call.
    /// </summary>
    public List<string> Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Run(command);
        }
        string all = output.ToString();
        List<string> lines = all.Substring(read).Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')).ToList();
        read = all.Length;
        return lines;
    }

    /// <summary>
    /// The clip names of the sound lines among the lines.
    /// </summary>
    public static List<string> Sounds(List<string> lines)
    {
        return lines.Where(l => l.StartsWith("sound: ")).Select(l => l.Substring(7)).ToList();
    }

    /// <summary>
    /// The look line of the active object with that name, or null.
    /// </summary>
    public static string Seen(string name)
    {
        return Host.Look().FirstOrDefault(l => l.StartsWith(name + " ("));
    }

    /// <summary>
    /// The names of the active objects whose name starts so and that show that look (any look for null).
    /// </summary>
    public static List<string> Showing(string prefix, string look)
    {
        return Host.Look().Where(l => l.StartsWith(prefix) && l.Split(' ').Any(w => look == null ? w.StartsWith("shows=") : w == "shows=" + look)).Select(l => l.Split(' ')[0]).ToList();
    }

    /// <summary>
    /// Where the active object with that name stands, as "x,y" for a drag.
    /// </summary>
    public static string Point(string name)
    {
        return Seen(name).Split('(', ')')[1].Replace(" ", "");
    }

    /// <summary>
    /// The x of a look line's position.
    /// </summary>
    public static float X(string line)
    {
        return float.Parse(line.Split('(', ',')[1], System.Globalization.CultureInfo.InvariantCulture);
    }

    public string Stars()
    {
        return output.ToString().Split('\n').Select(l => l.TrimEnd('\r')).Last(l => l.StartsWith("StarsView:"));
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }
}
