/*
 * Fills a dropdown with nine plague-type entries, each label fetched from CLocalisationManager,
 * and logs the value each time a selection is made.
 */
using System.Collections;
using UnityEngine;

public class ListPlagueTypes : MonoBehaviour
{
    public UIDropdownPopupList list;

    private IEnumerator Start()
    {
        EventDelegate.Add(list.onSelect, DoSomethingCool);
        
        // Each lookup key is a display name rather than a tag, passed with the same text type as
        // elsewhere.
        list.AddElement(CLocalisationManager.GetText("Bacteria", 
            CLocalisationManager.ETextType.EAllText), true);
        list.AddElement(CLocalisationManager.GetText("Virus", 
            CLocalisationManager.ETextType.EAllText), true);
        list.AddElement(CLocalisationManager.GetText("Fungus", 
            CLocalisationManager.ETextType.EAllText), true);
        list.AddElement(CLocalisationManager.GetText("Parasite", 
            CLocalisationManager.ETextType.EAllText), true);
        list.AddElement(CLocalisationManager.GetText("Prion", 
            CLocalisationManager.ETextType.EAllText), true);
        list.AddElement(CLocalisationManager.GetText("Nano-Virus", 
            CLocalisationManager.ETextType.EAllText), true);
        list.AddElement(CLocalisationManager.GetText("Bio-Weapon", 
            CLocalisationManager.ETextType.EAllText), true);
        list.AddElement(CLocalisationManager.GetText("Neurax Worm", 
            CLocalisationManager.ETextType.EAllText), true);
        list.AddElement(CLocalisationManager.GetText("Necroa Virus", 
            CLocalisationManager.ETextType.EAllText), true);
        
        // Reposition is deferred to the end of the frame, so it runs after the added entries have
        // been through one frame.
        yield return new WaitForEndOfFrame();
        list.Reposition();
    }
    
    private void DoSomethingCool()
    {
        // Reads the selected value from UIDropdownPopupList.current at the moment onSelect fires.
        Debug.Log("This is cool: " + UIDropdownPopupList.current.value);
    }
}
