using System;

// The host's part: builds the scenes, reads one command a line, and prints the screen after each.
Console.WriteLine(Commands.Begin());
for (string line; !UnityEngine.Host.Ended && (line = Console.ReadLine()) != null;)
    Console.WriteLine(Commands.Do(line));
