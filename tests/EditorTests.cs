/*
 * Drives the level editor scene through Host.Step commands, namely pointer moves, presses, typing,
 * key holds and frame runs, and checks the targets, selection and change panel that
 * CreateMissionManager keeps. The tests cover placing, selecting, moving and resizing targets,
 * then saving a level line to MissionData, loading it back and building it in the game scene.
 * Screen pixels map to editor local positions offset by (960, 540), so pixel (1060, 590) is local
 * (100, 50). After each drop, a guard of about 30 frames keeps clicks from changing the selection.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorTests : SceneTest
{
    static CreateMissionManager Editor => CreateMissionManager._inst;

    /// <summary>
    /// Runs after SceneTest has reset the engine, so every test starts from a freshly built editor
    /// that has run one frame.
    /// </summary>
    public EditorTests()
    {
        EditorScene.Build();
        Engine.RunFrame();
    }

    static void Step(params string[] lines)
    {
        foreach (string line in lines)
        {
            // "@" expands to the editor canvas path, so "@Palette/1" names
            // CreateMission/Canvas/Palette/1.
            Host.Step(line.Replace("@", "CreateMission/Canvas/"));
        }
    }

    /// <summary>
    /// Children come in creation order and copies are appended, so index 1 or 2 is a copy in the
    /// copy tests.
    /// </summary>
    static GameObject Placed(int index) => Editor.TargetParent.transform.GetChild(index).gameObject;

    // Drops a new target of the type at screen pixel (x, y), then lets the selection guard run out.
    static GameObject Place(int type, int x, int y)
    {
        // 31 frames outlast the 30 after which a click selects again, as the selection test shows.
        Step("mouse " + x + " " + y, "down @Palette/" + type, "up @Palette/" + type, "frames 31");
        return Editor.LastTargetGa;
    }

    static string Message => Editor.Message.text;

    [Fact]
    public void PaletteDownMakesATargetThatFollowsThePointerAndUpDropsAndSelectsIt()
    {
        // While the palette button is held, the new target follows the pointer: pixel (1060, 590)
        // puts it at (100, 50), and 100 pixels to the right puts it at (200, 50).
        Step("mouse 1060 590", "down @Palette/1", "frames 5");
        GameObject target = Placed(0);
        Assert.Equal(new Vector3(100, 50, 0), target.transform.localPosition);
        // Pressing a second palette button while one is held makes no second target.
        Step("mouse 1160 590", "frames 1", "down @Palette/2");
        Assert.Equal(new Vector3(200, 50, 0), target.transform.localPosition);
        Assert.Equal(1, Editor.TargetParent.transform.childCount);

        // Release drops the target, names it after its type and opens the change panel with that
        // label.
        Step("up @Palette/1", "frames 1");

        Assert.Same(target, Editor.LastTargetGa);
        Assert.Equal("1", target.name);
        Assert.True(Editor.ChangePanel.activeSelf);
        Assert.Equal("1", Editor.ChangePanel_Input.text);
        // The outline is sampled once per frame for 30 frames; the selected target blinks, showing
        // both yellow and red.
        var colors = Enumerable.Range(0, 30).Select(i => { Host.Frames(1); return target.GetComponent<Outline>().effectColor; }).ToList();
        Assert.Contains(Color.yellow, colors);
        Assert.Contains(Color.red, colors);
    }

    [Fact]
    public void ClickSelectsAPlacedTargetOutsideTheGuardAndHoldingPicksItUp()
    {
        GameObject first = Place(1, 1060, 590);
        // This drop has no frames after it, so its guard is still on and the click below leaves it
        // selected.
        Step("mouse 860 590", "down @Palette/2", "up @Palette/2");
        GameObject second = Editor.LastTargetGa;
        Step("click @TargetParent/1");
        Assert.Same(second, Editor.LastTargetGa);

        Step("frames 30", "click @TargetParent/1");
        Assert.Same(first, Editor.LastTargetGa);

        // Holding for 61 frames picks the target up and clears the selection. The target then
        // follows the pointer: (1260, 640) is local (300, 100).
        Step("down @TargetParent/1", "frames 61", "mouse 1260 640", "frames 1");
        Assert.Null(Editor.LastTargetGa);
        Assert.Equal(new Vector3(300, 100, 0), first.transform.localPosition);
        // After release it is selected again and stays in place when the pointer moves.
        Step("up @TargetParent/1", "mouse 1000 500", "frames 1");
        Assert.Same(first, Editor.LastTargetGa);
        Assert.Equal(new Vector3(300, 100, 0), first.transform.localPosition);
    }

    [Fact]
    public void ArrowKeysMoveTheSelectedTargetByATenthOfAUnitASecond()
    {
        GameObject target = Place(1, 1060, 590);

        // Each key is held for the given number of frames: 60 frames of Up take y from 50 to 60,
        // and 30 frames of Left take x from 100 to 95, the same rate in both directions.
        Step("key UpArrow 60", "key LeftArrow 30");

        Assert.Equal(60, target.transform.localPosition.y, 3);
        Assert.Equal(95, target.transform.localPosition.x, 3);
    }

    [Fact]
    public void SizeButtonsChangeTheScaleWhileHeldAndStopOnUpOrExit()
    {
        GameObject target = Place(1, 1060, 590);
        // Each entry gives the sign that the button applies to the x and y scale.
        var sizes = new (string button, float x, float y)[] { ("Taller", 0, 1), ("Shorter", 0, -1), ("Narrower", -1, 0), ("Wider", 1, 0), ("Bigger", 1, 1), ("Smaller", -1, -1) };

        foreach (var (button, x, y) in sizes)
        {
            Vector3 before = target.transform.localScale;
            // Each button changes the scale by 0.25 over 59 held frames. Wider is ended by leaving
            // the button instead of releasing it, and the 10 extra frames show that the change has
            // stopped either way.
            Step("down @ChangePanel/" + button, "frames 59", (button == "Wider" ? "exit" : "up") + " @ChangePanel/" + button, "frames 10");
            Assert.Equal(before.x + 0.25f * x, target.transform.localScale.x, 3);
            Assert.Equal(before.y + 0.25f * y, target.transform.localScale.y, 3);
        }
    }

    [Fact]
    public void ChangePanelCopiesRotatesLabelsAndDeletes()
    {
        GameObject target = Place(1, 1060, 590);
        // A scale of 2 on x shows that Copy keeps the scale while CopyUpright resets it.
        target.transform.localScale = new Vector3(2, 1, 1);

        // The rotations add up to 45 + 90 + 180 = 315 degrees.
        Step("click @ChangePanel/Copy", "click @ChangePanel/Rotate45", "click @ChangePanel/Rotate90", "click @ChangePanel/Rotate180");
        Step("type @ChangePanel/ChangePanel_Input 7", "click @ChangePanel/SetLabel", "click @ChangePanel/CopyUpright");

        // The copy appears at the fixed local position (-777, 230), not beside the original.
        Assert.Equal((new Vector3(-777, 230, 0), new Vector3(2, 1, 1), "1"), (Placed(1).transform.localPosition, Placed(1).transform.localScale, Placed(1).name));
        Assert.Equal(315, target.transform.localEulerAngles.z);
        Assert.Equal("7", target.GetComponentInChildren<Text>().text);
        // The upright copy has scale 1 and a z angle of 45, not the source's 315.
        Assert.Equal((new Vector3(-777, 230, 0), new Vector3(1, 1, 1), 45f), (Placed(2).transform.localPosition, Placed(2).transform.localScale, Placed(2).transform.localEulerAngles.z));

        Step("click @ChangePanel/Delete");
        // UnityEngine.Object converts to false once destroyed.
        Assert.False(target);
        Assert.False(Editor.ChangePanel.activeSelf);
    }

    [Fact]
    public void WallAndCeilingTogglesFlipTheirImages()
    {
        // The wall starts on, so one click leaves it off; two clicks leave the ceiling on.
        Step("click @Img_Wall_OnOff", "click @Img_Ceiling_OnOff", "click @Img_Ceiling_OnOff");

        Assert.False(Editor.Img_Wall.enabled);
        Assert.True(Editor.Img_Ceiling.enabled);
    }

    [Fact]
    public void SaveNeedsANameAndWritesTheLevelLine()
    {
        // Saves go to MissionData/<name>.txt under this test's temporary dataPath.
        string file = Path.Combine(Application.dataPath, "MissionData", "Lv1.txt");
        Place(1, 1060, 590);
        Step("click @Btn_Save");
        // Without a level name, only the message is set and no file is written.
        Assert.Equal("未输入关卡名称", Message);
        Assert.False(File.Exists(file));

        Step("type @MissionName_Input Lv1", "type @Input_CannonNumber 4", "click @Img_Wall_OnOff", "click @Btn_Save");

        // Four header fields come first: 1, wall on/off, ceiling on/off and cannon count. Each
        // target follows as type_label_x_y_scaleX_scaleY_angle, here type 1 labelled 1 at (100,
        // 50).
        Assert.Equal("1,0,1,4,1_1_100_50_1_1_0", File.ReadAllText(file).Trim());
        Assert.Equal("保存成功", Message);
    }

    [Fact]
    public void LoadListsTheLevelsAndASavedLevelLoadsBackTheSameAndIsPlayed()
    {
        // With comma as the decimal separator, the test still expects scale 2.5 to be written and
        // read back with a dot.
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        (comma.NumberFormat.NumberDecimalSeparator, comma.NumberFormat.NumberGroupSeparator) = (",", ".");
        CultureInfo.CurrentCulture = comma;
        Step("click @Btn_Load");
        // With no level files, Load only shows this message.
        Assert.Equal("不存在任何关卡数据", Message);
        Place(5, 860, 490);
        Step("click @ChangePanel/Rotate90", "mouse 1160 640", "down @Palette/3", "up @Palette/3", "frames 31", "click @Img_Ceiling_OnOff");
        Editor.LastTargetGa.transform.localScale = new Vector3(2.5f, 1, 1);
        Step("type @MissionName_Input 3_1", "type @Input_CannonNumber 2", "frames 1", "click @Btn_Save", "click @Btn_New");
        // Taken after New has cleared the editor, so it is the line last saved.
        string saved = Editor.BasicContent;

        // Clicking the listed level loads it and empties the list.
        Step("click @Btn_Load", "click @Grid_Mission/Prefab_Mission(Clone)", "frames 1");

        Assert.Equal("读取成功", Message);
        Assert.Equal(0, Editor.Grid_Mission.transform.childCount);
        Assert.Equal(("3_1", "2", false), (Editor.MissionName_Input.text, Editor.Input_CannonNumber.text, Editor.Img_Ceiling.enabled));
        // Rebuilding the line from the loaded objects must give the saved line, so saving and
        // loading round-trip.
        Assert.Equal(saved, Editor.GameObjectToData());
        Assert.Equal("1,1,0,2,5_Bomb_-100_-50_1_1_90,3_1_200_100_2.5_1_0", saved);
        Step("click @TargetParent/3", "click @ChangePanel/CopyUpright");
        Assert.Equal(1, Placed(2).transform.localScale.y);
        Assert.EndsWith(",3_1_-777_230_1_1_90", Editor.GameObjectToData());

        // The game scene reads the same MissionData folder, so it can build the level just saved.
        Engine.Reset();
        GameScene.Build();
        Engine.RunFrame();
        Game_Manager._inst.CreateMission("3_1");
        Host.Frames(120);
        Assert.Equal(new Vector3(4, 1.965f, 0), Game_Manager._inst.MissionTargetList[1].transform.localPosition);
        Assert.Equal(-1.9825f, Game_Manager._inst.MissionTargetList[1].transform.Find("1").localPosition.x, 3);
        Assert.Equal(2, CannonManager._inst.CannonNumber);
    }

    [Fact]
    public void NewEmptiesTheTargetsTheListAndTheNameAndZeroesTheCannonCount()
    {
        // An existing level file gives Load an entry to list, so New has a list to empty.
        File.WriteAllText(Path.Combine(Application.dataPath, "MissionData", "Lv1.txt"), "1,1,1,3,1_1_0_0_1_1_0");
        Place(1, 1060, 590);
        Step("type @MissionName_Input Lv1", "click @Btn_Load", "click @Btn_New", "frames 1");

        Assert.Equal(0, Editor.TargetParent.transform.childCount);
        Assert.Equal(0, Editor.Grid_Mission.transform.childCount);
        Assert.Equal(("", "0"), (Editor.MissionName_Input.text, Editor.Input_CannonNumber.text));
    }
}
