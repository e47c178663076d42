using UnityEngine;

/// <summary>
/// Opens a URI through an Android ACTION_VIEW intent on the current Unity activity; it relies on
/// Android Java classes, so it works only on Android.
/// </summary>
public static class MarketURIOpen
{
    public static void OpenURI(string url)
    {
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", url);

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject
            ("android.content.Intent", intentClass.GetStatic<string>("ACTION_VIEW"), uriObject);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

}
