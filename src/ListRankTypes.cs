/*
 * Fills a dropdown with local, global and friends ranking entries from CLocalisationManager, and
 * logs each selection.
 */
using System.Collections;
using UnityEngine;

public class ListRankTypes : MonoBehaviour
{
    public UIDropdownPopupList list;

    private IEnumerator Start()
    {
        EventDelegate.Add(list.onSelect, DoSomethingCool);
        
        list.AddElement(CLocalisationManager.GetText("FE_Ranking_Local", 
            CLocalisationManager.ETextType.EAllText), true);
        list.AddElement(CLocalisationManager.GetText("FE_Ranking_Global", 
            CLocalisationManager.ETextType.EAllText), true);
        list.AddElement(CLocalisationManager.GetText("FE_Ranking_Friends", 
            CLocalisationManager.ETextType.EAllText), true);
        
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
