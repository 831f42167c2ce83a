// The start: a small console program that does the engine player's part and no more. It builds the
// scenes when the engine asks for them, runs frames on simulated time, turns typed commands into
// taps and prints the screen. See README.md ("Play") for the commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float CommandTime = 0.5f;

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        int seed = Environment.TickCount;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--seed":
                    seed = int.Parse(args[i + 1]);
                    break;
                case "--prefs":
                    PlayerPrefs.FilePath = args[i + 1];
                    break;
                case "--log":
                    UnityEngine.Debug.LogFile = args[i + 1];
                    break;
                default:
                    Console.Error.WriteLine("usage: Player [--seed N] [--prefs FILE] [--log FILE]");
                    return 2;
            }
        }
        if (UnityEngine.Debug.LogFile == null)
            UnityEngine.Debug.LogFile = "player.log";
        File.WriteAllText(UnityEngine.Debug.LogFile, "");
        UnityEngine.Random.InitState(seed);
        EngineLoop.ExceptionReporter = e => Console.WriteLine("Exception: " + e);
        SceneManager.Builder = Scenes.Build;
        EngineLoop.Enter();

        Scenes.Build("LoadingScene");
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            if (line == "quit")
                break;
            try
            {
                Commands.Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
            }
            EngineLoop.Run(CommandTime);
        }
        Application.Quit();
        return 0;
    }

    /// <summary>Runs the loading scene until the bar is full and MainScene has opened its first page.</summary>
    static void Start()
    {
        bool shownFull = false;
        for (int frame = 0; frame < 2000; frame++)
        {
            EngineLoop.Step();
            if (!shownFull && Screens.Texts().Any(t => t.Contains("100%")))
            {
                shownFull = true;
                Screens.Show();
            }
            if (SceneManager.GetActiveScene().name == "MainScene")
                break;
        }
        EngineLoop.Run(CommandTime);
        Screens.Show();
    }
}

/// <summary>Builds the engine scenes, which are not written as files, from their controllers.</summary>
public static class Scenes
{
    public static void Build(string name)
    {
        var root = new GameObject(name);
        root.SetActive(false);
        var global = Resources.Load<GameObject>("Prefab/Global");
        switch (name)
        {
            case "LoadingScene":
                root.AddComponent<LoadingScene>().Global_prefab = global;
                root.AddComponent<Page_Loading>().image_progress = NewChild(root, "image_progress").AddComponent<Slider>();
                root.GetComponent<Page_Loading>().image_progress.maxValue = 100;
                GameObject version = NewChild(root, "text_Version");
                version.AddComponent<Text>();
                version.AddComponent<VersionUtils>();
                break;
            case "MainScene":
                root.AddComponent<MainScene>().Global_prefab = global;
                break;
            case "PickRoleScene":
                root.AddComponent<PickRoleScene>().Global_prefab = global;
                root.GetComponent<PickRoleScene>().Item_prefab = Resources.Load<GameObject>("Prefab/UI/Item/CollegeItem");
                // Each list sits in the panel that its show/hide buttons open and close.
                PickRoleScene pick = root.GetComponent<PickRoleScene>();
                pick.CollegeNode = NewChild(root, "CollegeNode");
                pick.CollegeContentNode = NewChild(pick.CollegeNode, "CollegeContentNode");
                pick.SpecialityNode = NewChild(root, "SpecialityNode");
                pick.SpecialityContentNode = NewChild(pick.SpecialityNode, "SpecialityContentNode");
                break;
            case "PickRoleScene2":
                root.AddComponent<PickRoleScene2>().Global_prefab = global;
                break;
            default:
                throw new ArgumentException("No scene named " + name);
        }
        Prefabs.FillUnset(root);
        root.SetActive(true);
    }

    static GameObject NewChild(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }
}
