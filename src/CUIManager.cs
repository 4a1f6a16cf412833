/*
 * Screens are looked up by name in screens. Showing one hides the previous screen, runs the new
 * one's Setup, shows it and passes it to the controller manager. A breadcrumb records the active
 * screen and the sub-screens whose objects are active; GoBack pops the newest one and either
 * switches to its screen with those sub-screens as overrides or, on the same screen, shows them
 * again. Overlays are checked by name and active state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Switches between the game's screens and their sub-screens, and keeps the breadcrumbs that Back
/// returns to.
/// </summary>
public class CUIManager : MonoBehaviour
{
    private class Breadcrumb
    {
        public IGameScreen screen;
        public List<IGameSubScreen> subScreens;
    }

    public static CUIManager instance;

    public List<IGameScreen> screens = new List<IGameScreen>();

    public List<CGameOverlay> overlays = new List<CGameOverlay>();

    public string multiplayerPauseScreen = "MPPauseScreen";

    public IGameScreen activeScreen;

    /// <summary>
    /// The newest breadcrumb is on top.
    /// </summary>
    private Stack<Breadcrumb> breadcrumbs = new Stack<Breadcrumb>();

    private void Awake()
    {
        instance = this;
    }

    public bool IsHovering()
    {
        return UICamera.hoveredObject != null;
    }

    public GameObject GetHover()
    {
        return UICamera.hoveredObject;
    }

    public void OpenMultiplayerPauseScreen(bool saveBreadcrumb)
    {
        SetActiveScreen(GetScreen(multiplayerPauseScreen), -1f, -1f, null, saveBreadcrumb);
    }

    public void SaveBreadcrumbCurrent()
    {
        if (activeScreen == null)
            return;
        var current = new List<IGameSubScreen>();
        foreach (IGameSubScreen subScreen in activeScreen.subScreens)
        {
            // The Unity object check skips destroyed sub-screens.
            if (subScreen && subScreen.gameObject.activeSelf)
                current.Add(subScreen);
        }
        breadcrumbs.Push(new Breadcrumb { screen = activeScreen, subScreens = current });
    }

    public void SetActiveScreen(string screenName)
    {
        SetActiveScreen(GetScreen(screenName), -1f, -1f, null, false);
    }

    public void SetActiveScreen(IGameScreen screen, float fadeOut, float fadeIn, object unknown, bool saveBreadcrumb)
    {
        if (saveBreadcrumb)
            SaveBreadcrumbCurrent();
        // The old screen is hidden only if it differs, so showing the active screen again reruns
        // its Setup without hiding it.
        if (activeScreen != null && activeScreen != screen)
            activeScreen.SetActive(false);
        activeScreen = screen;
        if (screen != null)
        {
            screen.Setup();
            screen.SetActive(true);
            if (CSteamControllerManager.instance)
                CSteamControllerManager.instance.UpdateActionSet(screen);
        }
    }

    public void SetSubScreen(IGameSubScreen subScreen)
    {
        if (subScreen != null)
            subScreen.gameScreen.SetActiveSubScreen(subScreen);
    }

    /// <summary>
    /// Returns to the last breadcrumb: its screen with the sub-screens that were showing.
    /// </summary>
    public void GoBack()
    {
        if (breadcrumbs.Count == 0)
            return;
        Breadcrumb crumb = breadcrumbs.Pop();
        if (crumb.screen != activeScreen)
        {
            // overrideSubScreens is set before the switch, because SetActiveScreen runs Setup
            // straight away.
            crumb.screen.overrideSubScreens = crumb.subScreens;
            SetActiveScreen(crumb.screen, -1f, -1f, null, false);
        }
        else
        {
            // A null call comes first, then each saved sub-screen is shown again in its saved
            // order.
            activeScreen.SetActiveSubScreen(null);
            foreach (IGameSubScreen subScreen in crumb.subScreens)
                activeScreen.SetActiveSubScreen(subScreen);
        }
    }

    public bool IsActiveOverlay(string overlayName)
    {
        return overlays.Exists(o => o && o.name == overlayName && o.gameObject.activeInHierarchy);
    }

    public IGameScreen GetScreen(string screenName)
    {
        // Returns the first screen with that name, or null. SetActiveScreen with null only clears
        // activeScreen.
        return screens.Find(s => s && s.name == screenName);
    }

    public void GetOpenOverlay(out CGameOverlay overlay)
    {
        // The first active overlay in list order, or null.
        overlay = overlays.Find(o => o && o.gameObject.activeInHierarchy);
    }
}
