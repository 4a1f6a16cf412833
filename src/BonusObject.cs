/*
 * Shows a pooled, clickable bubble over a country for one BonusIcon. Initialise resets all flags
 * and places the bubble inside the country, away from screen edges and the multiplayer HUD band.
 * Update counts game time, then either auto-pops the bubble or asks the game to hide it once
 * lifeMax is exceeded. A click pops it, registers the click and notifies the game, while a hide
 * sets the animator's "Dead" flag. When the animation finishes, DeathCallback tells the game about
 * the hide unless the bubble was clicked, then returns the object to the pool on the next frame.
 */
using UnityEngine;
using System.Collections;

using BravoVel;

public class BonusObject : ScaleObject
{
	public GameObject	bonusParent;
	public Animator		bonusAnimator;
	public MeshRenderer	iconRenderer;
	public string		bubbleSoundFX;
	public string		bubbleInteractFX, bubblePopFX;
    
	/// <summary>
	/// Initialise overwrites this with the bonus's showTime plus 1.25 seconds. A value of 0 turns
	/// off the timed hide.
	/// </summary>
	public float lifeMax = 6.25f;
	public float soundDelay = 0.2f;
    public bool isVisible = true;

	[HideInInspector]
	public BonusIcon.EBonusIconType type;
    [HideInInspector]
    public CountryView mpCountry;
	[HideInInspector]
	public BonusIcon mpBonus;
	/// <summary>
	/// mbUnclickable blocks hover and clicks. mbHideTrigger makes the timed hide request happen
	/// only once. mbBlocked rejects further clicks until ForgetBubbleClick. mbDead blocks clicks
	/// between DeathCallback and the next Initialise.
	/// </summary>
	internal bool mbUnclickable;
    internal bool mbHideTrigger;
	internal bool mbClicked;
	internal bool mbDieing;
	internal bool mbDead;
	internal bool mbBlocked;
	internal int bonusID;
    private float mfLifeCurrent;
	internal bool autoPop;
	internal Disease owner;
	public Collider bonusCollider;

    /// <summary>
    /// These record hide requests that arrive before Initialise. Initialise reads them but does not
    /// reset them.
    /// </summary>
    public bool startHide = false;
    public bool hide = false;
	public bool initialised = false;

	public bool hovered = false;

	Renderer[] renderers;

	private void Awake()
	{
		// Renderers in all children are cached once, so SetVisible can toggle them all.
		renderers = GetComponentsInChildren<Renderer>();
	}

    public bool HasBeenClicked
    {
        get { return mbClicked; }
    }

    private bool RecheckPos(Vector3 pos)
    {
        // Returns true when the position must be rejected: it lies beyond the world bounds or, in
        // multiplayer, inside the top-centre HUD band.
        if (pos.y > 7.3f || pos.x > 18.0f || pos.x < -18.0f)
        {
            return true;
        }

        // feels bad to have them here, but make sure they don't show in the HUD
        if (CGameManager.gameType == IGame.GameType.VersusMP || CGameManager.gameType == IGame.GameType.CoopMP)
        {
            if (pos.y > 6.0f && (pos.x > -8.0f && pos.x < 8.0f))
            {
                return true;
            }
        }
        return false;
    }

	
	public void Initialise(BonusIcon bonus, CountryView country, Vector3? startPos = null)
	{
		initialised = true;
		bonusParent.SetActive( true );
		mbUnclickable = false;
        mbHideTrigger = false;
		mbClicked = false;
		mbDieing = false;
		mbDead = false;
		mbBlocked = false;
        mfLifeCurrent = 0.0f;
        // The bubble stays 1.25 seconds longer than the bonus's show time before a hide is
        // requested.
        lifeMax = bonus.showTime + 1.25f;
        autoPop = false;

		type = bonus.type;
		bonusID = bonus.id;
		mpBonus = bonus;
        mpCountry = country;

		Vector3 pos;

		if(startPos.HasValue)
		{
			pos = startPos.Value;
		}
		else
		{
			pos = mpCountry.GetRandomPositionInsideCountry();
		}

        // Up to 100 random positions are tried, and if all are rejected the last one is kept
        // anyway. A given startPos that fails the check is replaced as well.
        for (int i = 0; RecheckPos(pos) && i < 100; ++i)
        {
            pos = mpCountry.GetRandomPositionInsideCountry();
        }

		transform.position = pos;
        // The position is stored on the bonus relative to the country.
        bonus.position = pos - country.transform.position;

        // An early DoHideImmediate suppresses both the Restart trigger and the sound. An early
        // DoHide suppresses only the Restart trigger.
        if (!hide)
        {
            if (!startHide)
            {
                bonusAnimator.SetTrigger("Restart");
            }
            StartCoroutine(PlaySFX(bubbleSoundFX));
        }

        // refresh since object has just been retrieved from pool
        if (bonusCollider == null)
        {
            bonusCollider = GetComponent<Collider>();
        }
	}


	private void Update()
	{	
		IGame game = CGameManager.game;
		if(game == null)
			return;

		if(game.CurrentGameState == IGame.GameState.EndGame)
			return;

        mfLifeCurrent += game.DeltaGameTime;

        if (autoPop)
        {
            // The auto-pop waits for more than one second of game time and fires once, because
            // autoPop is cleared. It clicks through the same game path as a player click.
            if (mfLifeCurrent > 1f && !mbClicked && !mbDieing && (!mpBonus.disableAutoHide || CGameManager.IsCureGame)) //Cure AI can pop any bubbles
            {
                autoPop = false;
                CInterfaceManager.instance.RegisterBubbleClick(this);
                game.ClickBonusIcon(mpBonus);
                mbClicked = true;
            }
        }
        else if (mfLifeCurrent > lifeMax && !mbHideTrigger && !mbDieing && !mbClicked && lifeMax != 0.0f && !mpBonus.disableAutoHide)
        {
            // The game is only asked to hide the bubble. mbHideTrigger prevents asking again on
            // later frames.
            mbHideTrigger = true;
            game.StartHideBonusIcon(mpBonus);
        }
	}

	public bool IsEnding()
	{
		return mbClicked || mbDieing;
	}

    public void DoHide()
    {
        // Before Initialise, the request is only recorded and is acted on during Initialise.
        if (!initialised)
        {
            startHide = true;
            return;
        }
        mbDieing = true;
        bonusAnimator.SetBool("Dead", true);
    }

    public void DoHideImmediate()
    {
        if (!initialised)
        {
            hide = true;
            return;
        }
        mbUnclickable = true;
        DoHide();
        // this only happens because new, in-visible bonuses would have called hide immediate without having
        // the chance to play their idle animation
        if (!isVisible)
        {
            lifeMax = 6.25f;
            CInterfaceManager.instance.RecycleObject(gameObject);
        }
    }
	
	private void OnMouseOver()
	{
		if(CGameManager.game.CurrentGameState == IGame.GameState.EndGame)
			return;

		bool mouseOverUI = CUIManager.instance.IsHovering();


		// hovered is tracked even while the bubble is dying, but the hover animation and the
		// country-select DNA preview run only for a bubble that can still be clicked.
		if (!mbClicked && !mbUnclickable && !mouseOverUI)
		{
            this.hovered = true;
		}

		if (mbClicked || mbDieing || mbUnclickable || mouseOverUI	) return;

        bonusAnimator.SetBool("Hover", true);

        if (type == BonusIcon.EBonusIconType.COUNTRY_SELECT)
        {
            CCountrySelect.instance.SetBonusDNA(mpCountry);
        }
	}
	
	private void OnMouseExit()
	{
		bonusAnimator.SetBool("Hover", false);

		this.hovered = false;
	}	
	
	public void OnMouseDown()
	{
        if(!CInterfaceManager.instance.CanClickBubble())
            return;

		if(mbUnclickable) return;

		if(mbBlocked || CUIManager.instance.IsHovering()) return;
		
		if(mbClicked || mbDead) return;

		if(!isVisible) return;

		if(CGameManager.game.CurrentGameState == IGame.GameState.EndGame) return;

        if (CGameManager.IsTutorialGame)
        {
            if (BravoVel.TutorialSystem.IsModuleActive("15A"))
                return;
        }

		// Every type except NUKE blocks further clicks until ForgetBubbleClick clears the flag.
		mbBlocked = (type != BonusIcon.EBonusIconType.NUKE);
        if (!string.IsNullOrEmpty(bubbleInteractFX))
        {
            CSoundManager.instance.PlaySFX(bubbleInteractFX);
        }

        if (type == BonusIcon.EBonusIconType.COUNTRY_SELECT)
        {
            DoBubblePop(CNetworkManager.network.LocalPlayerInfo.disease);
            CCountrySelect.instance.CountrySelected(mpCountry, this.transform.position);

            if (BravoVel.TutorialSystem.IsModuleActive("2A") || BravoVel.TutorialSystem.IsModuleActive("C2"))
            {
                PIETutorialSystem pietutorial = (PIETutorialSystem)BravoVel.TutorialSystem.Instance;
                pietutorial.StartCoroutine(pietutorial.UpdateTutorial());
            }
        }
        else
        {
            // For these two types the collider is turned off and a pulse replaces the hover, with
            // the animator forced back to normal speed.
            if (type == BonusIcon.EBonusIconType.NEURAX || type == BonusIcon.EBonusIconType.NECROA)
            {
                bonusCollider.enabled = false;
                bonusAnimator.SetTrigger("Pulse");
                bonusAnimator.speed = 1.0f;
            }

            // A nuke is not popped here. The interface manager keeps the reference and triggers it
            // after the animation.
            if (type == BonusIcon.EBonusIconType.NUKE)
            {
                // save reference so we can trigger it once the animation is complete
                CInterfaceManager.instance.nukeBubble = this;
            }
            else
            {
                // Neurax bubbles pop silently.
                DoBubblePop(CNetworkManager.network.LocalPlayerInfo.disease, type != BonusIcon.EBonusIconType.NEURAX);
            }

            CInterfaceManager.instance.RegisterBubbleClick(this);
            CGameManager.game.ClickBonusIcon(mpBonus);
        }		
		
		// Any accepted click sets this flag on the interface manager, including a country-select
		// click, which is not registered above.
		CInterfaceManager.instance.mbBubbleClick = true;
	}

	/// <summary>
	/// Called once the bubble has finished popping and the animation controller has gone back to Idle
	/// </summary>
	private void DeathCallback()
	{
		// hmm, this feels bad, but we do not want to process anything if effect was still clicked
		if (CGameManager.game != null && mbClicked == false)
        {
            CGameManager.game.HideBonusIcon(mpBonus);
			if( mpBonus.type == BonusIcon.EBonusIconType.NEXUS_FOUND )
			{
				CInterfaceManager.instance.DestroyNexus(mpCountry.GetCountry());
			}
        }

		// mbDead keeps OnMouseDown rejecting clicks until Initialise reuses the object.
		mfLifeCurrent = 0.0f;
		mbClicked = false;
		mbDieing = false;
		mbDead = true;

		StartCoroutine(Recycle());
	}

	private IEnumerator Recycle()
	{
		// The pool return is delayed by one frame.
		yield return null;
		CInterfaceManager.instance.RecycleObject(gameObject);		
	}

	public static BonusObject CreateBonus(BonusIcon.EBonusIconType type,Disease owner)
	{
		// The template depends on whether the owning disease is the local player's.
		BonusObject infoIconObj = GameObject.Instantiate(CInterfaceManager.instance.GetBonusTemplate(type,CNetworkManager.network.LocalPlayerInfo.disease==owner));
		infoIconObj.transform.parent = CInterfaceManager.instance.transform;
		infoIconObj.owner = owner;
		infoIconObj.lifeMax = 6.25f;
		return infoIconObj;
	}
	
	public void ForgetBubbleClick()
	{
        if (isVisible)
        {
            bonusCollider.enabled = true;
        }
		if(mbDieing)
		{
			// The speed is cast to int and clamped to 0–1, so any non-zero value plays the death
			// animation at speed 1 and zero freezes it.
			bonusAnimator.speed = Mathf.Clamp01((int)CGameManager.game.ActualSpeed);
			bonusAnimator.SetTrigger("ReDead");
		}
		else
		{
			bonusAnimator.SetTrigger("ReIdle");
		}
		mbBlocked = false;
	}

	public void DoBubblePop(Disease clicker = null,bool isPlaySound=true)
	{
        if (clicker != null)
        {
            // The pop is credited to the clicker, or to the owner when no clicker is given, in
            // which case owner must be set.
            clicker.bubblesPopped++;
        }
        else
        {
            owner.bubblesPopped++;
        }
		GetComponent<Collider>().enabled = false;
		bonusAnimator.speed = 1.0f;
		mbClicked = true;
        // "Clicked" plays for the owner's own pops or when ownership is unknown. "Clicked_MP"
        // plays when another disease pops the bubble.
        bonusAnimator.SetBool((clicker == null || owner == null || clicker == owner) ? "Clicked" : "Clicked_MP", mbClicked);

        if (isPlaySound)
        {
            // The coroutine runs on the sound manager, so the delayed sound still plays if this
            // object is deactivated or recycled first.
            CSoundManager.instance.StartCoroutine(PlaySFX(bubblePopFX));
        }
	}

    private IEnumerator PlaySFX(string bubbleSound)
    {
        yield return new WaitForSeconds(soundDelay);
        // The sound is skipped if the bubble was hidden during the delay.
        if (isVisible)
        {
            CSoundManager.instance.PlaySFX(bubbleSound);
        }
    }

	public void SetVisible( bool b )
	{
		for(int i = 0; i < renderers.Length; i++)
		{
			renderers[i].enabled = b;
		}
        // The collider follows visibility, so a hidden bubble cannot receive mouse events.
        bonusCollider.enabled = b;
        isVisible = b;
	}

	public void SetUnclickable( bool b )
	{
		mbUnclickable = b;
	}
}
