/*
 * Opens a URL on Android through JNI wrappers. The string is parsed into an android.net.Uri and
 * wrapped in an ACTION_VIEW Intent. The Intent is started from Unity's current activity. The using
 * declarations dispose each Java reference when the method returns.
 */
using UnityEngine;

public static class MarketURIOpen
{
    public static void OpenURI(string url)
    {
        using AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        using AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", url);

        using AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        using AndroidJavaObject intentObject = new AndroidJavaObject
            ("android.content.Intent", intentClass.GetStatic<string>("ACTION_VIEW"), uriObject);

        using AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // The system picks the handler for the URI, such as a store app for a market link.
        currentActivity.Call("startActivity", intentObject);
    }

}
