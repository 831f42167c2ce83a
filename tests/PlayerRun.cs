using System;
using System.Diagnostics;
using System.IO;

/// <summary>Runs the player as a process of its own, commands piped in, and gives back its screen.</summary>
public static class PlayerRun
{
    static readonly string Dll = Path.Combine(AppContext.BaseDirectory, "Player.dll");

    public static string Run(string commands, string prefs = null, int seed = 7)
    {
        prefs = prefs ?? NewPrefs();
        var info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        foreach (string arg in new[] { Dll, "--seed", seed.ToString(), "--prefs", prefs, "--log", prefs + ".log" })
            info.ArgumentList.Add(arg);
        using (Process p = Process.Start(info))
        {
            p.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }
    }

    public static string NewPrefs()
    {
        return Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
    }
}

/// <summary>A row of a shipped table, read from its file, for what the screen should show.</summary>
public static class Table
{
    /// <summary>The row at index; a negative index counts from the end.</summary>
    public static Newtonsoft.Json.Linq.JToken Row(string table, int index)
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Json", table + ".json");
        var rows = (Newtonsoft.Json.Linq.JArray)Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file))["output"];
        return rows[index < 0 ? rows.Count + index : index];
    }
}
