using System.Collections.Generic;

public class ElvotixAnalytics
{
    public static List<string> openedURLs = new List<string>();

    /// <summary>
    /// Records the link and counts the visit; the page itself is opened by the platform.
    /// </summary>
    public static void OpenURL(string url)
    {
        openedURLs.Add(url);
        Analytics.Event("Open URL", url);
    }
}
