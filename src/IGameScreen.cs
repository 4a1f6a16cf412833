/*
 * Manages one UI screen built from sub-screens grouped by category, so that at most one sub-screen
 * per category is tracked as showing at a time. Initialise must run before the rest: it finds the
 * main panel, fills the name lookup, links each sub-screen back to this screen and hides it.
 * SetActive(true) then either calls CUIManager.GoBack when reloadHistory is set, or shows the
 * override or initial sub-screens through SetActiveSubScreen. SetActiveSubScreen keeps
 * currentSubScreen in step with what has been faded in. GetSubScreen resolves names through
 * substitutions, which Setup clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IGameScreen : MonoBehaviour
{
    public UIPanel mainPanel;
    /// <summary>
    /// One-shot list that the next SetActive(true) shows in place of initialSubScreens; it is reset
    /// to null afterwards.
    /// </summary>
    internal List<IGameSubScreen> overrideSubScreens;
    /// <summary>
    /// When set, the next SetActive(true) calls GoBack instead of showing sub-screens, and clears
    /// the flag.
    /// </summary>
    internal bool reloadHistory;
    public bool enableZoomCamera;
    public float mfFadeOutTime = -1f;
    public float mfFadeInTime = -1f;

    [Header("Subscreens")] public List<IGameSubScreen> subScreens = new List<IGameSubScreen>();
    public List<IGameSubScreen> initialSubScreens = new List<IGameSubScreen>();
    private IDictionary<string, IGameSubScreen> subScreenLookup = new Dictionary<string, IGameSubScreen>();
    /// <summary>
    /// Active sub-screen per category; a null or empty category is stored under "main".
    /// </summary>
    private IDictionary<string, IGameSubScreen> currentSubScreen = new Dictionary<string, IGameSubScreen>();

    [Header("Camera Settings")] public List<string> enabledRenderEffectCameras = new List<string>();
    /// <summary>
    /// Maps a requested sub-screen name to the name GetSubScreen actually looks up; it is applied
    /// once, not chained.
    /// </summary>
    private IDictionary<string, string> subScreenSubstitutions = new Dictionary<string, string>();

    public virtual float Alpha
    {
        get => mainPanel.alpha;
        set => mainPanel.SetAlphaRecursive(value);
    }

    public virtual void Initialise()
    {
        if (!mainPanel)
        {
            mainPanel = GetComponent<UIPanel>();
            if (!mainPanel)
            {
                // Falls back to the first child's panel; GetChild(0) needs the object to have at
                // least one child.
                mainPanel = transform.GetChild(0).GetComponent<UIPanel>();
                if (!mainPanel)
                    Debug.Log($"{name} has no main panel");
            }
        }

        foreach (IGameSubScreen subScreen in subScreens)
        {
            if (subScreen)
            {
                // Keyed by GameObject name, so of two sub-screens with the same name the later one
                // in the list wins.
                subScreenLookup[subScreen.name] = subScreen;
                // The back-link is set before the sub-screen's own Initialise runs, so that method
                // can already use it.
                subScreen.gameScreen = this;
                subScreen.Initialise();
                subScreen.gameObject.SetActive(false);
            }
            else
            {
                Debug.LogError($"{name} has a missing subscreen.");
            }
        }
    }

    public virtual void Setup()
    {
        ClearSubScreenSubstitutions();
        foreach (IGameSubScreen subScreen in subScreens)
        {
            if (subScreen)
                subScreen.Setup();
        }
    }

    public void RefreshSubScreens()
    {
        foreach (var kvp in currentSubScreen)
        {
            if (kvp.Value)
                kvp.Value.Refresh();
        }
    }

    public virtual void Refresh()
    {
        RefreshSubScreens();
    }

    public virtual void SetActive(bool b)
    {
        NGUITools.SetActive(gameObject, b);
        
        if (b)
        {
            if (reloadHistory)
            {
                reloadHistory = false;
                CUIManager.instance.GoBack();
            }
            else
            {
                if (overrideSubScreens == null)
                    overrideSubScreens = initialSubScreens;
                
                // Passing null fades out and forgets every current sub-screen before the new set
                // is shown.
                SetActiveSubScreen(null);
                // Each one replaces any earlier entry of the same category, so if two share a
                // category the last one is left showing.
                foreach (IGameSubScreen subScreen in overrideSubScreens)
                {
                    SetActiveSubScreen(subScreen);
                }
                overrideSubScreens = null;
            }
        }
        else
        {
            UITooltip.ShowText(null);
        }
    }

    public virtual void SetActiveSubScreen(IGameSubScreen subScreen)
    {
        if (subScreen != null)
        {
            string category = subScreen.category;
            if (string.IsNullOrEmpty(category))
                category = "main";

            if (currentSubScreen.ContainsKey(category) && currentSubScreen[category])
            {
                // Already showing in this category: no fade out and back in.
                if (currentSubScreen[category] == subScreen)
                    return;
                currentSubScreen[category].FadeOut();
            }

            subScreen.FadeIn();
            currentSubScreen[category] = subScreen;
        }
        else
        {
            foreach (var kvp in currentSubScreen)
            {
                if (kvp.Value)
                    kvp.Value.FadeOut();
            }
            currentSubScreen.Clear();
        }
    }

    public virtual void HideSubScreen(string category)
    {
        if (string.IsNullOrEmpty(category))
            category = "main";

        if (currentSubScreen.ContainsKey(category) && currentSubScreen[category])
        {
            currentSubScreen[category].FadeOut();
            currentSubScreen.Remove(category);
        }
    }

    public virtual IGameSubScreen GetActiveSubScreen(string category)
    {
        if (string.IsNullOrEmpty(category))
            category = "main";

        if (currentSubScreen.ContainsKey(category))
            return currentSubScreen[category];

        return null;
    }

    public IGameSubScreen GetActiveSubScreen()
    {
        // Returns the first entry the dictionary enumerates; First throws
        // InvalidOperationException when no sub-screen is active.
        return currentSubScreen.First().Value;
    }

    public virtual void ShowInitialSubScreen()
    {
        foreach (IGameSubScreen subScreen in subScreens)
        {
            if (subScreen)
            {
                if (initialSubScreens.Contains(subScreen))
                {
                    SetActiveSubScreen(subScreen);
                }
                else
                {
                    // Sub-screens not in the initial list are deactivated directly, without
                    // FadeOut.
                    subScreen.SetActive(false);
                }
            }
            else
            {
                Debug.LogError($"{name} has a missing subscreen.");
            }
        }
    }

    public virtual IGameSubScreen GetSubScreen(string name)
    {
        // Example: after AddSubScreenSubstitution("A", "B"), GetSubScreen("A") returns the
        // sub-screen named "B", or null if there is none.
        if (subScreenSubstitutions.ContainsKey(name))
            name = subScreenSubstitutions[name];

        if (subScreenLookup.ContainsKey(name))
            return subScreenLookup[name];

        return null;
    }

    public void AddSubScreenSubstitution(string screen1, string screen2)
    {
        subScreenSubstitutions[screen1] = screen2;
    }

    public void ClearSubScreenSubstitutions()
    {
        subScreenSubstitutions.Clear();
    }

    public void HideAllSubScreens()
    {
        // Keys are copied first because HideSubScreen removes entries, and removing from a
        // Dictionary while enumerating it throws.
        List<string> categories = new List<string>(currentSubScreen.Keys);
        foreach (string category in categories)
        {
            HideSubScreen(category);
        }
    }

    public void DestroySelf()
    {
        DestroyImmediate(gameObject);
    }
}
