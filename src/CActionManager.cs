/*
 * Maps named input actions to two keyboard keys and four controller actions, and each frame passes
 * press, hold and release phases to registered listeners. Awake fills six lookup maps from the
 * parallel inspector lists, and saved PlayerPrefs bindings override the first four slots;
 * ActionReplace and ResetToDefaultActions change the bindings later. Each action's listeners stay
 * sorted by priority, and only the first whose GameObject is active in the hierarchy receives a
 * phase. INPUT_ACCEPT and INPUT_GOBACK are created with empty bindings and are also fired by mouse
 * double clicks or controller buttons, timed through the click-time fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CActionManager : MonoBehaviour
{
	/// <summary>
	/// START comes on the frame a binding goes down, CONTINUE on each frame it is held, and STOP on
	/// the frame it is released.
	/// </summary>
	public enum ActionType
	{
		START,
		CONTINUE,
		STOP
	}

	public enum Context
	{
		Global,
		Local0,
		Local1,
		Local2,
		Local3,
	}

	/// <summary>
	/// Pairs a callback with the GameObject that gates it: the callback is considered only while
	/// that object is active in the hierarchy.
	/// </summary>
	private class ActionDelegate
	{
		public Action<ActionType> callback;

		public GameObject gameObject;

		/// <summary>
		/// Higher values are tried first, following the sort in AddListener.
		/// </summary>
		public int priority;

		public ActionDelegate(Action<ActionType> c, GameObject g, int p)
		{
			callback = c;
			gameObject = g;
			priority = p;
		}
	}

	public List<string> mActionLoc = new List<string>();

    /// <summary>
    /// Action names; entry i is bound by entry i of mActions1 through mActions6, so those six lists
    /// must be at least as long as this one or Awake throws.
    /// </summary>
    public List<string> mAction = new List<string>();

    public List<Context> mActionContext = new List<Context>();

    public List<KeyCode> mActions1 = new List<KeyCode>();

    public List<KeyCode> mActions2 = new List<KeyCode>();

    /// <summary>
    /// Default controller actions; saved values can override mActions3 and mActions4, while
    /// mActions5 and mActions6 are always used as set.
    /// </summary>
    public List<ESteamControllerDigitalAction> mActions3 = new List<ESteamControllerDigitalAction>();

    public List<ESteamControllerDigitalAction> mActions4 = new List<ESteamControllerDigitalAction>();

    public List<ESteamControllerDigitalAction> mActions5 = new List<ESteamControllerDigitalAction>();

    public List<ESteamControllerDigitalAction> mActions6 = new List<ESteamControllerDigitalAction>();

    /// <summary>
    /// Listeners for each action name, kept in descending priority order.
    /// </summary>
    private Dictionary<string, List<ActionDelegate>> delegates = new Dictionary<string, List<ActionDelegate>>();

    /// <summary>
    /// Current bindings by action name. Maps 1 and 2 hold keys and maps 3 to 6 hold controller
    /// actions; ActionCreate fills all six together, so a name is in all of them or in none.
    /// </summary>
    private Dictionary<string, KeyCode> mActionMap1;

    private Dictionary<string, KeyCode> mActionMap2;

    private Dictionary<string, ESteamControllerDigitalAction> mActionMap3;

    private Dictionary<string, ESteamControllerDigitalAction> mActionMap4;

    private Dictionary<string, ESteamControllerDigitalAction> mActionMap5;

    private Dictionary<string, ESteamControllerDigitalAction> mActionMap6;

    public static CActionManager instance;

    /// <summary>
    /// Time of the last single right or left click, or -1 after a double click or ClearDoubleClick;
    /// with -1 the gap is Time.time + 1, which is above the threshold, so the next click starts a
    /// new pair.
    /// </summary>
    private float rightClickTime;

    private float leftClickTime;

    /// <summary>
    /// Two clicks closer together than this many seconds make a double click.
    /// </summary>
    public const float DOUBLE_CLICK_THRESHOLD = 0.3f;

    /// <summary>
    /// Short display names for a few keys; FriendlyName falls back to the enum name, so Alpha1
    /// shows as "1" and Space as "Space".
    /// </summary>
    public static Dictionary<KeyCode, string> KeyCodeNames = new Dictionary<KeyCode, string>
    {
        { KeyCode.Alpha1, "1" },
        { KeyCode.Alpha2, "2" },
        { KeyCode.Alpha3, "3" },
        { KeyCode.Alpha4, "4" },
        { KeyCode.Escape, "Esc" },
        { KeyCode.LeftArrow, "Left" },
        { KeyCode.RightArrow, "Right" }
    };

    /// <summary>
    /// Sets the static instance, then creates the two click-driven actions before the
    /// inspector-listed ones. A name listed twice, or a listed name equal to INPUT_ACCEPT or
    /// INPUT_GOBACK, makes the dictionary Add in ActionCreate throw.
    /// </summary>
    private void Awake()
    {
        instance = this;
        mActionMap1 = new Dictionary<string, KeyCode>();
        mActionMap2 = new Dictionary<string, KeyCode>();
        mActionMap3 = new Dictionary<string, ESteamControllerDigitalAction>();
        mActionMap4 = new Dictionary<string, ESteamControllerDigitalAction>();
        mActionMap5 = new Dictionary<string, ESteamControllerDigitalAction>();
        mActionMap6 = new Dictionary<string, ESteamControllerDigitalAction>();

        ActionCreate("INPUT_ACCEPT", KeyCode.None, KeyCode.None, ESteamControllerDigitalAction.none, ESteamControllerDigitalAction.none, ESteamControllerDigitalAction.none, ESteamControllerDigitalAction.none);
        ActionCreate("INPUT_GOBACK", KeyCode.None, KeyCode.None, ESteamControllerDigitalAction.none, ESteamControllerDigitalAction.none, ESteamControllerDigitalAction.none, ESteamControllerDigitalAction.none);

        for (int i = 0; i < mAction.Count; i++)
        {
            ActionCreate(mAction[i], mActions1[i], mActions2[i], mActions3[i], mActions4[i], mActions5[i], mActions6[i]);
        }
    }

    public static string FriendlyName(KeyCode key)
    {
        if (KeyCodeNames.ContainsKey(key))
        {
            return KeyCodeNames[key];
        }
        return key.ToString();
    }

    /// <summary>
    /// A second registration of the same callback and GameObject pair is ignored, so its priority
    /// cannot be changed by adding it again.
    /// </summary>
    public void AddListener(string actionName, Action<ActionType> func, GameObject ob, int priority = 0)
    {
        if (!delegates.ContainsKey(actionName))
        {
            delegates[actionName] = new List<ActionDelegate>();
        }
        for (int i = 0; i < delegates[actionName].Count; i++)
        {
            ActionDelegate actionDelegate = delegates[actionName][i];
            if (actionDelegate.callback == func && ob == actionDelegate.gameObject)
            {
                return;
            }
        }
        delegates[actionName].Add(new ActionDelegate(func, ob, priority));
        // The list is sorted again on each add; List.Sort is not stable, so listeners with equal
        // priority have no guaranteed order.
        delegates[actionName].Sort((ActionDelegate a, ActionDelegate b) => b.priority.CompareTo(a.priority));
    }

    /// <summary>
    /// Removes only the first matching entry and leaves the list in place even when empty, so
    /// Update keeps polling the action.
    /// </summary>
    public void RemoveListener(string actionName, Action<ActionType> func, GameObject ob)
    {
        if (!delegates.ContainsKey(actionName))
        {
            return;
        }
        for (int i = 0; i < delegates[actionName].Count; i++)
        {
            ActionDelegate actionDelegate = delegates[actionName][i];
            if (actionDelegate.callback == func && ob == actionDelegate.gameObject)
            {
                delegates[actionName].Remove(actionDelegate);
                return;
            }
        }
    }

    /// <summary>
    /// Drops any pending first click, so the next click on either mouse button cannot complete a
    /// double click.
    /// </summary>
    public void ClearDoubleClick()
    {
        leftClickTime = -1f;
        rightClickTime = -1f;
    }

    public void Update()
    {
        if (delegates.ContainsKey("INPUT_GOBACK"))
        {
            // A controller back release fires INPUT_GOBACK at once, while a right mouse release
            // needs a second release within the threshold.
            bool controllerBack = CSteamControllerManager.instance.GetActionUp(ESteamControllerDigitalAction.main_back_deselect);
            if (Input.GetMouseButtonUp(1) | controllerBack)
            {
                // Releases at 5.00 and 5.20 seconds: the first stores 5.00, the second sees 0.20 <
                // 0.3 and fires, and the reset to -1 makes a third release at 5.35 start a new
                // pair.
                if (Time.time - rightClickTime < DOUBLE_CLICK_THRESHOLD | controllerBack)
                {
                    rightClickTime = -1f;
                    List<ActionDelegate> list = delegates["INPUT_GOBACK"];
                    for (int i = 0; i < list.Count; i++)
                    {
                        // The break hands the event only to the highest-priority listener whose
                        // object is active; lower ones never see it.
                        ActionDelegate actionDelegate = list[i];
                        if (actionDelegate.gameObject.activeInHierarchy)
                        {
                            actionDelegate.callback(ActionType.START);
                            break;
                        }
                    }
                }
                else
                {
                    rightClickTime = Time.time;
                }
            }
        }
        // Nothing is counted while UICamera reports a hovered object, so clicks on widgets don't
        // add up to an accept. Unlike go-back, a controller select must also come twice within the
        // threshold.
        if (delegates.ContainsKey("INPUT_ACCEPT") && (Input.GetMouseButtonUp(0) || CSteamControllerManager.instance.GetActionUp(CSteamControllerManager.instance.currentSelectAction)) && !UICamera.hoveredObject)
        {
            if (Time.time - leftClickTime < DOUBLE_CLICK_THRESHOLD)
            {
                leftClickTime = -1f;
                List<ActionDelegate> list = delegates["INPUT_ACCEPT"];
                for (int i = 0; i < list.Count; i++)
                {
                    ActionDelegate actionDelegate = list[i];
                    if (actionDelegate.gameObject.activeInHierarchy)
                    {
                        actionDelegate.callback(ActionType.START);
                        break;
                    }
                }
            }
            else
            {
                leftClickTime = Time.time;
            }
        }
        // Each registered action is checked every frame for its press, hold and release phases.
        // Any name without a mapping makes the lookups throw. A copy is walked, so a callback may
        // add a listener for a new action.
        foreach (KeyValuePair<string, List<ActionDelegate>> listeners in new List<KeyValuePair<string, List<ActionDelegate>>>(delegates))
        {
            // On the press frame both the down and the held checks are true, so a listener gets
            // START followed by CONTINUE in the same frame.
            if (ActionStart(listeners.Key))
            {
                for (int i = 0; i < listeners.Value.Count; i++)
                {
                    ActionDelegate actionDelegate = listeners.Value[i];
                    if (actionDelegate.gameObject.activeInHierarchy)
                    {
                        actionDelegate.callback(ActionType.START);
                        break;
                    }
                }
            }
            if (ActionContinue(listeners.Key))
            {
                for (int i = 0; i < listeners.Value.Count; i++)
                {
                    ActionDelegate actionDelegate = listeners.Value[i];
                    if (actionDelegate.gameObject.activeInHierarchy)
                    {
                        actionDelegate.callback(ActionType.CONTINUE);
                        break;
                    }
                }
            }
            // STOP goes to whichever listener is active now, which need not be the one that
            // received START.
            if (!ActionStop(listeners.Key))
            {
                continue;
            }
            for (int i = 0; i < listeners.Value.Count; i++)
            {
                ActionDelegate actionDelegate = listeners.Value[i];
                if (actionDelegate.gameObject.activeInHierarchy)
                {
                    actionDelegate.callback(ActionType.STOP);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Enum.Parse throws on a saved string that is not a member name. Only the keyboard slots are
    /// written back here, so the _2 and _3 entries exist only after ActionReplace has stored a
    /// controller binding.
    /// </summary>
    public void ActionCreate(string actionName, KeyCode key1, KeyCode key2, ESteamControllerDigitalAction key3, ESteamControllerDigitalAction key4, ESteamControllerDigitalAction key5, ESteamControllerDigitalAction key6)
    {
        // Saved keyboard bindings under "_0" and "_1", and saved controller bindings under "_2"
        // and "_3", override the given defaults.
        string savedKey1 = PlayerPrefs.GetString(actionName + "_0");
        string savedKey2 = PlayerPrefs.GetString(actionName + "_1");
        string savedKey3 = PlayerPrefs.GetString(actionName + "_2");
        string savedKey4 = PlayerPrefs.GetString(actionName + "_3");
        if (!string.IsNullOrEmpty(savedKey1))
        {
            key1 = (KeyCode)Enum.Parse(typeof(KeyCode), savedKey1);
        }
        if (!string.IsNullOrEmpty(savedKey2))
        {
            key2 = (KeyCode)Enum.Parse(typeof(KeyCode), savedKey2);
        }
        if (!string.IsNullOrEmpty(savedKey3))
        {
            key3 = (ESteamControllerDigitalAction)Enum.Parse(typeof(ESteamControllerDigitalAction), savedKey3);
        }
        if (!string.IsNullOrEmpty(savedKey4))
        {
            key4 = (ESteamControllerDigitalAction)Enum.Parse(typeof(ESteamControllerDigitalAction), savedKey4);
        }
        // Add throws on a name already present, so this runs only on fresh or cleared maps.
        mActionMap1.Add(actionName, key1);
        mActionMap2.Add(actionName, key2);
        mActionMap3.Add(actionName, key3);
        mActionMap4.Add(actionName, key4);
        mActionMap5.Add(actionName, key5);
        mActionMap6.Add(actionName, key6);
        PlayerPrefs.SetString(actionName + "_0", key1.ToString());
        PlayerPrefs.SetString(actionName + "_1", key2.ToString());
    }

    /// <summary>
    /// Stores the key under _0 for the primary slot or _1 for the secondary one, the same keys
    /// ActionCreate reads on the next start.
    /// </summary>
    public void ActionReplace(string actionName, KeyCode key, bool isPrimary)
    {
        if (isPrimary)
        {
            mActionMap1[actionName] = key;
        }
        else
        {
            mActionMap2[actionName] = key;
        }
        PlayerPrefs.SetString(actionName + "_" + (isPrimary ? "0" : "1"), key.ToString());
    }

    /// <summary>
    /// Controller counterpart, stored under _2 or _3; only the first two controller slots can be
    /// rebound.
    /// </summary>
    public void ActionReplace(string actionName, ESteamControllerDigitalAction key, bool isPrimary)
    {
        if (isPrimary)
        {
            mActionMap3[actionName] = key;
        }
        else
        {
            mActionMap4[actionName] = key;
        }
        PlayerPrefs.SetString(actionName + "_" + (isPrimary ? "2" : "3"), key.ToString());
    }

    /// <summary>
    /// Rebuilds only the bindings, and listeners in delegates stay registered. The maps are cleared
    /// first so that ActionCreate's Add calls don't collide with existing names.
    /// </summary>
    public void ResetToDefaultActions()
    {
        DeletePlayerPrefs();
        mActionMap1.Clear();
        mActionMap2.Clear();
        mActionMap3.Clear();
        mActionMap4.Clear();
        mActionMap5.Clear();
        mActionMap6.Clear();
        ActionCreate("INPUT_ACCEPT", KeyCode.None, KeyCode.None, ESteamControllerDigitalAction.none, ESteamControllerDigitalAction.none, ESteamControllerDigitalAction.none, ESteamControllerDigitalAction.none);
        ActionCreate("INPUT_GOBACK", KeyCode.None, KeyCode.None, ESteamControllerDigitalAction.none, ESteamControllerDigitalAction.none, ESteamControllerDigitalAction.none, ESteamControllerDigitalAction.none);
        for (int i = 0; i < mAction.Count; i++)
        {
            ActionCreate(mAction[i], mActions1[i], mActions2[i], mActions3[i], mActions4[i], mActions5[i], mActions6[i]);
        }
    }

    public void DeletePlayerPrefs()
    {
        foreach (string item in mAction)
        {
            PlayerPrefs.DeleteKey(item + "_0");
            PlayerPrefs.DeleteKey(item + "_1");
            PlayerPrefs.DeleteKey(item + "_2");
            PlayerPrefs.DeleteKey(item + "_3");
            PlayerPrefs.DeleteKey(item + "_4");
            PlayerPrefs.DeleteKey(item + "_5");
        }
        // Writes the deletions out immediately rather than leaving them to a later save.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// This check and the two after it are true when any of the six bindings is in that phase this
    /// frame, and false while this component is disabled. An action name missing from the maps
    /// throws KeyNotFoundException.
    /// </summary>
    public bool ActionStart(string actionName)
    {
        if (!enabled)
        {
            return false;
        }
        return Input.GetKeyDown(mActionMap1[actionName]) || Input.GetKeyDown(mActionMap2[actionName]) || CSteamControllerManager.instance.GetActionDown(mActionMap3[actionName]) || CSteamControllerManager.instance.GetActionDown(mActionMap4[actionName]) || CSteamControllerManager.instance.GetActionDown(mActionMap5[actionName]) || CSteamControllerManager.instance.GetActionDown(mActionMap6[actionName]);
    }

    public bool ActionContinue(string actionName)
    {
        if (!enabled)
        {
            return false;
        }
        return Input.GetKey(mActionMap1[actionName]) || Input.GetKey(mActionMap2[actionName]) || CSteamControllerManager.instance.GetAction(mActionMap3[actionName]) || CSteamControllerManager.instance.GetAction(mActionMap4[actionName]) || CSteamControllerManager.instance.GetAction(mActionMap5[actionName]) || CSteamControllerManager.instance.GetAction(mActionMap6[actionName]);
    }

    public bool ActionStop(string actionName)
    {
        if (!enabled)
        {
            return false;
        }
        return Input.GetKeyUp(mActionMap1[actionName]) || Input.GetKeyUp(mActionMap2[actionName]) || CSteamControllerManager.instance.GetActionUp(mActionMap3[actionName]) || CSteamControllerManager.instance.GetActionUp(mActionMap4[actionName]) || CSteamControllerManager.instance.GetActionUp(mActionMap5[actionName]) || CSteamControllerManager.instance.GetActionUp(mActionMap6[actionName]);
    }

    /// <summary>
    /// Returns the primary key, or the secondary one when secondary is set or the name has no
    /// primary entry; an unknown name gives KeyCode.None.
    /// </summary>
    public KeyCode ActionGetKey(string actionName, bool secondary = false)
    {
        if (mActionMap1.ContainsKey(actionName) && !secondary)
        {
            return mActionMap1[actionName];
        }
        if (mActionMap2.ContainsKey(actionName))
        {
            return mActionMap2[actionName];
        }
        return KeyCode.None;
    }

    /// <summary>
    /// Same fallback through the controller maps: for a name made by ActionCreate, secondary
    /// returns map 4, and maps 5 and 6 are reached only when the earlier maps lack the name.
    /// </summary>
    public ESteamControllerDigitalAction ActionGetController(string actionName, bool secondary = false)
    {
        if (mActionMap3.ContainsKey(actionName) && !secondary)
        {
            return mActionMap3[actionName];
        }
        if (mActionMap4.ContainsKey(actionName))
        {
            return mActionMap4[actionName];
        }
        if (mActionMap5.ContainsKey(actionName))
        {
            return mActionMap5[actionName];
        }
        if (mActionMap6.ContainsKey(actionName))
        {
            return mActionMap6[actionName];
        }
        return ESteamControllerDigitalAction.none;
    }

    /// <summary>
    /// This method and the five after it list one map's bindings in mAction order, so index i
    /// matches mAction[i]; INPUT_ACCEPT and INPUT_GOBACK are not included.
    /// </summary>
    public List<KeyCode> ActionMap1KeyCodes()
    {
        List<KeyCode> list = new List<KeyCode>();
        foreach (string item in mAction)
        {
            list.Add(mActionMap1[item]);
        }
        return list;
    }

    public List<KeyCode> ActionMap2KeyCodes()
    {
        List<KeyCode> list = new List<KeyCode>();
        foreach (string item in mAction)
        {
            list.Add(mActionMap2[item]);
        }
        return list;
    }

    public List<ESteamControllerDigitalAction> ActionMap3KeyCodes()
    {
        List<ESteamControllerDigitalAction> list = new List<ESteamControllerDigitalAction>();
        foreach (string item in mAction)
        {
            list.Add(mActionMap3[item]);
        }
        return list;
    }

    public List<ESteamControllerDigitalAction> ActionMap4KeyCodes()
    {
        List<ESteamControllerDigitalAction> list = new List<ESteamControllerDigitalAction>();
        foreach (string item in mAction)
        {
            list.Add(mActionMap4[item]);
        }
        return list;
    }

    public List<ESteamControllerDigitalAction> ActionMap5KeyCodes()
    {
        List<ESteamControllerDigitalAction> list = new List<ESteamControllerDigitalAction>();
        foreach (string item in mAction)
        {
            list.Add(mActionMap5[item]);
        }
        return list;
    }

    public List<ESteamControllerDigitalAction> ActionMap6KeyCodes()
    {
        List<ESteamControllerDigitalAction> list = new List<ESteamControllerDigitalAction>();
        foreach (string item in mAction)
        {
            list.Add(mActionMap6[item]);
        }
        return list;
    }
}
