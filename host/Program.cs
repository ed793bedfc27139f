using System;

/// <summary>
/// The start: loads Init, then reads commands from standard input, one a line, and prints every
/// log line of the game.
/// </summary>
public static class Program
{
    public static int Main()
    {
        GameHost.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                if (!GameHost.Execute(line)) break;
            }
            catch (Exception e)
            {
                Console.WriteLine("command failed: " + e.Message);
            }
        }
        CrossPromoServer.Stop();
        return 0;
    }
}
