using UnityEngine;

/// <summary>
/// A point the controller cursor can snap to; it is known to the controller manager while enabled.
/// </summary>
public class CControllerCursorAnchor : MonoBehaviour
{
    public UIPanel panel;

    public CControllerCursorAnchor up;
    public CControllerCursorAnchor up2;
    public CControllerCursorAnchor down;
    public CControllerCursorAnchor down2;
    public CControllerCursorAnchor left;
    public CControllerCursorAnchor left2;
    public CControllerCursorAnchor right;
    public CControllerCursorAnchor right2;

    public int priority;

    public bool isStandard = true;

    public bool isValid = true;

    public bool isPopupMessage;

    public BonusObject bonusObject;

    private void OnEnable()
    {
        if (CSteamControllerManager.instance)
            CSteamControllerManager.instance.cursorAnchors.Add(this);
    }

    private void OnDisable()
    {
        if (CSteamControllerManager.instance)
            CSteamControllerManager.instance.cursorAnchors.Remove(this);
    }
}
