/*
 * Plays the game scene through its buttons and frame runs, following the level flow Game_Manager
 * runs. The tests cover the start-up state, building the first level of the saved MaxLevel,
 * removal of targets that leave the field, scoring a win, moving to the next level, the cap at big
 * level 100, losing, pausing and going back to the menu. Levels are named big_small, e.g. 1_4, and
 * shown as 1-4. Most checks read UI objects, PlayerPrefs and the manager's lists after enough
 * frames for drops and the win sequence to finish.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : GameTest
{
    [Fact]
    public void StartSchedulesTheNotificationLoadsLevelsAndSaveAndShowsTheBest()
    {
        // Set before start, so the menu shows Best 7 and the saved MaxLevel of 2 is kept.
        PlayerPrefs.SetInt("Best", 7);
        PlayerPrefs.SetInt("MaxLevel", 2);

        StartGame();

        // The reminder uses a delay of 72000 and one of three messages.
        Assert.Matches("setReminder\\(true, 72000, \"Shoot balls!\", \"(Your blocks are waiting!|A new level is ready to break.|Come back and clear a level today!)\"\\)", Log);
        // The five shipped levels are loaded, keyed 1_1 to 2_1.
        Assert.Equal(new[] { "1_1", "1_2", "1_3", "1_4", "2_1" }, DataManager._inst.MissionDataDic.Keys.OrderBy(k => k));
        Assert.Equal(2, DataManager._inst.SaveData.MaxLevel);
        Assert.Equal("7", Ui("Panel_Menu/Text_Best").GetComponent<Text>().text);
        Assert.False(Ui("Panel_GameOver").activeSelf);
        Assert.Equal(GameState.Look, Game.NowGameState);
    }

    [Fact]
    public void BtnStartBuildsTheMaxLevelsFirstLevelThatDropsIn()
    {
        StartGame();

        // Right after the button, targets drop in with their box colliders off; 120 frames let
        // them land.
        Host.Step("click UI/Panel_Menu/BtnStart");
        Assert.False(Game.MissionTargetList[0].GetComponentInChildren<BoxCollider>().enabled);
        Host.Frames(120);

        GameObject cube = Game.MissionTargetList[0], ball = Game.MissionTargetList[1];
        Assert.Equal(new Vector3(-2, 0.965f, 0), cube.transform.localPosition);
        Assert.Equal(new Vector3(2, 1.965f, 0), ball.transform.localPosition);
        Assert.Equal("5", cube.transform.Find("5/Txt_Number").GetComponent<Text>().text);
        Rigidbody ballBody = Game.TargetRigidbodyList[1];
        // The ball target gets a random number from 12 to 18 as its name and label. Its mass is
        // (10 - 1.965) * 0.25 ≈ 2.009, using its local y.
        Assert.InRange(int.Parse(ballBody.name), 12, 18);
        Assert.Equal(ballBody.name, ballBody.transform.Find("Txt_Number").GetComponent<Text>().text);
        Assert.Equal((10 - 1.965f) * 0.25f, ballBody.mass);
        Assert.True(ballBody.GetComponent<SphereCollider>().enabled && ballBody.useGravity);
        Assert.Equal(new Vector3(8.3f, 15, 1), Game.Wall.transform.localScale);
        Assert.Equal(new Vector3(8.16f, 5, 1), Game.Ceiling.transform.localScale);
        Assert.Equal("1-1", Ui("Panel/Text_MissionName").GetComponent<Text>().text);
        Assert.Equal(3, CannonManager._inst.CannonNumber);
        Assert.Equal(GameState.Fighting, Game.NowGameState);
    }

    [Fact]
    public void TargetsOffTheLeftRightOrBottomAreTakenOutAndBombsAndCoinsDoNotCount()
    {
        StartGame();
        Play();
        // In level 1_3 the cube is drawn faint at alpha 30/255, while the coin is opaque.
        Game.CreateMission("1_3");
        Host.Frames(120);
        Rigidbody triangle = Game.TargetRigidbodyList[0], coin = Game.TargetRigidbodyList[1], cube = Game.TargetRigidbodyList[2];
        Assert.Equal(30f / 255f, cube.GetComponent<MeshRenderer>().material.GetColor("_TintColor").a, 5);
        Assert.Equal(1, coin.GetComponent<MeshRenderer>().material.GetColor("_TintColor").a);

        // The coin is lifted above the field yet stays, since only leaving by the left, right or
        // bottom removes a target.
        coin.transform.position = new Vector3(0, 20, 0);
        // Moved below the bottom, the triangle is removed in the next frame, and the cube's
        // remaining strength is logged.
        Host.Step("move Game/World/TargetParent/4 0 -10");
        Host.Frames(1);
        Assert.False(triangle);
        Assert.Contains("剩余障碍物血量：" + cube.name, Log);
        Assert.True(coin);

        // Pushing the coin off the right side removes it; the cube alone is left, and the state
        // stays Fighting.
        Host.Step("move Game/World/TargetParent/6 10 0");
        Host.Frames(1);
        Assert.Equal(new[] { cube }, Game.TargetRigidbodyList);
        Assert.Equal(GameState.Fighting, Game.NowGameState);
    }

    [Fact]
    public void WinScoresAndSavesTheBestThenBuildsTheNextLevel()
    {
        StartGame();
        Play();

        // Knocking out every target of 1_1 wins. Best becomes 5 and each of the four PS holders
        // gets one particle child.
        KnockAll();

        Assert.Equal(GameState.Win, Game.NowGameState);
        Assert.Equal(5, PlayerPrefs.GetInt("Best"));
        Assert.Equal("5", Ui("Panel_Menu/Text_Best").GetComponent<Text>().text);
        Assert.All(Enumerable.Range(1, 4), i => Assert.Equal(1, Game.Floor.transform.Find("PS" + i).childCount));
        // 100 frames into the win the cannon panel is off to the left. 140 more frames build 1-2
        // with the cannon back at (0, -700) and the state at Fighting.
        Host.Frames(100);
        Assert.True(Ui("Panel/Cannon").transform.localPosition.x < -500);
        Host.Frames(140);
        Assert.Equal(GameState.Fighting, Game.NowGameState);
        Assert.Equal(Vector3.zero, Ui("Panel/Cannon").transform.localPosition - new Vector3(0, -700, 0));
        Assert.Equal("1-2", Ui("Panel/Text_MissionName").GetComponent<Text>().text);
        Assert.Equal(3, Game.MissionTargetList.Count);
        Assert.True(Game.Wall.activeSelf);
        Assert.Equal(new Vector3(8.3f, 15, 1), Game.Wall.transform.localScale);
        // The win particles are gone 240 frames later.
        Host.Frames(240);
        Assert.Equal(0, Game.Floor.transform.Find("PS1").childCount);
    }

    [Fact]
    public void WinningABigLevelsLastLevelRaisesMaxLevelAndScoresByShotsLeft()
    {
        StartGame();
        Play();
        Game.CreateMission("1_4");
        Host.Frames(120);
        // With one shot left, winning the last small level gives Best 3, raises MaxLevel to 2 and
        // moves on to 2-1.
        CannonManager._inst.ShootNumber = 1;

        KnockAll();
        Host.Frames(240);

        Assert.Equal(2, PlayerPrefs.GetInt("MaxLevel"));
        Assert.Equal(3, PlayerPrefs.GetInt("Best"));
        Assert.Equal("2-1", Ui("Panel/Text_MissionName").GetComponent<Text>().text);
        Assert.Equal(GameState.Fighting, Game.NowGameState);
    }

    [Fact]
    public void WinningPastBigLevelOneHundredKeepsMaxLevelAtOneHundredAndShowsTheMenu()
    {
        StartGame();
        Play();
        // With a one-target line at big level 100, winning keeps MaxLevel at 100 and returns to
        // the menu instead of building a level.
        Game.CreateMission("100_4", "1,0,0,0,2_1_0_0_1_1_0");
        Host.Frames(120);

        KnockAll();

        Assert.Equal(100, PlayerPrefs.GetInt("MaxLevel"));
        Assert.Equal(1, Game.NowBest);
        Assert.True(Ui("Panel_Menu").activeSelf);
        Assert.Equal(GameState.Look, Game.NowGameState);
        Assert.Empty(Game.MissionTargetList);
    }

    [Fact]
    public void LossComesWithNoBallTargetsLeftAndNoShotsOnlyWhileFighting()
    {
        StartGame();
        Play();
        // With no cannons left, a ball still in flight keeps the game Fighting; once the list is
        // empty, the game is lost.
        CannonManager._inst.CannonNumber = 0;
        Game.CannonBallList.Add(new GameObject("ball"));
        Game.CheckCannonBallList();
        Assert.Equal(GameState.Fighting, Game.NowGameState);

        Game.CannonBallList.Clear();
        Game.CheckCannonBallList();

        Assert.Equal(GameState.Lost, Game.NowGameState);
        Assert.True(Ui("Panel_GameOver").activeSelf);
        Assert.False(Ui("Panel/BtnPause").activeSelf);
        // Checking again with the panel hidden does not reopen it, because the state is no longer
        // Fighting.
        Ui("Panel_GameOver").SetActive(false);
        Game.CheckCannonBallList();
        Assert.False(Ui("Panel_GameOver").activeSelf);
    }

    [Fact]
    public void BtnBackMenuClearsTheLevelAndBtnPauseStopsAndResumesTime()
    {
        StartGame();
        Play();

        // BtnPause toggles the time scale between 0 and the normal 1.3.
        Host.Step("click UI/Panel/BtnPause");
        Assert.Equal(0, Time.timeScale);
        Host.Step("click UI/Panel/BtnPause");
        Assert.True(Game.IsNormalTime());

        // Back to menu after a loss clears the targets and their bodies, hides the game-over panel
        // and returns to Look.
        Game.GotoLost();
        Host.Step("click UI/Panel/BtnBackMenu");
        Assert.Empty(Game.MissionTargetList);
        Assert.Empty(GameObject.Find("TargetParent").GetComponentsInChildren<Rigidbody>());
        Assert.True(Ui("Panel_Menu").activeSelf);
        Assert.False(Ui("Panel_GameOver").activeSelf);
        Assert.Equal(GameState.Look, Game.NowGameState);
    }

    [Fact]
    public void CreateMissionBuildsAGivenLineAndLogsALevelWithNoData()
    {
        StartGame();

        // With no data for 9_9, the call only logs and builds nothing.
        Game.CreateMission("9_9");
        Assert.Contains("不存在关卡数据：9_9", Log);
        Assert.Empty(Game.MissionTargetList);

        // A given line is built directly: a type 7 target labelled $ with mass 0.25, and
        // ShootNumber 2 from the fourth header field.
        Game.CreateMission("9_9", "1,0,0,2,7_$_0_0_1_1_0");
        Host.Frames(120);
        Assert.Equal("$", Game.TargetRigidbodyList.Single().name);
        Assert.Equal(0.25f, Game.TargetRigidbodyList.Single().mass);
        Assert.Equal(2, CannonManager._inst.ShootNumber);
    }
}
