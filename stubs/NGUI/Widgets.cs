// Stand-ins for the NGUI toolkit's widgets. Nothing is drawn: each keeps its values, buttons and
// toggles run their EventDelegate lists when clicked (SendMessage "OnClick"), with `current` set.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
}

public class UILabel : UIWidget
{
    public string text { get; set; } = "";

    public void SetText(string text)
    {
        this.text = text;
    }
}

public class UISprite : UIWidget
{
    internal int mChanges;

    public string spriteName { get; set; }

    public void MarkAsChanged()
    {
        mChanges++;
    }

    // Sprites have no pixel size here, so the widget keeps its size.
    public void MakePixelPerfect()
    {
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }
    public Material material { get; set; }
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled { get; set; } = true;

    private void OnClick()
    {
        if (isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}

public class UIImageButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>Toggles of one group (not 0) are radio buttons: one is on, and a click can't turn it off.</summary>
    public int group;

    private static readonly List<UIToggle> mActive = new List<UIToggle>();

    private bool mbValue;

    private void OnEnable() => mActive.Add(this);

    private void OnDisable() => mActive.Remove(this);

    public bool value
    {
        get { return mbValue; }
        set { Set(value); }
    }

    /// <summary>A change of state runs onChange with this toggle as current.</summary>
    public void Set(bool state)
    {
        if (mbValue == state)
        {
            return;
        }
        if (state && group != 0)
        {
            foreach (UIToggle other in mActive.ToArray())
            {
                if (other != this && other.group == group)
                {
                    other.Set(false);
                }
            }
        }
        mbValue = state;
        UIToggle previous = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = previous;
    }

    private void OnClick()
    {
        if (group == 0 || !mbValue)
        {
            Set(!mbValue);
        }
    }
}

public class UISlider : MonoBehaviour
{
    public float value { get; set; }
}

public class UIScrollBar : MonoBehaviour
{
    public float value { get; set; }
}

public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;
}

public class UITooltip : MonoBehaviour
{
    internal static string mText;

    /// <summary>
    /// Only stores the text in mText, whereas NGUI's UITooltip.ShowText shows it in the on-screen
    /// tooltip.
    /// </summary>
    public static void ShowText(string tooltipText)
    {
        mText = tooltipText;
    }
}

public class UIDragPanelContents : MonoBehaviour
{
}

public class TweenScale : MonoBehaviour
{
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.one;
    public float duration = 0.25f;
    private float mfElapsed = -1f;

    public void PlayForward()
    {
        mfElapsed = 0f;
        transform.localScale = from;
    }

    private void Update()
    {
        if (mfElapsed >= 0f)
        {
            mfElapsed += Time.deltaTime;
            transform.localScale = Vector3.Lerp(from, to, duration <= 0f ? 1f : mfElapsed / duration);
            if (mfElapsed >= duration)
            {
                mfElapsed = -1f;
            }
        }
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go)
        {
            go.SetActive(state);
        }
    }
}
