/*
 * Each static method creates a new Java object for the app's main activity class, calls one method
 * on it and then disposes the handle.
 */
using UnityEngine;

public class TestAndroidBridge : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public static void callAndroid()
    {
        AndroidJavaObject pluginClass = new
        AndroidJavaObject("block.ballz.bounce.tap.games.MainActivity");

        string testData = pluginClass.Call<string>("test");
        Debug.Log("callAndroid:::"+testData);
        pluginClass.Dispose();
    }

    public static void androidNotification(int time, string title, string content,bool repeat)
    {
        AndroidJavaObject pluginClass = new
        AndroidJavaObject("block.ballz.bounce.tap.games.MainActivity");
        // Arguments go in the order repeat, time, title, content.
        pluginClass.Call("setReminder", new object[] { repeat, time, title, content });
        pluginClass.Dispose();
    }

}
