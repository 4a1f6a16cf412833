/*
 * Shows a co-op lab marker owned by one of the two diseases in the game. InitialiseLab attaches
 * it, applies the state one frame later, and names the owning disease in the tooltip. SetState and
 * SetAttackedState change stored values only when they differ, then call SetCurrentState. That
 * method recomputes the attacked, highlight, inactive and destroyed children and removes the lab
 * on NONE.
 */
using UnityEngine;
using System.Collections;

public class CoopLabObject : MapObject
{
	protected int diseaseId;
	protected ECoopLabState currentState = ECoopLabState.COOP_LAB_NONE;
	protected bool beingAttacked = false;

	public MapObject mapObject;

	public GameObject p1Highlight;
	public GameObject p2Highlight;
	public GameObject[] attackedObjects;
	public GameObject inactiveState;
	public GameObject destroyedState;

	public TooltipObject tooltip;

	public void Remove()
	{
		Cleanup();
		GameObject.Destroy (gameObject);		
	}

	public void InitialiseLab(int diseaseId, ECoopLabState labState, CountryView parent)
	{
		this.diseaseId = diseaseId;
		country=parent;
		country.AttachCoopLab(this);
		StartCoroutine(CoSetState(labState));

		// The tooltip uses the local disease's name when the ids match and the other disease's
		// name otherwise. It is set immediately, before the deferred state is applied.
		tooltip.Variables["s"] = diseaseId == CGameManager.game.GetMyDisease().id ? CGameManager.game.GetMyDisease().name : CGameManager.game.GetTheirDisease().name;
		tooltip.LocalisationTag = "IG_MouseOver_Help_On_Cure_Lab";
	}

	private IEnumerator CoSetState(ECoopLabState state)
	{
		yield return null;
		SetState(state);
	}

	public void SetState(ECoopLabState state)
	{
		// A duplicate state does nothing, and there is no fade handling, so a destroyed lab stays
		// as it is.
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
		for(int i = 0; i < attackedObjects.Length; i++)
		{
			GameObject obj = attackedObjects[i];
			if(obj != null)
				obj.SetActive(beingAttacked && currentState != ECoopLabState.COOP_LAB_DESTROYED);
		}
		// The highlight shows which player owns the lab and disappears once the lab is destroyed.
		p1Highlight.SetActive(currentState != ECoopLabState.COOP_LAB_DESTROYED && diseaseId == CGameManager.game.GetMyDisease().id);
		p2Highlight.SetActive(currentState != ECoopLabState.COOP_LAB_DESTROYED && diseaseId == CGameManager.game.GetTheirDisease().id);
		// Without an active-state child, an active lab shows only stateOn and its highlight.
		inactiveState.SetActive(!beingAttacked && currentState == ECoopLabState.COOP_LAB_INACTIVE);
		destroyedState.SetActive(currentState == ECoopLabState.COOP_LAB_DESTROYED);
		stateOff.SetActive(currentState == ECoopLabState.COOP_LAB_DESTROYED);
		stateOn.SetActive(currentState != ECoopLabState.COOP_LAB_DESTROYED);

		if (currentState == ECoopLabState.COOP_LAB_NONE)
		{
			Remove();
		}
	}

	public override void SetScaleFactor (float factor)
	{
		mapObject.SetScaleFactor(factor);

		float scale = min + factor * (max - min);
		Vector3 scl = Vector3.one;
		scl.z = scale;
		transform.localScale = scl;
	}

	public void Cleanup()
	{
		CInterfaceManager.instance.RemoveScaleObject(this);
	}
}
