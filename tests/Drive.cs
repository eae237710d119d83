// Test helper: starts a scene of the stand-in player with its own PlayerPrefs file, runs the user's
// commands and reads the printed screen.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Drive
{
    public static string NewPrefs(string content = "")
    {
        string path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        File.WriteAllText(path, content);
        return path;
    }

    public static Player Profiler(string prefs = null)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs ?? NewPrefs());
        return Player.Profiler();
    }

    public static Player Planner()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", NewPrefs());
        return Player.Planner();
    }

    /// <summary>
    /// Runs the commands, one a line, and returns the last screen.
    /// </summary>
    public static string Run(this Player player, string commands)
    {
        string screen = player.Show();
        foreach (string command in commands.Split('\n', StringSplitOptions.RemoveEmptyEntries))
        {
            screen = player.Do(command.Trim());
        }
        return screen;
    }

    static int Indent(string line)
    {
        return line.Length - line.TrimStart().Length;
    }

    /// <summary>
    /// The n-th printed object with that name, with all that it holds.
    /// </summary>
    public static string Block(string screen, string name, int n = 1)
    {
        string[] lines = screen.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            if ((lines[i].Trim() == name || lines[i].TrimStart().StartsWith(name + " ")) && --n == 0)
            {
                return string.Join("\n", lines.Skip(i).TakeWhile((line, j) => j == 0 || Indent(line) > Indent(lines[i]))) + "\n";
            }
        }
        return "";
    }

    /// <summary>
    /// The sprite names in a block, in order, with " dim" where dimmed.
    /// </summary>
    public static string Pictures(string block)
    {
        return string.Join(",", Regex.Matches(block, @"\[(\w+)\]( dim)?").Select(m => m.Groups[1].Value + m.Groups[2].Value));
    }
}
