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
        contents.panel.onChange += OnPanelChange;
    }

    public void OnDestroy()
    {
        // The method group makes a delegate equal to the one added in Awake, so this removes it.
        contents.panel.onChange -= OnPanelChange;
    }

    // Private Methods
    private void OnPanelChange()
    {
        // The elements stay visible only when the panel can move along an axis this component
        // watches. A vertical-only bar ignores horizontal overflow.
        bool canScroll = (contents.shouldMoveVertically && vertical) || 
                         (contents.shouldMoveHorizontally && horizontal);
        
        foreach (GameObject element in scrollbarElements)
        {
            element.SetActive(canScroll);
        }
    }
}
