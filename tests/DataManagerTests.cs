/*
 * Checks DataManager on its own, without building a scene: the rank-point table and the defaults
 * saved when PlayerPrefs are empty.
 */
using UnityEngine;
using Xunit;

public class DataManagerTests : SceneTest
{
    [Fact]
    public void RankEXPGivesThePointsOfRanksOneToTwentyOnly()
    {
        DataManager data = new GameObject("DataManager").AddComponent<DataManager>();

        // Rank 5 gives 70 and rank 20 gives 1000; any rank past 20 gives 0.
        Assert.Equal(70, data.RankEXP(5));
        Assert.Equal(1000, data.RankEXP(20));
        Assert.Equal(0, data.RankEXP(21));
    }

    [Fact]
    public void StartOnEmptyPlayerPrefsMakesAFreshSave()
    {
        DataManager data = new GameObject("DataManager").AddComponent<DataManager>();

        // Called by hand since no frame runs. On empty prefs the defaults are saved at once, so
        // MaxLevel is already stored.
        data._Start();

        Assert.Equal((1, 1, 1, 0, 0, 1), (data.SaveData.Rank, data.SaveData.ChooseRank, data.SaveData.MaxLevel, data.SaveData.Best, data.SaveData.Coin, data.SaveData.Sound));
        Assert.Equal(1, PlayerPrefs.GetInt("MaxLevel"));
    }
}
