using System;
using System.IO;
using System.Text;

/// <summary>
/// The start: keys from standard input, one line each; after each line the screen (the active
/// texts, in hierarchy order) is printed if it changed. It stops at "quit" or the end of input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        Console.InputEncoding = new UTF8Encoding(false);
        // The engine seeds Random at random; GAME_SEED makes a run repeatable.
        int seed;
        if (int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out seed)) UnityEngine.EngineHost.Seed(seed);
        var runner = new Runner();
        runner.Launch();
        Print(runner, "(start)");
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            try
            {
                if (!runner.Line(line)) break;
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                continue;
            }
            Print(runner, line.Trim());
            if (UnityEngine.EngineHost.QuitRequested) break;
        }
        return 0;
    }

    static void Print(Runner runner, string line)
    {
        var screen = runner.Changed();
        if (screen == null) return;
        Console.WriteLine("=== " + line);
        Console.Write(screen);
        Console.Out.Flush();
    }
}
