/*
 * Fills a dropdown with fixed screen sizes under 16:9 and 16:10 headers, and logs each selection.
 */
using System.Collections;
using UnityEngine;

public class ListResolutions : MonoBehaviour
{
    public UIDropdownPopupList list;

    private IEnumerator Start()
    {
        EventDelegate.Add(list.onSelect, DoSomethingCool);
        
        list.AddHeader("16:9");
        list.AddElement("1920x1080", true);
        list.AddElement("1600x900", true);
        list.AddElement("1366x768", true);
        list.AddElement("1280x720", true);
        list.AddHeader("16:10");
        list.AddElement("1920x1200", true);
        list.AddElement("1680x1050", true);
        list.AddElement("1440x900", true);
        list.AddElement("1280x800", true);
        
        // Reposition is deferred to the end of the frame, after the added entries have been
        // through one frame.
        yield return new WaitForEndOfFrame();
        list.Reposition();
    }
    
    private void DoSomethingCool()
    {
        Debug.Log("This is cool: " + UIDropdownPopupList.current.value);
    }
}
