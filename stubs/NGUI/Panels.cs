// Stand-ins for the NGUI toolkit's panels, tables and their bounds helper. A panel reports a change
// of its alpha, clip size or content bounds through onChange; a table lays its children out top-down.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public delegate void OnChangeDelegate();

    public OnChangeDelegate onChange;

    /// <summary>The size of the visible area; content larger than it can be scrolled.</summary>
    public Vector2 clipSize = new Vector2(100f, 100f);

    private float mfAlpha = 1f;
    private (float, Vector2, Vector3)? mLastState;

    public float alpha
    {
        get { return mfAlpha; }
        set { mfAlpha = value; }
    }

    public void SetAlphaRecursive(float val)
    {
        foreach (UIPanel panel in GetComponentsInChildren<UIPanel>(true))
        {
            panel.alpha = val;
        }
    }

    private void Update()
    {
        var state = (mfAlpha, clipSize, NGUIMath.CalculateRelativeWidgetBounds(transform, false).size);
        if (!state.Equals(mLastState))
        {
            mLastState = state;
            onChange?.Invoke();
        }
    }
}

public class UIDraggablePanel : MonoBehaviour
{
    public UIPanel panel => GetComponent<UIPanel>();

    public bool shouldMoveVertically => NGUIMath.CalculateRelativeWidgetBounds(transform, false).size.y > panel.clipSize.y;

    public bool shouldMoveHorizontally => NGUIMath.CalculateRelativeWidgetBounds(transform, false).size.x > panel.clipSize.x;
}

public class UITable : MonoBehaviour
{
    public bool repositionNow;

    /// <summary>The child transforms in their order in the hierarchy.</summary>
    public List<Transform> children
    {
        get
        {
            var list = new List<Transform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                list.Add(transform.GetChild(i));
            }
            return list;
        }
    }

    private void Update()
    {
        if (!repositionNow)
        {
            return;
        }
        repositionNow = false;
        float y = 0f;
        foreach (Transform child in children)
        {
            if (child.gameObject.activeSelf)
            {
                child.localPosition = new Vector3(child.localPosition.x, y, child.localPosition.z);
                y -= NGUIMath.CalculateRelativeWidgetBounds(child, false).size.y;
            }
        }
    }
}

public static class NGUIMath
{
    /// <summary>The box around the widgets under trans (each a width x height rect centred on its position), in trans's space.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
    {
        bool any = false;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>(considerInactive))
        {
            Vector3 c = trans.InverseTransformPoint(w.transform.position);
            Vector3 lo = new Vector3(c.x - w.width / 2f, c.y - w.height / 2f, c.z);
            Vector3 hi = new Vector3(c.x + w.width / 2f, c.y + w.height / 2f, c.z);
            if (!any)
            {
                min = lo;
                max = hi;
                any = true;
            }
            else
            {
                min = new Vector3(Mathf.Min(min.x, lo.x), Mathf.Min(min.y, lo.y), Mathf.Min(min.z, lo.z));
                max = new Vector3(Mathf.Max(max.x, hi.x), Mathf.Max(max.y, hi.y), Mathf.Max(max.z, hi.z));
            }
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }
}
