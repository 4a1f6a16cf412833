using System.Collections.Generic;
using UnityEngine;

public class ElvotixAnalytics
{
    public static List<string> openedURLs = new List<string>();

    /// <summary>
    /// Hands the link to the platform's browser; here it is recorded and logged.
    /// </summary>
    public static void OpenURL(string url)
    {
        openedURLs.Add(url);
        Debug.Log("Open URL: " + url);
    }
}
