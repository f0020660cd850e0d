// The start: dotnet run --project start [-- blocks] [--floating] [--data DIR], then commands on
// standard input, one a line (see README.md).
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        int data = Array.IndexOf(args, "--data");
        if (data >= 0 && data + 1 < args.Length) Application.persistentDataPath = args[data + 1];
        Host.Start(args.Contains("blocks"), args.Contains("--floating"));
        if (!Host.Blocks) Console.WriteLine(Host.InputArea());
        Console.Write(Host.State());
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            Console.Write(Host.Run(line));
        }
    }
}
