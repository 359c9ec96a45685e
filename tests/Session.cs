using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using BradeDex.Spotdiff;
using Syvano.Translight;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes through its command reader, as a player would, with the data folder
/// in a temporary folder.
/// </summary>
static class Session
{
    public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "spotdiff-tests-" + Environment.ProcessId);
    public static string SaveFile => Path.Combine(DataPath, Application.companyName + "." + Application.productName + ".save.dat");

    [ModuleInitializer]
    internal static void PointDataFolder() { Application.persistentDataPath = DataPath; }

    /// <summary>A new user: no save and no settings.</summary>
    public static void Fresh()
    {
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        Directory.CreateDirectory(DataPath);
        Restart();
    }

    /// <summary>A new run of the program on the same data; the process-wide values start again.</summary>
    public static void Restart()
    {
        World.Load(new SaveSys.WorldSaveData());
        World.OpenFlag = false;
        World.ClearStageThisTimeCnt = 0;
        World.StageId = 1;
        World.SceneName = Consts.MENU_SCENE_NAME;
        World.ToStageSelectFlag = false;
        StageSelect.Volume = 1;
        Config.BgmVolume = Config.SeVolume = 0.75f;
        AdMobInterstitial.HasLoaded = AdMobRewardVideo.HasLoaded = false;
        AdMobRewardVideo.IsRewarded = AdMobRewardVideo.IsClosed = false;
        Program.Boot();
    }

    /// <summary>Types the commands into the example and gives back what it printed.</summary>
    public static string Run(params string[] commands)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try { Program.Run(new StringReader(string.Join("\n", commands))); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static string Show() => Run("show");

    public static string Menu() => Run("wait 1.5");

    /// <summary>From the title, through the stage's group, into the stage.</summary>
    public static string Open(int stage) =>
        Run("wait 1.5", "click Start", "wait 0.1", stage <= 6 ? "click Q01～Q06" : "click Q07～Q08", "wait 0.1", $"click Q{stage:00}", "wait 0.5");

    /// <summary>A tap in the middle of each difference of the stage, on the picture with differences.</summary>
    public static string[] Taps(int stage) =>
        File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Csv", "Question", $"q{stage:00}.csv"))
            .Select(line => line.Split(',').Select(int.Parse).ToArray())
            .Select(d => $"click DifRegion {40 + d[0] + d[2] / 2} {1760 - d[1] - d[3] / 2}").ToArray();

    /// <summary>Finds every difference and waits for the result screen.</summary>
    public static string Clear(int stage) => Run(Taps(stage).Append("wait 3").ToArray());

    public static int Count(string text, string part) => text.Split(part).Length - 1;

    /// <summary>Which hint covers over a picture region show.</summary>
    public static bool[] Covers(string region)
    {
        Transform hints = Find(Engine.Roots, region).transform.GetChild(1);
        return Enumerable.Range(0, hints.childCount).Select(i => hints.GetChild(i).gameObject.activeSelf).ToArray();
    }

    public static GameObject Find(System.Collections.Generic.IEnumerable<GameObject> objects, string name) =>
        objects.Select(go => go.name == name ? go : Find(Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject), name))
            .FirstOrDefault(go => go != null);
}
