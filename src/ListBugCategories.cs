/*
 * Fills a dropdown with two headed groups of fixed entries and logs each selection.
 */
using System.Collections;
using UnityEngine;

public class ListBugCategories : MonoBehaviour
{
    public UIDropdownPopupList list;

    private IEnumerator Start()
    {
        EventDelegate.Add(list.onSelect, DoSomethingCool);
        
        list.AddHeader("Header 1");
        list.AddElement("Choice 1", true);
        list.AddElement("False Choice", false);
        list.AddElement("Woot", true);
        // Identical labels are added as separate entries.
        list.AddElement("Woot", true);
        list.AddElement("Woot", true);
        list.AddHeader("Header 2");
        list.AddElement("False Choice", false);
        list.AddElement("Woot", true);
        list.AddElement("Woot", true);
        list.AddElement("Woot", true);
        
        // Reposition waits until the end of the frame, after the added entries have been through
        // one frame.
        yield return new WaitForEndOfFrame();
        list.Reposition();
    }
    
    private void DoSomethingCool()
    {
        Debug.Log("This is cool: " + UIDropdownPopupList.current.value);
    }
}
