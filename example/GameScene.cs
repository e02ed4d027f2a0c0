/*
 * Builds the game scene on a portrait 1080 by 1920 screen. It adds roots for the camera, the
 * target and effect templates, the Game_Manager and its world, a DataManager holding one child per
 * level file, the UI, and three more managers. Each root is created inactive by Root, and the
 * fields of each root's components are filled while it is inactive. The roots are then activated
 * together, except the templates root, whose objects are only copied and never woken. Child places
 * objects in the parent's local units, which is why UI offsets are in pixels and world offsets in
 * world units.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene as Unity would hold it, with only the objects and fields the scripts use.
/// Roots are built inactive with their fields set, then woken in order, as a scene load does.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        Screen.width = 1080;
        Screen.height = 1920;

        GameObject camera = Root("Main Camera");
        camera.transform.position = new Vector3(0, 1, -100);
        camera.AddComponent<Camera>().orthographicSize = 7.4f;

        GameObject prefabs = Root("Prefabs");
        // Types run 1 to 7, so list index 0 holds type 1 and index 6 holds type 7.
        var targets = Enumerable.Range(1, 7).Select(type => Target(type, prefabs.transform)).ToList();
        var effects = Enumerable.Range(0, 3).Select(i => Child("Effect" + i, prefabs.transform)).ToList();

        GameObject game = Root("Game");
        Game_Manager manager = game.AddComponent<Game_Manager>();
        Transform world = Child("World", game.transform).transform;
        manager.TargetParent = Child("TargetParent", world);
        GameObject piece = Child("PiecePrefab", world);
        piece.AddComponent<MeshFilter>();
        piece.AddComponent<MeshRenderer>();
        manager.Floor = Child("Floor", world, 0, -5.5f);
        manager.Floor.AddComponent<Rigidbody>();
        for (int i = 1; i <= 4; i++)
        {
            // Places PS1 to PS4 at x = 2i - 5, which gives -3, -1, 1 and 3 along the floor.
            Child("PS" + i, manager.Floor.transform, i * 2 - 5, 0);
        }
        manager.Wall = Child("Wall", world);
        manager.Wall.AddComponent<Rigidbody>();
        Child("Wall1", manager.Wall.transform);
        Child("Wall2", manager.Wall.transform);
        manager.Ceiling = Child("Ceiling", world, 0, 7);
        manager.Ceiling.AddComponent<Rigidbody>();
        manager.TargetPrefab = targets;
        manager.EffectList = effects;
        manager.sound1 = new AudioClip { name = "sound1" };

        GameObject dataRoot = Root("DataManager");
        DataManager data = dataRoot.AddComponent<DataManager>();
        data.NoticeContent = new List<string> { "Your blocks are waiting!", "A new level is ready to break.", "Come back and clear a level today!" };
        data.NoticeHour = 20;
        data.AdsCDTime = 30;
        // Sorting the paths fixes the children's order whatever order the directory lists them in;
        // each child is named by its file name without ".txt" and holds the file's trimmed text.
        foreach (string file in Directory.GetFiles(Path.Combine(Application.dataPath, "MissionData"), "*.txt").OrderBy(f => f))
        {
            Child(Path.GetFileNameWithoutExtension(file), dataRoot.transform).AddComponent<MissionDataPrefab>().MissionDataContent = File.ReadAllText(file).Trim();
        }

        GameObject uiRoot = Root("UI");
        UIManager ui = uiRoot.AddComponent<UIManager>();
        Transform panel = Child("Panel", uiRoot.transform).transform;
        ui.Cannon = Child("Cannon", panel, 0, -700);
        Child("Img_Cannon", Child("CannonCenter", ui.Cannon.transform).transform).AddComponent<Image>();
        ui.Text_MissionName = Child("Text_MissionName", panel, 0, 850).AddComponent<Text>();
        ui.BtnPause = Child("BtnPause", panel, 450, 850);
        ui.BtnBackMenu = Child("BtnBackMenu", panel, -450, 850);
        ui.Panel_Menu = Child("Panel_Menu", uiRoot.transform);
        ui.BtnStart = Child("BtnStart", ui.Panel_Menu.transform, 0, -300);
        ui.Text_Best = Child("Text_Best", ui.Panel_Menu.transform, 0, 300).AddComponent<Text>();
        ui.Panel_GameOver = Child("Panel_GameOver", uiRoot.transform);

        Root("CannonManager").AddComponent<CannonManager>();
        Root("AdsManager").AddComponent<AdsManager>();
        Root("LocalNotificationManager").AddComponent<LocalNotificationManager>();

        // The roots are copied to a list first, so a root created while others wake is not part of
        // this loop and the collection is not changed while it is being read.
        foreach (Transform root in Engine.Roots.ToList().Where(r => r.gameObject != prefabs))
        {
            root.gameObject.SetActive(true);
        }
    }

    // A target prefab: a root named by its type, holding "Mesh" with a body, a collider and a
    // renderer; 1 cube, 2 ball, 3 and 4 triangles, 5 bomb, 6 small coin, 7 big coin.
    static GameObject Target(int type, Transform parent)
    {
        // For example, type 3 gets a MeshCollider, a MeshFilter, a GotoPiece and a Txt_Number
        // text, while types 6 and 7 fall to the default and get only a CapsuleCollider beside the
        // body and renderer.
        GameObject target = Child(type.ToString(), parent);
        GameObject mesh = Child("Mesh", target.transform);
        mesh.AddComponent<Rigidbody>();
        mesh.AddComponent<MeshRenderer>();
        switch (type)
        {
            case 1:
                mesh.AddComponent<BoxCollider>();
                break;
            case 2:
            case 5:
                mesh.AddComponent<SphereCollider>();
                break;
            case 3:
            case 4:
                mesh.AddComponent<MeshCollider>();
                break;
            default:
                mesh.AddComponent<CapsuleCollider>();
                break;
        }
        // Only types 1, 3 and 4 get a MeshFilter and a GotoPiece.
        if (type == 1 || type == 3 || type == 4)
        {
            mesh.AddComponent<MeshFilter>();
            mesh.AddComponent<GotoPiece>();
        }
        // Types 1 to 4 carry a number text; bombs and coins do not.
        if (type <= 4)
        {
            Child("Txt_Number", mesh.transform).AddComponent<Text>();
        }
        if (type == 5)
        {
            Child("Image", mesh.transform).AddComponent<Image>();
        }
        return target;
    }

    internal static GameObject Root(string name)
    {
        var root = new GameObject(name);
        // Starts inactive so components can be added and their fields set before the object wakes.
        root.SetActive(false);
        return root;
    }

    internal static GameObject Child(string name, Transform parent, float x = 0, float y = 0)
    {
        var child = new GameObject(name);
        // With false the child keeps its local values instead of being moved to keep its world
        // pose, so the position below is read in the parent's units, such as pixels under a
        // canvas.
        child.transform.SetParent(parent, false);
        // z is always 0; callers pass only x and y.
        child.transform.localPosition = new Vector3(x, y, 0);
        return child;
    }
}
