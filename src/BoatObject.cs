/*
 * Moves a boat vehicle along a spline route between two countries. Initialise looks the route up
 * in either direction, tints the meshes, places the boat at the route start and computes its
 * speed. Update advances a 0–1 progress factor by game time. Near either end it shrinks the boat,
 * and once the end is reached it reports arrival on the next frame and recycles. Recycle hides the
 * meshes and stops emission, then finishes recycling three seconds later from a coroutine.
 */
using UnityEngine;
using System.Collections;

public class BoatObject : VehicleObject
{
	public MeshRenderer[] meshRenderers;
	public GameObject scaleObject;
	public ParticleSystem[] particleSystems;
	
	private float boatSpeed = 45.0f; // units per hour

	protected float scaleDist = 1.2f; // distance within which to scale 
	protected float scaleOffset = 0.5f;
	protected float scaleDelta = 0.5f; // difference between min and max scale
	
	protected float factorStart, factorEnd;
	
	protected float currentScaleDist, currentScale;
	
	private float randValue = 1.0f;
	
    protected bool mbIsReverseRoute = false;    
	protected RouteBoat mpRoute = null;

	public bool debugScale = false;
	private int currentSegment = -1;

	public override void Initialise(Vehicle vehicle, CountryView source, CountryView destination, Color color, Color colorRef)
	{
		base.Initialise (vehicle,source, destination, color, colorRef);
		name = VehicleNameGenerator.Boat.Generate();
		enabled=true;
        // Progress along the route runs from 0 at the start to 1 at arrival.
        mfFactor = 0.0f;
		currentScale = 0.5f;
		for(int loop = 0; loop < particleSystems.Length; loop++) {
			particleSystems[loop].Clear();
			particleSystems[loop].enableEmission = true;
		}

		// The source-to-destination route is tried first. Failing that, the opposite route is used
		// and sampled backwards through mbIsReverseRoute.
		mpRoute = CInterfaceManager.instance.GetRoute(vehicle.source.id, vehicle.destination.id);
		
		for(int i = 0; i < meshRenderers.Length; i++) {
			meshRenderers[i].material.SetColor("_Color", color);
			meshRenderers[i].material.SetColor("_SpecColor", colorRef);
		}		

        if (mpRoute != null)
        {
            mbIsReverseRoute = false;
        }
        else
        {
			mpRoute = CInterfaceManager.instance.GetRoute(vehicle.destination.id, vehicle.source.id);
            mbIsReverseRoute = true;
        }

        // With no route in either direction, the boat is returned at once and never moves.
        if (mpRoute == null)
        {
            // danger, no path!
			FinishRecycle();
			return;
        }

		transform.position = mpRoute.GetPositionFromSpline(0.0f, mbIsReverseRoute);
		transform.rotation = mpRoute.GetOrientationFromSpline(0.0f, mbIsReverseRoute);
		InitialiseDiseaseTrail();

		mStartPos = transform.position;

		mfDistance = mpRoute.Distance;
		// This per-unit-of-time rate is later multiplied by randValue and DeltaGameTime each
		// frame.
		mfFactorSpeed = boatSpeed * World.instance.gameSpeedModifier * VehicleObject.BASE_SPEED_MULTIPLIER * mpRoute.DistanceFactor;

		// The speed is jittered by ±10% and re-rolled whenever the boat enters a new route
		// segment.
		randValue = CUtils.FloatRand (0.9f, 1.1f);
		// On short routes the two scale ramps meet in the middle. For example, a distance of 2.0
		// is below 2.4, so each ramp covers 1.0.
		if (mfDistance < (2.0f * scaleDist))
		{
			currentScaleDist = (mfDistance * 0.5f);
		}
		else
		{
			currentScaleDist = scaleDist;
		}
		
		for(int i = 0; i < meshRenderers.Length; i++) {
			meshRenderers[i].enabled = true;
		}

		gameObject.SetActive(true);
		// Calling Update directly applies scale and position in the same frame the boat is
		// activated.
		Update ();
	}

	private void Update()
	{
		if(CGameManager.game == null)
			return;

		if(CGameManager.game.CurrentGameState == IGame.GameState.EndGame)
			return;

		for(int i = 0; i < particleSystems.Length; i++)
		{
			// The particle playback speed follows the game speed setting cast to a float.
			particleSystems[i].playbackSpeed = (float)CGameManager.game.ActualSpeed;
		}

        if (CGameManager.game.ActualSpeed != IGame.EActualSpeed.ACT_PAUSED)
        {
			
			// arrived was set on the frame progress reached 1, so the boat is drawn at the route
			// end once before the arrival is reported.
			if (arrived)
			{
				arrived = false;
				
				// arrive at destination
				CGameManager.game.VehicleArrived(mpVehicle, null);
				Recycle();
				
				return;
			}
			
			// update distance
			mfFactor += (mfFactorSpeed * randValue * CGameManager.game.DeltaGameTime);
            
			
			if (mpRoute == null)
			{
				Recycle();
				return;
			}

			float dist = mfFactor * mfDistance;
			
			// check for the boat being at either end of the route
			if (mfFactor >= 1.0f)
			{
				// Progress is clamped so the spline is never sampled past its end.
				mfFactor = 1.0f;
				arrived = true;
			}
			else if(dist < currentScaleDist)
			{
				// The boat grows from scaleOffset at the start to full size. With currentScaleDist
				// 1.2, dist 0.6 gives 0.5 + 0.5 × 0.5 = 0.75.
				currentScale = scaleOffset + ((dist / currentScaleDist) * scaleDelta);
			}
			else if(dist > (mfDistance - currentScaleDist))
			{
				// This mirrors the start ramp, shrinking back toward 0.5 as the remaining distance
				// approaches zero.
				currentScale = scaleOffset + ((mfDistance - dist) / currentScaleDist) * scaleDelta;
			}
			else
			{
				currentScale = 1.0f;
			}

			int segment = mpRoute.GetCurrentSegment(mfFactor, mbIsReverseRoute);

			if (segment != currentSegment)
			{
				randValue = CUtils.FloatRand(0.9f, 1.1f);
				currentSegment = segment;
			}

			scaleObject.transform.localScale = Vector3.one * currentScale;
			
			transform.position = mpRoute.GetPositionFromSpline(mfFactor, mbIsReverseRoute);
			transform.rotation = mpRoute.GetOrientationFromSpline(mfFactor, mbIsReverseRoute);

			UpdateDiseaseTrail();
        }
	}

	public override void Recycle ()
	{
		base.Recycle ();
		for (int i = 0; i < meshRenderers.Length; ++i)
		{
			meshRenderers[i].enabled = false;
		}

		enabled = false;

		for(int i = 0; i < particleSystems.Length; i++)
		{
			particleSystems[i].enableEmission = false;
		}

		// Disabling the component stops Update, but the coroutine still runs, so FinishRecycle
		// happens three seconds later.
		StartCoroutine(DoRecycle());
	}

	private IEnumerator DoRecycle()
	{
		yield return new WaitForSeconds(3.0f);

		FinishRecycle();
	}
}
