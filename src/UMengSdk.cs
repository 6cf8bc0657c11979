/*
 * Static wrapper that sends game analytics events to a Java class through Unity's Android bridge.
 * The events are level start, fail and finish, payments, purchases, item use and bonuses. Each
 * method does nothing on other platforms. Init stores the Java class and the current Activity in
 * static fields, and every other method reads them. On Android, Init must therefore run before any
 * other call.
 */
using UnityEngine;

public class UMengSdk : MonoBehaviour
{
    static AndroidJavaClass UMeng;
    static AndroidJavaClass unityClass;
    static AndroidJavaObject currActivity;

    /// <summary>
    /// source is passed as the last argument of both Pay overloads.
    /// </summary>
    static int source = 5;

    public static void Init()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");        // 获得类com.unity3d.player.UnityPlayer
            // The Activity is read from UnityPlayer's static currentActivity field and kept,
            // because Init, onResume and onPause pass it to the Java side.
            currActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");  // 获得静态对象currentActivity，当前Activity
            UMeng = new AndroidJavaClass("com.galtatia.u_meng.UMeng");
            UMeng.CallStatic("Init", currActivity, true);
        }
    }

    public static void onResume()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            UMeng.CallStatic("onResume", currActivity);
        }
    }

    public static void onPause()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            UMeng.CallStatic("onPause", currActivity);
        }
    }

    public static void StartLevel(string level)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            UMeng.CallStatic("StartLevel", level);
        }
    }
    public static void FailLevel(string level)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            UMeng.CallStatic("FailLevel", level);
        }
    }
    public static void FinishLevel(string level)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            UMeng.CallStatic("FinishLevel", level);
        }
    }
    /// <summary>
    /// Both Pay overloads call the same Java method name, and the Java overload is chosen by
    /// argument count and types: here three values, and five in the item version.
    /// </summary>
    public static void Pay(double money, double coin)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            UMeng.CallStatic("Pay", money, coin, source);
        }
    }
    public static void Pay(double money, string item, int number, double price)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            UMeng.CallStatic("Pay", money, item, number, price, source);
        }
    }
    /// <summary>
    /// Unlike Pay, Buy and Use send no source value.
    /// </summary>
    public static void Buy(string item, int number, double price)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            UMeng.CallStatic("Buy", item, number, price);
        }
    }
    public static void Use(string item, int number, double price)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            UMeng.CallStatic("Use", item, number, price);
        }
    }
    /// <summary>
    /// Both Bonus overloads set eventId to 1 in their own body before the call.
    /// </summary>
    public static void Bonus(double coin)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            int eventId = 1;		//unity赠送金币
            UMeng.CallStatic("Bonus", coin, eventId);
        }
    }
    public static void Bonus(string item, int number, double price)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            int eventId = 1;		//unity赠送物品
            UMeng.CallStatic("Bonus", item, number, price, eventId);
        }
    }
}
