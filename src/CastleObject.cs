/*
 * Shows a castle marker on a country map. Initialise attaches it to its CountryView and applies
 * the starting state one frame later. SetState shows either the alive or the destroyed child
 * objects, turns on the explosion when the castle is destroyed, and hides the object for NONE.
 * Activation plays a scale tween and a timed leaf burst. Zoom changes move a set of child
 * transforms between origin and target poses along a curve, and stretch scaleObject along z. An
 * animator bool toggles a portal effect.
 */
using UnityEngine;
using System.Collections;

public class CastleObject : ScaleObject
{
	public MapObject mapObject;
	public GameObject[] activeObjects;
	public GameObject[] destroyedObjects;
	public GameObject scaleObject;
	public TweenScale tweenScale;
	public GameObject explosionObject;
	public float leafEmitterTimeout = 2.5f;
	public ParticleSystem leafParticles;

    public Animator animator;

    public AnimationCurve objectScaleCurve;

    public Transform[] zoomTransforms;
    public Transform[] zoomTransformOrigin;
    public Transform[] zoomTransformTarget;

    private void OnEnable()
    {
        // Runs on every activation, including when SetState switches the object back on from NONE.
        tweenScale.PlayForward();
        leafParticles.Play();
        StartCoroutine(StopParticles(leafEmitterTimeout));
    }

    private void OnDisable()
    {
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
        GameObject.Destroy(this.gameObject);
    }

	public void Initialise(ECastleState state, CountryView parent)
	{
		parent.AttachCastle(this);
        explosionObject.SetActive(false);
        
        StartCoroutine(CoSetState(state));
	}

	public void SetState(ECastleState state)
	{
        // The activeSelf check matters because Unity cannot start a coroutine on an inactive
        // GameObject.
        if (state == ECastleState.CASTLE_ALIVE && this.gameObject.activeSelf)
        {
            leafParticles.Play();
            StartCoroutine(StopParticles(leafEmitterTimeout));
        }

		for(int loop = 0; loop < activeObjects.Length; loop++)
		{
			if(activeObjects[loop])
				activeObjects[loop].SetActive(state == ECastleState.CASTLE_ALIVE);
		}

		for(int loop = 0; loop < destroyedObjects.Length; loop++)
		{
			if(destroyedObjects[loop])
				destroyedObjects[loop].SetActive(state == ECastleState.CASTLE_DESTROYED);
		}

        if (state == ECastleState.CASTLE_DESTROYED)
        {
            // The explosion is only switched on here and off in Initialise, so it stays on after a
            // later state change.
            explosionObject.SetActive(true);
        }
		
		gameObject.SetActive( state != ECastleState.CASTLE_NONE );
	}
	
	private IEnumerator CoSetState(ECastleState state)
	{
		yield return null;
		SetState(state);
	}
	
	public override void SetScaleFactor (float factor)
	{
		mapObject.SetScaleFactor(factor);

        // The curve is sampled at 1 − factor, so factor 1 reads the curve at 0 and factor 0 reads
        // it at 1.
        float t = objectScaleCurve.Evaluate(1.0f - factor);

        // The three arrays are indexed together, so the origin and target arrays need at least as
        // many entries as zoomTransforms.
        for (int i = 0; i < zoomTransforms.Length; i++)
        {
            zoomTransforms[i].localPosition = Vector3.Lerp(
                zoomTransformOrigin[i].localPosition, zoomTransformTarget[i].localPosition, t);

            zoomTransforms[i].localRotation = Quaternion.Lerp(
                zoomTransformOrigin[i].localRotation, zoomTransformTarget[i].localRotation, t);

            zoomTransforms[i].localScale = Vector3.Lerp(
                zoomTransformOrigin[i].localScale, zoomTransformTarget[i].localScale, t);
        }

		// With min 0.5, max 1.5 and factor 0.25, the z scale is 0.75.
		float scale = min + factor * (max - min);
		Vector3 scl = Vector3.one;
		scl.z = scale;
		scaleObject.transform.localScale = scl;
	}
	
	public void Cleanup()
	{
		CInterfaceManager.instance.RemoveScaleObject(this);
	}

    public void SetPortalActive(bool active)
    {
        animator.SetBool("Shadow_Portal", active);
    }
}
