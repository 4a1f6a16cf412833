/*
 * The base type of the overlays that CUIManager lists and checks by name and active state.
 */
using UnityEngine;

public class CGameOverlay : MonoBehaviour
{
}
