using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as a player does: a fresh Player.exe process under Mono with its own data folder,
/// fed typed commands on standard input. Returns what it printed.
/// </summary>
public static class PlayerRun
{
    /// <summary>
    /// The hidden tutorial skip, then Enter: the commands that reach the main menu.
    /// </summary>
    public static readonly string[] ToMenu =
    {
        "wait 1", "tap closeguide", "tap closeguide", "tap closeguide", "tap closeguide", "tap closeguide",
        "tap Pic_LoginFrame/Enter", "wait 8",
    };

    public static string NewDataFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    public static string Run(string dataFolder, params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("mono", "Player.exe")
        {
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            StandardOutputEncoding = System.Text.Encoding.UTF8,
        };
        start.EnvironmentVariables["PERSISTENT_DATA_PATH"] = dataFolder;
        using (Process process = Process.Start(start))
        {
            System.Threading.Tasks.Task<string> output = process.StandardOutput.ReadToEndAsync();
            process.StandardInput.Write(string.Join("\n", commands) + "\n");
            process.StandardInput.Close();
            if (!process.WaitForExit(180000))
            {
                process.Kill();
                throw new TimeoutException("Player.exe did not end: " + output.Result);
            }
            return output.Result;
        }
    }

    /// <summary>The profile the game saved in the data folder.</summary>
    public static GameData SavedGame(string dataFolder)
    {
        using (FileStream stream = File.OpenRead(Path.Combine(dataFolder, "GameData.bin")))
        {
            return (GameData)new BinaryFormatter().Deserialize(stream);
        }
    }

    /// <summary>
    /// The save in the data folder, changed through the game's GameData and saved again by it.
    /// </summary>
    public static void ChangeSave(string dataFolder, Action<GameData> change)
    {
        InProcessGame.NewRun(true);
        GameData.GetInstance().Deserialize(Path.Combine(dataFolder, "GameData.bin"));
        change(GameData.GetInstance());
        GameData.GetInstance().SaveAll();
    }

    /// <summary>
    /// What the player printed for one typed command, up to the next command.
    /// </summary>
    public static string After(string output, string command)
    {
        int start = output.IndexOf("> " + command + "\n", StringComparison.Ordinal);
        Assert.True(start >= 0, "not typed: " + command);
        start += command.Length + 3;
        int end = output.IndexOf("\n> ", start - 1, StringComparison.Ordinal);
        return end < 0 ? output.Substring(start) : output.Substring(start, end + 1 - start);
    }

    /// <summary>
    /// Each part is found in the output after the one before it.
    /// </summary>
    public static void AssertInOrder(string output, params string[] parts)
    {
        int at = 0;
        foreach (string part in parts)
        {
            int found = output.IndexOf(part, at, StringComparison.Ordinal);
            Assert.True(found >= 0, "not found in order: " + part + "\n" + output);
            at = found + part.Length;
        }
    }

    public static string[] Concat(params string[][] parts)
    {
        int length = 0;
        foreach (string[] part in parts)
        {
            length += part.Length;
        }
        string[] all = new string[length];
        int index = 0;
        foreach (string[] part in parts)
        {
            part.CopyTo(all, index);
            index += part.Length;
        }
        return all;
    }
}
