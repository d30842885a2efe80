using System;

/// <summary>
/// The host's part: builds the named game's scene and plays it from the commands on standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 1 || !Host.Games.ContainsKey(args[0]))
        {
            Console.Error.WriteLine("usage: Example <" + string.Join("|", Host.Games.Keys) + ">");
            return 2;
        }
        Host host = new Host(args[0]);
        string line;
        while (!host.Done && (line = Console.ReadLine()) != null)
        {
            host.Run(line);
        }
        return 0;
    }
}
