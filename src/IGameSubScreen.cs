/*
 * Base for one panel inside an IGameScreen. The owning screen sets gameScreen and calls
 * Initialise, which sends accept and continue input to Forward and go-back and exit input to Back.
 * Showing and hiding go through FadeIn and FadeOut, which by default only toggle the object;
 * FadeIn also calls Refresh.
 */
using UnityEngine;

public class IGameSubScreen : MonoBehaviour
{
    internal IGameScreen gameScreen;
    public string category;
    public UIPanel panel;

    public virtual void Initialise()
    {
        if (!panel)
        {
            panel = GetComponent<UIPanel>();
        }
        
        CActionManager.instance.AddListener("INPUT_ACCEPT", Forward, gameObject);
        CActionManager.instance.AddListener("INPUT_CONTINUE", Forward, gameObject);
        CActionManager.instance.AddListener("INPUT_GOBACK", Back, gameObject, -1);
        CActionManager.instance.AddListener("INPUT_EXIT", Back, gameObject, -1);
    }

    protected virtual void Back(CActionManager.ActionType type)
    {
        // Acts only on the START action type, and ignores the input while either the confirm
        // overlay or the settings overlay is active.
        if (type == CActionManager.ActionType.START &&
            !CUIManager.instance.IsActiveOverlay("Red_Confirm_Overlay") &&
            !CUIManager.instance.IsActiveOverlay("Red_Settings_Overlay"))
        {
            Back();
        }
    }

    protected virtual void Back()
    {
        CUIManager.instance.GoBack();
    }

    protected virtual void Forward(CActionManager.ActionType type)
    {
        if (type == CActionManager.ActionType.START &&
            !CUIManager.instance.IsActiveOverlay("Red_Confirm_Overlay") &&
            !CUIManager.instance.IsActiveOverlay("Red_Settings_Overlay"))
        {
            Forward();
        }
    }

    protected virtual void Forward()
    {
    }

    public virtual void Setup()
    {
    }

    public virtual void SetActive(bool b)
    {
        NGUITools.SetActive(gameObject, b);
    }

    /// <summary>
    /// Uses activeInHierarchy, so it is false while the parent screen is inactive even if this
    /// object itself is enabled.
    /// </summary>
    public virtual bool isActive => gameObject.activeInHierarchy;

    public virtual void Refresh()
    {
    }

    public virtual void FadeOut()
    {
        SetActive(false);
    }

    public virtual void FadeIn()
    {
        SetActive(true);
        Refresh();
    }

    public virtual void SetAlpha(float f)
    {
        if (panel)
        {
            panel.SetAlphaRecursive(f);
        }
    }
}
