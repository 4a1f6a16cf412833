/*
 * Shows a lab marker on a country map. InitialiseLab attaches the lab and applies its state one
 * frame later. SetState and SetAttackedState both store their value and call SetCurrentState,
 * which recomputes every child's visibility from currentState and beingAttacked together. A
 * destroyed lab counts fadeTimer down in Update, then flattens into a faded form. Any other state
 * report restores it and restarts the timer. The NONE state destroys the object.
 */
using UnityEngine;
using System.Collections;

public class ApeLabObject: MapObject
{
	protected EApeLabState currentState = EApeLabState.APE_LAB_NONE;
	protected bool beingAttacked = false;

	public MapObject mapObject;

	public GameObject[] attackedObjects;
	public GameObject activeState;
	public GameObject inactiveState;
	public GameObject destroyedState;

	public void Remove()
	{
		Cleanup();
		GameObject.Destroy (this.gameObject);		
	}

	public void InitialiseLab(EApeLabState labState, CountryView parent)
	{
		country=parent;
		country.AttachLab(this);
		StartCoroutine(CoSetState(labState));
	}

	private IEnumerator CoSetState(EApeLabState state)
	{
		yield return null;
		SetState(state);
	}

	public void SetState(EApeLabState state)
	{	
        // This is false only when both the new and the current state are DESTROYED, so repeated
        // destroyed reports do not restart the fade countdown.
        if( state != EApeLabState.APE_LAB_DESTROYED || currentState != EApeLabState.APE_LAB_DESTROYED )
        {
            ExitFadedState();
        }

		// A duplicate state skips the refresh. A state change after a fade still refreshes,
		// because ExitFadedState ran above.
		if(currentState != state)
		{
			currentState = state;
			SetCurrentState();
		}
	}
	
	public void SetAttackedState(bool b)
	{
		if(b != beingAttacked)
		{
			beingAttacked = b;
			SetCurrentState();
		}
	}

	public void SetCurrentState()
	{
		mapObject.SetState(currentState != EApeLabState.APE_LAB_DESTROYED);

		for(int i = 0; i < attackedObjects.Length; i++)
		{
			GameObject obj = attackedObjects[i];
			if(obj != null)
				obj.SetActive(beingAttacked && currentState != EApeLabState.APE_LAB_DESTROYED);
		}
		activeState.SetActive(!beingAttacked && currentState == EApeLabState.APE_LAB_ACTIVE);
		inactiveState.SetActive(!beingAttacked && currentState == EApeLabState.APE_LAB_INACTIVE);
		destroyedState.SetActive(currentState == EApeLabState.APE_LAB_DESTROYED);
		stateOff.SetActive(currentState == EApeLabState.APE_LAB_DESTROYED);
		stateOn.SetActive(currentState != EApeLabState.APE_LAB_DESTROYED);

		// The refresh runs before Remove, and Remove destroys this GameObject.
		if (currentState == EApeLabState.APE_LAB_NONE)
		{
			Remove();
		}
	}

	public override void SetScaleFactor (float factor)
	{
		mapObject.SetScaleFactor(factor);
        // While faded, the flat z scale of 0.01 set in EnterFadedState is kept, and zoom changes
        // are ignored until ExitFadedState.
        if( isFaded == true )
        {
            return;
        }

		float scale = min + factor * (max - min);
		Vector3 scl = Vector3.one;
		scl.z = scale;
		transform.localScale = scl;
	}

    protected override void Update()
    {
        // The countdown runs only while the lab is destroyed and the timer is positive. Reaching
        // zero enters the faded state once, since the timer is then no longer above zero.
        if( currentState == EApeLabState.APE_LAB_DESTROYED && fadeTimer > 0 )
        {
            fadeTimer -= Time.deltaTime;
            if( fadeTimer <= 0 )
            {
                EnterFadedState();
            }
        }
    }

    protected override void EnterFadedState()
    {
        stateOff.SetActive( false );
        stateOn.SetActive( false );
        Vector3 scl = Vector3.one;
        scl.z = 0.01f;
        transform.localScale = scl;

        isFaded = true;
    }

    protected override void ExitFadedState()
    {
        if( stateFaded != null )
        {
            stateFaded.SetActive( false );
        }
        // Restarts the countdown from the interface manager's delay, so a lab destroyed again
        // waits the full delay before fading.
        fadeTimer = CInterfaceManager.instance.closedDestroyedFadedDelay;
        isFaded = false;
    }

	public void Cleanup()
	{
		CInterfaceManager.instance.RemoveScaleObject(this);
	}
}
