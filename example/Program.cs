// The console program: runs the host on the commands read from standard input.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        int? seed = args.Length > 0 ? int.Parse(args[0]) : (int?)null;
        Host host = new Host("PlayerPrefs.txt", seed);
        Console.Write(host.Begin());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            Console.Write(host.Run(line));
        }
    }
}
