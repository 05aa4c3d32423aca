// The start: plays Unity's part for the game's scripts. It builds the three scenes in code,
// starts SplashScene with a save folder, then reads commands, one a line, from standard input.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string save = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("TOWER_SAVE_DIR")
            ?? Path.Combine(Path.GetTempPath(), "tower-climber-save");
        Host.Start(save, Console.WriteLine);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            try
            {
                Host.Command(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + e.Message);
            }
        }
        return 0;
    }
}
