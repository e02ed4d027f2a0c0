/*
 * Builds the level editor's scene on a 1920 by 1080 screen, using GameScene's Root and Child
 * through the static using. An inactive root gets a CreateMissionManager, a camera and a canvas.
 * Every field the manager reads is filled with a child placed in canvas units. The root is
 * activated only at the end, so the manager's fields are all set before it is activated.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static GameScene;

/// <summary>
/// The level editor's scene as Unity would hold it, with only the objects and fields the script
/// uses. The canvas is scaled so that one canvas unit is one screen pixel from the screen's centre.
/// </summary>
public static class EditorScene
{
    /// <summary>
    /// Each name becomes a child of ChangePanel in this order, stacked from y = 280 downward in
    /// steps of 50, so "Taller" sits at 280 and "Delete", the thirteenth, at -320.
    /// </summary>
    static readonly string[] ChangeButtons = { "Taller", "Shorter", "Narrower", "Wider", "Bigger", "Smaller", "Copy", "Rotate45", "Rotate90", "Rotate180", "SetLabel", "CopyUpright", "Delete" };
    /// <summary>
    /// One label per palette item, by index; the loop below makes exactly seven items, so this
    /// array must keep seven entries.
    /// </summary>
    static readonly string[] Labels = { "1", "1", "1", "1", "Bomb", "Coin", "BigCoin" };

    public static void Build()
    {
        Screen.width = 1920;
        Screen.height = 1080;

        GameObject root = Root("CreateMission");
        CreateMissionManager editor = root.AddComponent<CreateMissionManager>();
        GameObject camera = Child("Main Camera", root.transform);
        camera.transform.localPosition = new Vector3(0, 0, -100);
        camera.AddComponent<Camera>().orthographicSize = 5.4f;
        Transform canvas = Child("Canvas", root.transform).transform;
        // The camera's orthographic size of 5.4 shows 10.8 world units of height on a 1080 pixel
        // screen, so at scale 0.01 one canvas unit covers one pixel.
        canvas.localScale = Vector3.one * 0.01f;

        editor.TargetParent = Child("TargetParent", canvas);
        editor.Btn_New = Child("Btn_New", canvas, -860, 480);
        editor.Btn_Load = Child("Btn_Load", canvas, -700, 480);
        editor.Btn_Save = Child("Btn_Save", canvas, -540, 480);
        editor.Grid_Mission = Child("Grid_Mission", canvas, 700, 300);
        editor.Prefab_Mission = Child("Prefab_Mission", canvas, 700, 300);
        Child("Text", editor.Prefab_Mission.transform).AddComponent<Text>();
        // Deactivated after its Text child is added, so the template keeps its text but is not
        // shown.
        editor.Prefab_Mission.SetActive(false);
        editor.Img_Floor = Child("Img_Floor", canvas, 0, -500).AddComponent<Image>();
        editor.Img_Wall = Child("Img_Wall", canvas, -500, 0).AddComponent<Image>();
        editor.Img_Ceiling = Child("Img_Ceiling", canvas, 0, 420).AddComponent<Image>();
        editor.Img_Wall_OnOff = Child("Img_Wall_OnOff", canvas, -380, 480);
        editor.Img_Ceiling_OnOff = Child("Img_Ceiling_OnOff", canvas, -220, 480);
        editor.MissionName_Input = Child("MissionName_Input", canvas, 200, 480).AddComponent<InputField>();
        editor.Input_CannonNumber = Child("Input_CannonNumber", canvas, 500, 480).AddComponent<InputField>();
        // The cannon count field starts at "3".
        editor.Input_CannonNumber.text = "3";
        editor.Text_CannonNumber = Child("Text_CannonNumber", canvas, 650, 480).AddComponent<Text>();
        editor.Message = Child("Message", canvas, 0, 380).AddComponent<Text>();

        Transform palette = Child("Palette", canvas, -860, 0).transform;
        for (int i = 0; i < 7; i++)
        {
            // Items are named "1" to "7" and stacked from y = 300 down to -300 in steps of 100.
            GameObject item = Child((i + 1).ToString(), palette, 0, 300 - 100 * i);
            item.AddComponent<Button>();
            Child("Text", item.transform).AddComponent<Text>().text = Labels[i];
            editor.TargetPrefabList.Add(item);
        }

        editor.ChangePanel = Child("ChangePanel", canvas, 800, -100);
        editor.ChangePanel_Input = Child("ChangePanel_Input", editor.ChangePanel.transform, 0, 350).AddComponent<InputField>();
        // ToList makes the buttons once, here, because Select is lazy and each later enumeration
        // would otherwise create new objects.
        editor.ChangePanelBtn = ChangeButtons.Select((name, i) => Child(name, editor.ChangePanel.transform, 0, 280 - 50 * i)).ToList();

        root.SetActive(true);
    }
}
