/*
 * Marks a country's cure-mode state on the map, driving lockdown and unrest icons through animator
 * parameters and showing lockdown progress through a shader property on the timer sprite.
 */
using UnityEngine;

public class CureStateObject : MapObject
{
    public enum ECureState
    {
        None,
        Lockdown,
        Unrest,
        /// <summary>
        /// SetCureState sets neither animator bool for None or Economic.
        /// </summary>
        Economic
    };

    public MapObject    icons;
    public SpriteRenderer lockdownTimer;
    public Animator     animator;

    public ECureState   state;

    /// <summary>
    /// The property ID is looked up once for all instances.
    /// </summary>
    private static int spElapsedTime = Shader.PropertyToID("_ElapsedTime");
    private MaterialPropertyBlock tmpBlock;

    //  PUBLIC INTERFACE ________________________________________________________    
    //  Enables (or hides) the lockdown and unrest icons
    public void SetCureState(ECureState s, bool pulse, float complianceIconScale)
    {
        state = s;

        animator.SetFloat( "UnrestIconScale",   complianceIconScale );
        if (pulse)
        {
            animator.SetTrigger("Unrest Pulse");
        }

        animator.SetBool( "Lockdown", state == ECureState.Lockdown ); 
        animator.SetBool( "Unrest",   state == ECureState.Unrest );
    }

    public void RefreshElapsedLockdownTime( float timeRemaining )
    {
        // The block is created on first use and reused on later calls.
        if(tmpBlock == null)
        {
            tmpBlock = new MaterialPropertyBlock();
        }
        // The value stored is elapsed time, not remaining time: a remaining fraction of 0.25 is
        // written as 0.75.
        tmpBlock.SetFloat( spElapsedTime, 1.0f - timeRemaining );
        lockdownTimer.SetPropertyBlock(tmpBlock);
    }

    public void Cleanup()
    {
        CInterfaceManager.instance.RemoveScaleObject(this);
        if (tmpBlock != null)
        {
            tmpBlock.Clear();
        }
    }

}
