using UnityEngine;

/// <summary>
/// No members beyond an empty constructor.
/// </summary>
public class GravityController : MonoBehaviour
{
    public GravityController()
    {
    }
}
