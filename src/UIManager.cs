/*
 * Drives the menu, play and game-over panels through a singleton that Awake publishes. _Start must
 * run after DataManager._inst has SaveData, because ShowMenu reads the best score from it. _Start
 * also records the cannon's rest position, wires the three buttons to BtnClick and leaves only the
 * menu showing. BtnClick starts a level from the saved MaxLevel, clears the level and goes back to
 * the menu, or toggles the pause through Time.timeScale. GetScore adds to the run's score and
 * writes a new best to disk whenever the run passes it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu, the play panel and the game-over panel, and the buttons on them.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager _inst;

    public GameObject Panel_Menu;
    public GameObject Panel_GameOver;
    public GameObject BtnStart;
    public GameObject BtnBackMenu;
    public GameObject BtnPause;
    public GameObject Cannon;
    public Vector3 CannonBasicPos;
    public Text Text_MissionName;
    public Text Text_Best;
    public float TimeFast_time;
    public int ReliveNumber;

    void Awake()
    {
        _inst = this;
    }

    public void _Start()
    {
        CannonBasicPos = Cannon.transform.localPosition;
        // Get adds the listener only once, and onClick is assigned rather than added to, so
        // running _Start again does not make a button fire twice.
        EventTriggerListener.Get(BtnStart).onClick = BtnClick;
        EventTriggerListener.Get(BtnBackMenu).onClick = BtnClick;
        EventTriggerListener.Get(BtnPause).onClick = BtnClick;
        ShowMenu();
        Panel_GameOver.SetActive(false);
        BtnPause.SetActive(false);
    }

    void ShowMenu()
    {
        Panel_Menu.SetActive(true);
        Text_Best.text = DataManager._inst.SaveData.Best.ToString();
    }

    public void BtnClick(GameObject ga)
    {
        if (ga == BtnStart)
        {
            Panel_Menu.SetActive(false);
            Game_Manager._inst.NowBest = 0;
            Game_Manager._inst.SetNormalTime();
            // The level name is the saved MaxLevel followed by "_1"; MaxLevel 3 asks for "3_1",
            // the name of a MissionDataPrefab child.
            Game_Manager._inst.CreateMission(DataManager._inst.SaveData.MaxLevel + "_1");
            Game_Manager._inst.NowGameState = GameState.Fighting;
            CannonManager._inst.NowCannonState = CannonState.Stay;
            BtnPause.SetActive(true);
        }
        else if (ga == BtnBackMenu)
        {
            Game_Manager._inst.ClearAllGameObject();
            Game_Manager._inst.NowGameState = GameState.Look;
            CannonManager._inst.NowCannonState = CannonState.None;
            Game_Manager._inst.SetNormalTime();
            Panel_GameOver.SetActive(false);
            BtnPause.SetActive(false);
            ShowMenu();
        }
        else if (ga == BtnPause)
        {
            // A timeScale of 0 means paused, so a second press resumes through SetNormalTime.
            if (Time.timeScale == 0)
            {
                Game_Manager._inst.SetNormalTime();
            }
            else
            {
                Time.timeScale = 0;
            }
        }
    }

    public void GetScore(int score)
    {
        Game_Manager._inst.NowBest += score;
        // The best score is saved only when the run passes it; with a best of 40, a run going from
        // 38 to 45 saves 45, and a run that stays at or below 40 writes nothing.
        if (Game_Manager._inst.NowBest > DataManager._inst.SaveData.Best)
        {
            DataManager._inst.SaveData.Best = Game_Manager._inst.NowBest;
            DataManager._inst.SaveSaveData();
        }
        Text_Best.text = DataManager._inst.SaveData.Best.ToString();
    }

    public void SetMissionName()
    {
        // Shows big and small numbers as, for example, "2-3".
        Text_MissionName.text = Game_Manager._inst.Mission_Big_Number + "-" + Game_Manager._inst.Mission_Small_Number;
    }

    /// <summary>
    /// Puts the cannon image back at rest, so no shake offset carries into the next level.
    /// </summary>
    public void SetImgCannol()
    {
        // The path runs from this object through the built hierarchy; renaming any object on it
        // makes Find return null.
        transform.Find("Panel/Cannon/CannonCenter/Img_Cannon").localPosition = Vector3.zero;
    }

    public void SetGameOverPanel()
    {
        Panel_GameOver.SetActive(true);
        BtnPause.SetActive(false);
    }
}
