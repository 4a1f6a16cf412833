using System.Collections;
using UnityEngine;

public class CMainOptionsSubScreen : IGameSubScreen
{
    public int mnTargetResWidth;

    public int mnTargetResHeight;

    public UIDropdownPopupList resolutionList;

    /// <summary>
    /// Lists the screen's resolutions, after the end of the frame like the other drop-downs, and shows
    /// the target resolution as the list's value; force fills the list again from empty.
    /// </summary>
    public IEnumerator PopulateResolutionDropdown(bool force)
    {
        yield return new WaitForEndOfFrame();
        if (resolutionList == null)
            yield break;
        if (force)
            resolutionList.items.Clear();
        foreach (Resolution resolution in Screen.resolutions)
        {
            resolutionList.AddElement(resolution.width + "x" + resolution.height, true);
        }
        resolutionList.Reposition();
        resolutionList.value = mnTargetResWidth + "x" + mnTargetResHeight;
    }
}
