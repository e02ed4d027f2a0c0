using UnityEngine;

/// <summary>
/// Nothing here sells ad removal, so isNoAds stays false; only a test sets it.
/// </summary>
public class PurchaseManager : MonoBehaviour
{
    public static bool isNoAds = false;
}
