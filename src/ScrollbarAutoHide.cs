using UnityEngine;

public class ScrollbarAutoHide : MonoBehaviour
{
    // Inspector Fields
    public UIDraggablePanel contents;
    
    [Tooltip("The objects which should be hidden when no scrolling can take place.")]
    public GameObject[] scrollbarElements;
    
    public bool horizontal;
    public bool vertical;

    // Unity Callbacks
    public void Awake()
    {
        contents.panel.onChange += new UIPanel.OnChangeDelegate(OnPanelChange);
    }

    public void OnDestroy()
    {
        // A new delegate for the same method and target compares equal, so this removes the
        // handler added in Awake.
        contents.panel.onChange -= new UIPanel.OnChangeDelegate(OnPanelChange);
    }

    // Private Methods
    private void OnPanelChange()
    {
        // The elements stay visible only when the panel can move along an axis this component
        // watches. A vertical-only bar ignores horizontal overflow.
        bool flag = (contents.shouldMoveVertically && vertical) || 
                    (contents.shouldMoveHorizontally && horizontal);
        
        foreach (GameObject gameObject in scrollbarElements)
        {
            gameObject.SetActive(flag);
        }
    }
}
