using UnityEngine;

/// <summary>
/// One level's data line; the GameObject's name is the level's name, e.g. "1_1".
/// </summary>
public class MissionDataPrefab : MonoBehaviour
{
    public string MissionDataContent;
}
