using UnityEngine;

/// <summary>
/// Destroys its GameObject once the time set by SetTime has passed, in scaled seconds.
/// </summary>
public class AutoDestory : MonoBehaviour
{
    float LeftTime;

    public void SetTime(float time)
    {
        LeftTime = time;
    }

    void Update()
    {
        LeftTime -= Time.deltaTime;
        if (LeftTime <= 0)
        {
            Destroy(gameObject);
        }
    }
}
