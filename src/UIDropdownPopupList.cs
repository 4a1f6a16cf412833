using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A drop-down list of headers and elements. Choosing a selectable element sets value and current
/// and runs onSelect.
/// </summary>
public class UIDropdownPopupList : MonoBehaviour
{
    internal class Item
    {
        public string text;
        public bool isHeader;
        public bool selectable;
        public float y;
    }

    public static UIDropdownPopupList current;

    private static UIDropdownPopupList openList;

    public List<EventDelegate> onSelect = new List<EventDelegate>();

    public string value;

    public float itemHeight = 20f;

    internal List<Item> items = new List<Item>();

    public void AddHeader(string text)
    {
        items.Add(new Item { text = text, isHeader = true });
    }

    public void AddElement(string text, bool selectable)
    {
        items.Add(new Item { text = text, selectable = selectable });
    }

    /// <summary>
    /// Lays the items out top-down in the order they were added.
    /// </summary>
    public void Reposition()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].y = -i * itemHeight;
        }
    }

    public void Open()
    {
        openList = this;
    }

    /// <summary>
    /// Chooses the item at index; headers and unselectable elements can't be chosen.
    /// </summary>
    public bool Select(int index)
    {
        Item item = items[index];
        if (!item.selectable)
            return false;
        value = item.text;
        if (openList == this)
            openList = null;
        UIDropdownPopupList previous = current;
        current = this;
        EventDelegate.Execute(onSelect);
        current = previous;
        return true;
    }

    public static void GetOpenDropdownList(out UIDropdownPopupList list)
    {
        list = openList;
    }
}
