/*
 * Shows an ape colony marker on a country map. Initialise attaches it to its CountryView and
 * applies the starting state one frame later. SetState shows either the alive or the destroyed
 * child objects, turns on the explosion when the colony is destroyed, and hides the whole object
 * for NONE. Each time the object becomes active, it plays a scale tween and a leaf particle burst
 * that stops after leafEmitterTimeout seconds. Zoom changes stretch scaleObject along z only.
 */
using UnityEngine;
using System.Collections;

public class ApeColonyObject : ScaleObject
{
	public MapObject mapObject;
	public GameObject[] activeObjects;
	public GameObject[] destroyedObjects;
	public GameObject scaleObject;
	public TweenScale tweenScale;
	public GameObject explosionObject;

	public float leafEmitterTimeout = 2.5f;
	public ParticleSystem leafParticles;

    /// <summary>
    /// Runs on every activation, including when SetState switches the object back on from NONE.
    /// </summary>
    private void OnEnable()
	{
		tweenScale.PlayForward();
        leafParticles.Play();
        StartCoroutine(StopParticles(leafEmitterTimeout));
	}

    private void OnDisable()
    {
        // Discards any pending StopParticles coroutine along with the others.
        StopAllCoroutines();
    }

	private IEnumerator StopParticles(float time)
	{
        yield return new WaitForSeconds(time);
        leafParticles.Stop();
	}

	public void Remove()
 	{
		Cleanup();
		GameObject.Destroy (this.gameObject);
	}

	public void Initialise(EApeColonyState state, CountryView parent)
	{
		parent.AttachColony(this);
		explosionObject.SetActive(false);
		// Deferred by one frame so the state is applied after this frame's setup has run.
		StartCoroutine(CoSetState(state));
	}

	public void SetState(EApeColonyState state)
	{
        // The activeSelf check matters because Unity cannot start a coroutine on an inactive
        // GameObject.
        if (state == EApeColonyState.APE_COLONY_ALIVE && this.gameObject.activeSelf)
        {
            leafParticles.Play();
            StartCoroutine(StopParticles(leafEmitterTimeout));
        }

		for(int loop = 0; loop < activeObjects.Length; loop++)
		{
			// Unity's bool conversion skips both null entries and destroyed objects.
			if(activeObjects[loop])
				activeObjects[loop].SetActive(state == EApeColonyState.APE_COLONY_ALIVE);
		}	
	
		for(int loop = 0; loop < destroyedObjects.Length; loop++)
		{
			if(destroyedObjects[loop])
				destroyedObjects[loop].SetActive(state == EApeColonyState.APE_COLONY_DESTROYED);
		}

		if(state == EApeColonyState.APE_COLONY_DESTROYED)
		{
			// The explosion is only ever switched on here and off in Initialise, so it stays on if
			// the state later changes.
			explosionObject.SetActive(true);
		}	
		
		gameObject.SetActive(state != EApeColonyState.APE_COLONY_NONE);
	}

	private IEnumerator CoSetState(EApeColonyState state)
	{
		yield return null;
		SetState(state);
	}

	public override void SetScaleFactor (float factor)
	{
		mapObject.SetScaleFactor(factor);

		// The interpolation is linear between min and max, so min 0.5, max 1.5 and factor 0.5 give
		// z = 1.0; x and y stay at 1.
		float scale = min + factor * (max - min);
		Vector3 scl = Vector3.one;
		scl.z = scale;
		scaleObject.transform.localScale = scl;
	}

	public void Cleanup()
	{
		CInterfaceManager.instance.RemoveScaleObject(this);
	}
}
