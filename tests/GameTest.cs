using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game scene as example/ builds it, with the shipped levels, after its first frame.
/// </summary>
public abstract class GameTest : SceneTest
{
    protected static Game_Manager Game => Game_Manager._inst;

    protected void StartGame()
    {
        string levels = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(levels, "Assets", "MissionData")))
        {
            levels = Path.GetDirectoryName(levels);
        }
        foreach (string file in Directory.GetFiles(Path.Combine(levels, "Assets", "MissionData")))
        {
            File.Copy(file, Path.Combine(Application.dataPath, "MissionData", Path.GetFileName(file)));
        }
        GameScene.Build();
        Engine.RunFrame();
    }

    /// <summary>
    /// BtnStart, then the frames the targets take to land.
    /// </summary>
    protected void Play()
    {
        Host.Step("click UI/Panel_Menu/BtnStart");
        Host.Frames(120);
    }

    /// <summary>
    /// Knocks every target off the screen's left edge, one a frame as Update takes them out.
    /// </summary>
    protected static void KnockAll()
    {
        foreach (Rigidbody body in Game.TargetRigidbodyList.ToList())
        {
            body.transform.position = new Vector3(-10, 0, 0);
        }
        Host.Frames(Game.TargetRigidbodyList.Count + 1);
    }

    protected static GameObject Ui(string path) => GameObject.Find("UI").transform.Find(path).gameObject;
}
