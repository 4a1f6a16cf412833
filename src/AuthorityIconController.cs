/*
 * Shows one of four difficulty badges and plays the animator's "Rotate" trigger whenever the
 * selected difficulty is updated.
 */
using UnityEngine;

public class AuthorityIconController : MonoBehaviour
{
    //  PUBLIC MEMBER VARIABLES _________________________________________________
    public GameObject CasualBadge;
    public GameObject NormalBadge;
    public GameObject BrutalBadge;
    public GameObject MegaBrutalBadge;

    //  PRIVATE MEMBER VARIABLES ________________________________________________    
    private Animator animator;

    //  PUBLIC MEMBER FUNCTIONS _________________________________________________
    public void Awake()
    {
        // The Animator is cached here, so Awake must run before UpdateSelectedDifficulty.
        animator = GetComponent<Animator>();
    }

    public void UpdateSelectedDifficulty( int diffculty )
    {
        // The value is wrapped with % 4 and then Abs, so 5 selects Normal, -1 also selects Normal,
        // and -3 selects MegaBrutal.
        CasualBadge.SetActive          ( Mathf.Abs(diffculty % 4) == 0 );
        NormalBadge.SetActive          ( Mathf.Abs(diffculty % 4) == 1 );
        BrutalBadge.SetActive          ( Mathf.Abs(diffculty % 4) == 2 );
        MegaBrutalBadge.SetActive      ( Mathf.Abs(diffculty % 4) == 3 );
        animator.SetTrigger           ( "Rotate" );
    }


   
}
