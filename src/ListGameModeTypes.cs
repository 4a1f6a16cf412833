/*
 * Fills a dropdown with four game-mode entries whose labels come from CLocalisationManager, and
 * logs each selection.
 */
using System.Collections;
using UnityEngine;

public class ListGameModeTypes : MonoBehaviour
{
    public UIDropdownPopupList list;

    private IEnumerator Start()
    {
        EventDelegate.Add(list.onSelect, DoSomethingCool);
        
        list.AddElement(CLocalisationManager.GetText("FE_Game_Mode_Classic", 
            CLocalisationManager.ETextType.EAllText), true);
        // A plain phrase is the lookup key here, passed the same way as the FE_ tags.
        list.AddElement(CLocalisationManager.GetText("Speed Run", 
            CLocalisationManager.ETextType.EAllText), true);
        list.AddElement(CLocalisationManager.GetText("FE_Game_Mode_Official_Scenarios", 
            CLocalisationManager.ETextType.EAllText), true);
        list.AddElement(CLocalisationManager.GetText("FE_Game_Mode_Custom_Scenarios", 
            CLocalisationManager.ETextType.EAllText), true);
        
        // Reposition is deferred to the end of the frame, so it runs after the entries added above
        // have been through one frame.
        yield return new WaitForEndOfFrame();
        list.Reposition();
    }
    
    private void DoSomethingCool()
    {
        Debug.Log("This is cool: " + UIDropdownPopupList.current.value);
    }
}
