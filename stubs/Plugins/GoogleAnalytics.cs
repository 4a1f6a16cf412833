// Stand-in for the Google Analytics plug-in (an analytics service client): no hit leaves the machine,
// each is written to the log with its name and value.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    public string appVersion;

    internal readonly List<string> mHits = new List<string>();

    private void Hit(string hit)
    {
        mHits.Add(hit);
        Debug.Log("Analytics " + appVersion + ": " + hit);
    }

    public void LogScreen(string title) => Hit("screen " + title);

    public void LogEvent(string name, string param) => Hit("event " + name + " = " + param);

    public void LogEventValue(string name, int value) => Hit("event " + name + " = " + value);
}
