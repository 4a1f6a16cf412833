/*
 * On click, waits for the end of the frame and then, if this component is still enabled,
 * optionally saves a breadcrumb and applies each listed sub-screen in order. The callback, if set,
 * is told whether the component was enabled, so it also hears about clicks on a disabled button.
 */
using System;
using System.Collections;
using UnityEngine;

public class ButtonChooseSubScreen : MonoBehaviour
{
    public bool saveBreadcrumb;

    public IGameSubScreen[] subScreens;

    public Action<bool> onClickCallback;

    public void OnClick()
    {
        StartCoroutine(DoClick());
    }

    private IEnumerator DoClick()
    {
        yield return new WaitForEndOfFrame();
        if (enabled)
        {
            if (saveBreadcrumb)
            {
                CUIManager.instance.SaveBreadcrumbCurrent();
            }
            for (int i = 0; i < subScreens.Length; i++)
            {
                CUIManager.instance.SetSubScreen(subScreens[i]);
            }
        }
        if (onClickCallback != null)
        {
            onClickCallback(enabled);
        }
        yield break;
    }
}
