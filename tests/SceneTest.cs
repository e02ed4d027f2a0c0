using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets an empty scene, a data folder and PlayerPrefs in a temporary folder, and the log.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string Folder = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected SceneTest()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        Application.dataPath = Path.Combine(Folder, "Assets");
        Directory.CreateDirectory(Path.Combine(Application.dataPath, "MissionData"));
        Console.SetOut(log);
    }

    protected string Log => log.ToString();

    public void Dispose()
    {
        Engine.Reset();
        PurchaseManager.isNoAds = false;
        Console.SetOut(console);
        Directory.Delete(Folder, true);
    }
}
