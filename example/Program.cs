using System;

/// <summary>
/// The start: builds the scene, then reads one command a line from standard input until its end. The
/// first argument, if given, is the backend's address.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scene.Build(args.Length > 0 ? args[0] : null);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
    }
}
