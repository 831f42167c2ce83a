using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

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

    /// <summary>What each "show" printed, in order.</summary>
    public static string[] Shows(string output)
    {
        return output.Replace("\r", "").Split("> show\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();
    }

    /// <summary>The save file as the player left it.</summary>
    public static JObject Saved(string prefs)
    {
        return JObject.Parse(File.ReadAllText(prefs));
    }

    public static DateTime Date(JObject save, string key)
    {
        return DateTime.Parse((string)save[key], CultureInfo.InvariantCulture);
    }

    /// <summary>Each part is found in the text, after the one before it.</summary>
    public static void InOrder(string text, params string[] parts)
    {
        int at = 0;
        foreach (string part in parts)
        {
            int found = text.IndexOf(part, at, StringComparison.Ordinal);
            Assert.True(found >= 0, "missing, or out of order: " + part);
            at = found + part.Length;
        }
    }
}

/// <summary>Rows of a shipped table, read from its file, for what the screen should show.</summary>
public static class Table
{
    public static JArray Rows(string table)
    {
        return (JArray)JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Json", table + ".json")))["output"];
    }

    /// <summary>The row at index; a negative index counts from the end.</summary>
    public static JToken Row(string table, int index)
    {
        JArray rows = Rows(table);
        return rows[index < 0 ? rows.Count + index : index];
    }

    public static JToken ById(string table, int id)
    {
        return Row(table, "ID", id);
    }

    /// <summary>The first row whose field holds the value.</summary>
    public static JToken Row(string table, string field, object value)
    {
        return Rows(table).First(r => r[field].ToString() == value.ToString());
    }
}
