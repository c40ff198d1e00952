// Runs the plug-in in the stand-in host and reads one command a line from stdin (see README).
using System;
using System.IO;
using Example;

GameHost host = GameHost.Start(Path.Combine(Environment.CurrentDirectory, "BepInEx", "config"));
Console.WriteLine("ready: type commands, one a line (quit to exit)");
string? line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    try
    {
        Console.WriteLine(host.Run(line));
    }
    catch (Exception error) when (error is FormatException or IndexOutOfRangeException or ArgumentException)
    {
        Console.WriteLine($"cannot run \"{line}\": {error.Message}");
    }
}
host.Quit();
