/*
 * Keeps a static handle to the analytics component and forwards screen views and events to its
 * GoogleAnalytics field, putting a platform tag set in Awake before each name. Awake also logs a
 * summary of the hardware and OS. The static Event overloads read the static instance, so they can
 * only be called after Awake has run.
 */
using UnityEngine;

public class Analytics : MonoBehaviour
{
	public static Analytics instance;

    public GoogleAnalytics ga;
	static string os;

	void Awake()
	{
		instance = this;
		ga.appVersion = COptionsManager.instance.version;

        string str = "Plague Inc. Evolved Version " + COptionsManager.instance.version + "\n";
	    str += "OS: " + SystemInfo.operatingSystem + "\n";
	    str += "Processor: " + SystemInfo.processorType + " Count: " + SystemInfo.processorCount + "\n";
	    str += "Graphics: " + SystemInfo.graphicsDeviceID + "/" + SystemInfo.graphicsDeviceName + "/" + SystemInfo.graphicsDeviceVendor + "/" + SystemInfo.graphicsDeviceVersion + "/" + SystemInfo.graphicsMemorySize + " Shader: " + SystemInfo.graphicsShaderLevel + "\n";
	    str += "Memory: system - " + SystemInfo.systemMemorySize + " graphics - " + SystemInfo.graphicsMemorySize + "\n";

	    Debug.Log("System Info:\n" + str);

		os = "PC";
	}

	public static void Event(string name, bool addOS = true)
	{
		// With os set to "PC", a screen named MainMenu is sent as "PC MainMenu".
		instance.ga.LogScreen(os + " " + name);
	}

	public static void Event(string name, string param, bool addOS = true)
	{
		instance.ga.LogEvent(os + " " + name, param);
	}

	public static void Event(string name, int val, bool addOS = true)
	{
		instance.ga.LogEventValue(os + " " + name, val);
	}

}
