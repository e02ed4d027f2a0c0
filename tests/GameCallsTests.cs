/*
 * Calls Game_Manager's public helpers directly on levels built from the shipped data or from a
 * level line passed in. Each test checks the effects on objects, PlayerPrefs, the log and the time
 * scale. The areas covered are coin pickup and the EX count, bombs, the sound throttle, time
 * scales, camera shake, the hidden pieces made for cubes and triangles, clearing the field,
 * collider set-up, and a save carried from one run to the next. Frames are run where an effect is
 * delayed, such as a bomb's removal or the end of a shake.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameCallsTests : GameTest
{
    /// <summary>
    /// Target objects are named by type, so "7" finds the big coin of level 1_4.
    /// </summary>
    static Rigidbody Body(string type) => Game.TargetRigidbodyList.First(b => b.transform.parent.name == type);

    [Fact]
    public void CoinsAreSavedCountedInEXAndTakenOutAndEXRestartsAtAFirstLevel()
    {
        StartGame();
        Game.CreateMission("1_4");
        Host.Frames(120);
        Rigidbody bigCoin = Body("7");

        // The two pickups together save 3 coins, and the big coin's object is destroyed.
        Game.GetCoin(true, bigCoin.gameObject);
        Game.GetCoin(false, new GameObject("coin"));
        Host.Frames(1);

        Assert.Equal(3, PlayerPrefs.GetInt("Coin"));
        Assert.False(bigCoin);
        // Moving to 1_2 keeps EX at 3, while the first level of big level 2 resets it to 0.
        Game.CreateMission("1_2");
        Assert.Equal(3, CannonManager._inst.EX);
        Game.CreateMission("2_1");
        Assert.Equal(0, CannonManager._inst.EX);
    }

    [Fact]
    public void BoomHidesTheBombWidensItAndTakesItOutATenthOfASecondLater()
    {
        StartGame();
        Game.CreateMission("1_2");
        Host.Frames(120);
        Rigidbody bomb = Body("5");

        // The bomb is hidden at once and given drag 1000 and double scale. It still exists after 4
        // frames and is gone after 6.
        Game.GetBoom(bomb.gameObject);

        Assert.False(bomb.GetComponent<MeshRenderer>().enabled || bomb.GetComponentInChildren<Image>().enabled);
        Assert.Equal((1000f, Vector3.one * 2), (bomb.drag, bomb.transform.localScale));
        Host.Frames(4);
        Assert.True(bomb);
        Host.Frames(2);
        Assert.False(bomb);
    }

    [Fact]
    public void SoundPlaysOnceInAFiftiethOfASecondAndNotWhenOff()
    {
        StartGame();

        // Two calls in one frame make one sound object. A call 3 frames later plays again, for 2
        // plays in all; with Sound 0 nothing plays, and no sound object is left after 60 frames.
        Game.CreateSound();
        Game.CreateSound();
        Assert.NotNull(GameObject.Find("sound"));
        Host.Frames(3);
        Game.CreateSound();
        Host.Frames(3);
        DataManager._inst.SaveData.Sound = 0;
        Game.CreateSound();
        Host.Frames(60);

        Assert.Equal(2, Regex.Matches(Log, "AudioSource plays sound1").Count);
        Assert.Null(GameObject.Find("sound"));
    }

    [Fact]
    public void NormalTimeIsOnlyOnePointThree()
    {
        StartGame();
        // After start the scale is not 1.3, so IsNormalTime is false; only 1.3 counts, and fast
        // time is 5.
        Assert.False(Game.IsNormalTime());

        Game.SetFastTime();
        Assert.Equal((5f, false), (Time.timeScale, Game.IsNormalTime()));
        Game.SetNormalTime();
        Assert.Equal((1.3f, true), (Time.timeScale, Game.IsNormalTime()));
    }

    [Fact]
    public void CameraShakeStepsByPowerMovesTheCannonImageAndEndsAtRest()
    {
        StartGame();
        Transform camera = GameObject.Find("Main Camera").transform, image = Ui("Panel/Cannon/CannonCenter/Img_Cannon").transform;

        // Power 4 moves the camera 0.125 off its rest (0, 1, -100), flipping sign every frame, and
        // moves the cannon image by 0.625.
        Game.CameraVibrate(4);
        Host.Frames(1);
        Assert.Equal(new Vector3(0.125f, 1.125f, -100), camera.position);
        Assert.Equal(new Vector3(0.625f, 0.625f, 0), image.localPosition);
        Host.Frames(1);
        Assert.Equal(new Vector3(-0.125f, 0.875f, -100), camera.position);

        // A new shake first puts the camera back at rest. Power 2 then moves it only 0.0005, and
        // within 10 frames the camera and image are back at rest.
        Game.CameraVibrate(2);
        Assert.Equal(new Vector3(0, 1, -100), camera.position);
        Host.Frames(1);
        Assert.Equal(0.0005f, camera.position.x, 6);
        Host.Frames(10);
        Assert.Equal((new Vector3(0, 1, -100), Vector3.zero), (camera.position, image.localPosition));
    }

    [Fact]
    public void CubesAndTrianglesGetHiddenPiecesAroundTheirTrianglesCentroids()
    {
        StartGame();
        // A level line with an unscaled cube at (0, 0) and a triangle at (100, 0).
        Game.CreateMission("5_1", "1,0,0,1,1_1_0_0_1_1_0,3_1_100_0_1_1_0");
        Host.Frames(2);

        Transform cube = Game.MissionTargetList[0].GetComponentInChildren<GotoPiece>().transform.Find("CublePiece"), delta = Game.MissionTargetList[1].GetComponentInChildren<GotoPiece>().transform.Find("DeltaPiece");

        // The cube's piece holder has 6 parts and the triangle's has 3. Both holders are inactive,
        // and the manager keeps them as CubePiece and DeltaPiece.
        Assert.Equal((6, 3, false, false), (cube.childCount, delta.childCount, cube.gameObject.activeSelf, delta.gameObject.activeSelf));
        Assert.Equal((cube.gameObject, delta.gameObject), (Game.CubePiece, Game.DeltaPiece));
        Vector3 centroid = cube.GetChild(0).GetComponent<MeshFilter>().mesh.vertices[2];
        // -0.1667 is -1/6 rounded; the vertex lies on the face at z -0.5.
        Assert.Equal((-0.1667f, 0.1667f, -0.5f), ((float)System.Math.Round(centroid.x, 4), (float)System.Math.Round(centroid.y, 4), centroid.z));
        Assert.Equal(new[] { 0, 1, 2 }, delta.GetChild(2).GetComponent<MeshFilter>().mesh.triangles);
    }

    [Fact]
    public void ClearingTakesOutTargetsAndBallsAndCollidersAreSet()
    {
        StartGame();
        Play();
        GameObject target = Game.MissionTargetList[0], ball = new GameObject("ball");
        ball.AddComponent<Rigidbody>();
        Game.CannonBallList.Add(ball);

        // SetAllCollider puts the target bodies on layer 10. SetCollider(target, false) turns off
        // the box collider but leaves gravity on.
        Game.SetAllCollider();
        Assert.Equal(10, Game.TargetRigidbodyList[0].gameObject.layer);
        Game.SetCollider(target, false);
        Assert.False(target.GetComponentInChildren<BoxCollider>().enabled);
        Assert.True(target.GetComponentInChildren<Rigidbody>().useGravity);

        // Targets and balls are destroyed by the next frame, and all three lists are emptied.
        Game.ClearAllGameObject();
        Host.Frames(1);

        Assert.False(target || ball);
        Assert.Empty(Game.MissionTargetList.Concat(Game.CannonBallList));
        Assert.Empty(Game.TargetRigidbodyList);
    }

    [Fact]
    public void ProgressSavedOnQuitIsReadByTheNextRunAndSoundStartsOn()
    {
        // First run: the scene is built without a frame, the data manager is started by hand, and
        // a save with Sound 0 is written before "quit" ends the host.
        GameScene.Build();
        DataManager._inst._Start();
        DataManager._inst.SaveData = new SaveData { Best = 9, Rank = 3, ChooseRank = 2, Coin = 12, MaxLevel = 4, Sound = 0 };
        DataManager._inst.SaveSaveData();
        Host.Run(new StringReader("quit"));
        Engine.Reset();

        GameScene.Build();
        // Second run with empty input; every value is read back except Sound, which starts at 1.
        Host.Run(new StringReader(""));

        SaveData save = DataManager._inst.SaveData;
        Assert.Equal((9, 3, 2, 12, 4, 1), (save.Best, save.Rank, save.ChooseRank, save.Coin, save.MaxLevel, save.Sound));
    }
}
