/*
 * Holds inspector-tuned gameplay values, a lookup of mission data strings and the player's saved
 * progress. _Start is not a Unity message, so it runs only when called. It copies each child
 * MissionDataPrefab's name and content into MissionDataDic, destroys those children, then loads
 * progress from PlayerPrefs into SaveData. SaveSaveData writes the same five keys back.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Static handle to the most recently awakened instance, set in Awake.
    /// </summary>
    public static DataManager _inst;

    [Header("【======以下数据可在运行中随时修改======】")]

    [Header("【射击间隔】炮台射击炮弹的时间间隔")]
    public float CannonShootInterval;
    [Header("【炮弹接触碰撞体时获得额外力】")]
    public float CannonBallCollisionGetForce;
    [Header("【炮弹最大力度】")]
    public float CannonBallPowerMax;
    [Header("【炮弹最小力度】")]
    public float CannonBallPowerMin;

    [Header("【通知内容】")]
    public List<string> NoticeContent;
    [Header("【通知小时】")]
    public int NoticeHour;
    [Header("【通知分钟】")]
    public int NoticeMinute;
    [Header("【通知秒数】")]
    public int NoticeSecond;

    [Header("【插屏CD】")]
    public int AdsCDTime;


    /// <summary>
    /// Null until _Start has run LoadSaveData.
    /// </summary>
    public SaveData SaveData;

    /// <summary>
    /// Keyed by child object name; two children with the same name make Dictionary.Add throw during
    /// _Start.
    /// </summary>
    public Dictionary<string, string> MissionDataDic = new Dictionary<string, string>();
    void Awake()
    {
        _inst = this;
    }

    public void ClearChild(GameObject ga)
    {
        var childs = ga.GetComponentsInChildren<Transform>();
        for (int i = 0; i < childs.Length; i++)
        {
            if (childs[i] != ga.transform)
            {
                Destroy(childs[i].gameObject);
            }
        }
    }

    public void _Start()
    {
        var childs = GetComponentsInChildren<MissionDataPrefab>();
        for (int i = 0; i < childs.Length; i++)
        {
            MissionDataDic.Add(childs[i].name, childs[i].MissionDataContent);
        }

        // The content strings are copied first; ClearChild then destroys every active descendant
        // of this object at the end of the frame.
        ClearChild(gameObject);
        LoadSaveData();
    }

    void LoadSaveData()
    {
        SaveData = new SaveData();
        // PlayerPrefs.GetInt returns 0 for a missing key, so on a first run every field reads 0.
        SaveData.Best = PlayerPrefs.GetInt("Best");
        SaveData.Rank = PlayerPrefs.GetInt("Rank");
        SaveData.ChooseRank = PlayerPrefs.GetInt("ChooseRank");
        SaveData.Coin = PlayerPrefs.GetInt("Coin");
        SaveData.MaxLevel = PlayerPrefs.GetInt("MaxLevel");

        // Rank, ChooseRank and MaxLevel are raised to at least 1, so a new player starts at 1,
        // while Best and Coin may stay 0.
        SaveData.Rank = Mathf.Max(1,SaveData.Rank);
        SaveData.ChooseRank = Mathf.Max(1, SaveData.ChooseRank);
        SaveData.MaxLevel = Mathf.Max(1, SaveData.MaxLevel);

        // Sound is always set to 1 and is not one of the stored keys.
        SaveData.Sound = 1;
        // Writing back at once stores the clamped defaults.
        SaveSaveData();
    }

    public void SaveSaveData()
    {
        PlayerPrefs.SetInt("Best", SaveData.Best);
        PlayerPrefs.SetInt("Rank", SaveData.Rank);
        PlayerPrefs.SetInt("ChooseRank", SaveData.ChooseRank);
        PlayerPrefs.SetInt("Coin", SaveData.Coin);
        PlayerPrefs.SetInt("MaxLevel", SaveData.MaxLevel);
    }

    /// <summary>
    /// Looks up the experience for ranks 1 to 20 in a fixed table, e.g. rank 5 gives 70 and ranks
    /// 15 to 20 give 1000. Any other rank, including 0 or 21, gives 0.
    /// </summary>
    public int RankEXP(int rank)
    {
        int exp = 0;
        switch (rank)
        {
            case 1:
                exp = 20;
                break;
            case 2:
                exp = 30;
                break;
            case 3:
                exp = 40;
                break;
            case 4:
                exp = 50;
                break;
            case 5:
                exp = 70;
                break;
            case 6:
                exp = 90;
                break;
            case 7:
                exp = 110;
                break;
            case 8:
                exp = 130;
                break;
            case 9:
                exp = 170;
                break;
            case 10:
                exp = 190;
                break;
            case 11:
                exp = 210;
                break;
            case 12:
                exp = 230;
                break;
            case 13:
                exp = 250;
                break;
            case 14:
                exp = 500;
                break;
            case 15:
                exp = 1000;
                break;
            case 16:
                exp = 1000;
                break;
            case 17:
                exp = 1000;
                break;
            case 18:
                exp = 1000;
                break;
            case 19:
                exp = 1000;
                break;
            case 20:
                exp = 1000;
                break;
        }

        return exp;
    }
}


/// <summary>
/// Plain holder for progress values; every field except Sound is loaded and saved by DataManager
/// under a PlayerPrefs key of the same name.
/// </summary>
public class SaveData
{
    public int Best;
    public int Rank; //段位
    public int ChooseRank;
    public int Sound; // 1声音，0无声音

    public int Coin;
    public int MaxLevel;
}
