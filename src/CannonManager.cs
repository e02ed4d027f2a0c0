using UnityEngine;

/// <summary>
/// The cannon's state and shots for the level that CreateMission builds, and the coins picked up
/// in the current big level.
/// </summary>
public class CannonManager : MonoBehaviour
{
    public static CannonManager _inst;

    public CannonState NowCannonState;
    public int CannonNumber;
    public int ShootNumber;
    public int EX;

    void Awake()
    {
        _inst = this;
    }

    /// <summary>
    /// Readies the cannon with the level's shots, once CreateMission has built the level.
    /// </summary>
    public void _Start()
    {
        CannonNumber = Game_Manager._inst.CannonBallNumber;
        ShootNumber = Game_Manager._inst.CannonBallNumber;
    }

    public void NewEX()
    {
        EX = 0;
    }

    public void GetCoin(bool Big, GameObject ga)
    {
        EX += Big ? 2 : 1;
        Destroy(ga);
    }
}
