/*
 * Schedules a local notification through the Android bridge, passing the time of day as seconds
 * since midnight. The seconds argument is dropped, so 20:30 gives 73800.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class LocalNotificationManager : MonoBehaviour
{
    public static LocalNotificationManager _inst;

    public void SetNotificationMessage(string message, int hour, int minute, int second, bool isRepeatDay)
    {
        // Calls the bridge's test method first, which only logs its reply.
        TestAndroidBridge.callAndroid();
        TestAndroidBridge.androidNotification(hour * 60 * 60 + minute * 60, "Shoot balls!", message, isRepeatDay);
    }

    public void NotificationMessage(string message, System.DateTime newDate, bool isRepeatDay)
    {
        SetNotificationMessage(message, newDate.Hour, newDate.Minute, newDate.Second, isRepeatDay);
    }

    void Awake()
    {
        _inst = this;

        CleanNotification();
    }

    void CleanNotification()
    {
        Debug.Log("clear notification");
    }

}
