/*
 * Lets the player stick a copy of the C4 onto whatever an armed side trigger touches, then
 * detonates that copy when its countdown ends. An attack press picks a side, starts the cooldown
 * coroutine and plays that side's animation. EnableStickyBombCollider then arms that side's
 * trigger. AttemptToStickToSomething spawns and places a copy and starts its
 * PipebombAndC4CountDownAndFuse, which later calls CountdownOver with it. When the cooldown ends,
 * the swing is reset and the held model is shown again.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class PlayerC4CombatController : PlayerExpendablesCombatController	{
	
	[SerializeField]
	private AudioSource stickyBombAttachAudio;
	
	[TooltipAttribute("When this collider is enabled, we'll be able to attach a sticky bomb onto something on our left side.")]
	[SerializeField] private Collider stickyCollider_LeftSide;
	[TooltipAttribute("When this collider is enabled, we'll be able to attach a sticky bomb onto something on our right side.")]
	[SerializeField] private Collider stickyCollider_RightSide;
	[TooltipAttribute("When our sticky bomb triggerbox collides with something, we'll send out a raytrace to get the point on the trigger where we want our sticky bomb to attach. The raytrace will intersect with these layers.")]
	[SerializeField] private LayerMask stickableLayersMask;
	
	private DroppableWeapon thisStickyBombWeapon;
    /// <summary>
    /// Side chosen by the last attack press; EnableStickyBombCollider reads it to decide which
    /// trigger to arm.
    /// </summary>
    private MeleeCombatScript.AttackSide currentStickySide;
    private bool EnoughTimePassedSinceLastAttack;
	private RaycastHit stickyBombRayCastHitData;
	
	/// <summary>
	/// Set by the first successful stick and cleared when the cooldown ends, so one swing spends at
	/// most one round even if several colliders touch the trigger.
	/// </summary>
	private bool stickyBombCopyStuckToSomethingThisSwing = false;
	private const float ExplosionRadiusForActingUponAI = 7f;
	
	public override void StartupWeapon()
	{
		base.StartupWeapon();
		EnoughTimePassedSinceLastAttack = true;
		if(GetComponent<DroppableWeapon>())
		{
			thisStickyBombWeapon = GetComponent<DroppableWeapon>();	
		}
		else
		{
			BradaNo.Tools.Logging.PDLogger.LogWarning(this,"We have a droppable weapon combat script assigned to a weapon that isn't a Droppable Weapon (doesn't have the DroppableWeapon script assigned to it)");
			RRUtility.ErrorPause();
		}
		
		// Both triggers start disabled, so nothing can be stuck until EnableStickyBombCollider
		// arms one.
		if(stickyCollider_RightSide)
			stickyCollider_RightSide.enabled = false;
		else
			BradaNo.Tools.Logging.PDLogger.LogWarning(this,"No right side collider on your weapon "+name);
		if(stickyCollider_LeftSide)
			stickyCollider_LeftSide.enabled = false;		
		else
			BradaNo.Tools.Logging.PDLogger.LogWarning(this,"No left side collider on your weapon "+name);
	}
	
	void Update()
	{
		CheckForInput();
	}
	
	private void CheckForInput()
	{
		// Input is ignored during the cooldown, during any grab move and for actors that are not
		// players.
		if(EnoughTimePassedSinceLastAttack&&meleeCombatScript.CurrentGrabMoveState == MeleeCombatScript.GrabMoveState.NONE && actorController.AssociatedActor.IsPlayer)
		{
			if(actorController.AttackLeft.Pressed || actorController.AttackRight.Pressed || actorController.Grab.Pressed)
			{
				if(actorController.AttackLeft.Pressed)
				{
				    // The one-arm profile cannot use the left attack; this return happens before
				    // the cooldown starts, so no time is spent.
				    if(actorController.AssociatedActor.IsPlayer && actorController.AssociatedActor.AssociatedPlayer.riderPrefab.playerProfile == RRRiderAttributes.PlayerProfile.CRY_BABY_ONE_ARM)
						return;
				}
			    if(!IsWeaponEmpty)
				{
                    StartCoroutine(WaitForAttackCooldownTime());
                    // When only Grab is pressed, neither branch runs, so the cooldown still starts
                    // and the weapon shifts to the side stored by the previous press.
                    if(actorController.AttackLeft.Pressed)
                    {
						currentStickySide = MeleeCombatScript.AttackSide.LEFT;
						riderAnimScript.AttachStickyBombLeft();
                    }
                    else if(actorController.AttackRight.Pressed)
                    {
						currentStickySide = MeleeCombatScript.AttackSide.RIGHT;
						riderAnimScript.AttachStickyBombRight();	
                    }
                   ShiftPhysicalWeaponToAppropriateHand(currentStickySide);
		
				}
			}
		}
	}
	public void EnableStickyBombCollider()
	{
		if(currentStickySide == MeleeCombatScript.AttackSide.LEFT)
			stickyCollider_LeftSide.enabled = true;
		else
			stickyCollider_RightSide.enabled = true;
	}
	
	/// <summary>
	/// Called on a stick and again when the cooldown ends, so a trigger never stays armed past one
	/// swing.
	/// </summary>
	public void DisableStickyBombCollider()
	{
		stickyCollider_LeftSide.enabled = false;
		stickyCollider_RightSide.enabled = false;
	}
	
	
	public void AttemptToStickToSomething(Collider thingToStickTo)
	{
		// Auto-aim helper colliders and the player's own colliders are skipped without disarming
		// the trigger, so the same swing can still hit something else.
		if(thingToStickTo.GetComponent<AutoAimHelperScript>())
			return;
				
		if(associatedPlayer.actor.UnchangingElements.myDontHurtSelfScript.selfColliders.Contains(thingToStickTo))
			return;
		
		DisableStickyBombCollider();
		
		Debug.Log("Sticky bomb sticks to " + thingToStickTo, thingToStickTo.gameObject);
		if(!stickyBombCopyStuckToSomethingThisSwing)
		{
			stickyBombCopyStuckToSomethingThisSwing = true;
			DecrementRoundsRemaining();
			stickyBombAttachAudio.RRPlay();
			// The placed bomb is a new copy; the held model stays hidden until the cooldown
			// coroutine shows it again.
			currentCopyOfPhysicalWeaponInHand = (GameObject)CreateExpendableCopyOfPhysicalWeapon();
			thisStickyBombWeapon.PhysicalWeapon.SetActive(false);
			
			Transform currentStickyBombTransform = currentCopyOfPhysicalWeaponInHand.transform;
			
			StickyBombRiderAttach stickyCheck = thingToStickTo.GetComponent<StickyBombRiderAttach>();
			if(stickyCheck != null)
			{
				Transform rider;
				rider = stickyCheck.transform;
				currentCopyOfPhysicalWeaponInHand.transform.SetParent(rider.parent);
			
				// Places the bomb 0.156 units behind and 0.107 units to the left of the hook along
				// the hook's own axes, parented to the hook's parent.
				currentCopyOfPhysicalWeaponInHand.transform.position = rider.position + rider.forward * -.156f + rider.right * -.107f;
				currentCopyOfPhysicalWeaponInHand.transform.localRotation = Quaternion.Euler(-95, 0f, 0f);
			}
			else if(StickBombOnCarAttachPoint(thingToStickTo))
			{					
			}
			else
			{
				// Uses the point on the collider's axis-aligned bounds nearest the bike, so the
				// bomb lands on the side facing the rider; SetParent keeps this world position.
				currentStickyBombTransform.position = thingToStickTo.ClosestPointOnBounds(associatedPlayer.actor.Bike.bikeTransform.position);
				currentStickyBombTransform.SetParent(thingToStickTo.transform);
			}
				
			if((currentCopyOfPhysicalWeaponInHand == null)||(currentCopyOfPhysicalWeaponInHand.GetComponent<StickyBombLight>()==null))
			{
				BradaNo.Tools.Logging.PDLogger.Log(this, "C4 doesn't have its light script setup properly");
				return;
			}
			StartCoroutine(currentCopyOfPhysicalWeaponInHand.GetComponent<StickyBombLight>().MakeLightBlink());
			
			PipebombAndC4CountDownAndFuse countdownScript = currentCopyOfPhysicalWeaponInHand.GetComponent<PipebombAndC4CountDownAndFuse>();
			countdownScript.StartCountdownAndFuse(thingToStickTo.transform);
			
			// The text object only exists after StartCountdownAndFuse instantiates it, so the
			// layer is set afterward.
			countdownScript.countdown3dText.gameObject.layer = this.gameObject.layer;
			
			//detachfromthisone
			currentCopyOfPhysicalWeaponInHand = null;
		}
	}
	
	/// <summary>
	/// Snaps the copy to the car attach point nearest its current position. Returns true whenever
	/// the collider leads to a car with an attach-point parent; otherwise returns false, so the
	/// bounds fallback runs.
	/// </summary>
	bool StickBombOnCarAttachPoint(Collider thingOurBombTouched)
	{
        RRCarReferences hitCarReferencesScript = thingOurBombTouched.GetComponent<RRCarReferences>();
		if(hitCarReferencesScript!= null)
		{
			RRCar RRCarThatWasHit = hitCarReferencesScript.RRCar;
			if(RRCarThatWasHit != null)
			{
		        if(RRCarThatWasHit.C4attachPointsParent != null)
				{
			    Transform closestAttachPoint = null;
			    // GetComponentsInChildren also returns the parent's own transform, so the parent
			    // itself can be chosen; squared distances compare correctly without a square root.
			    Transform[] tempTransformArray = RRCarThatWasHit.C4attachPointsParent.GetComponentsInChildren<Transform>();
			    Transform tempTransformC4 = currentCopyOfPhysicalWeaponInHand.transform;		  
			    float minDist = float.MaxValue;
			    for(int i = 0; i < tempTransformArray.Length; i++)
			    {
				    float distForThisC4Attachpoint = (tempTransformC4.position - tempTransformArray[i].position).sqrMagnitude;
				    if(distForThisC4Attachpoint < minDist)
				    {
					    minDist = distForThisC4Attachpoint;
					    closestAttachPoint = tempTransformArray[i];
				    }
			    }
			    if(closestAttachPoint != null)
			    {
				    currentCopyOfPhysicalWeaponInHand.transform.position = closestAttachPoint.position;
				    currentCopyOfPhysicalWeaponInHand.transform.rotation = closestAttachPoint.rotation;
				    currentCopyOfPhysicalWeaponInHand.transform.SetParent(closestAttachPoint.parent);
			    }
			    return true;	
				}
			    return false; //use the normal scenario
			}
			return false;
		}
		return false;	
	}
	
	/// <summary>
	/// Runs for MinTimeBetweenDrops seconds after each accepted press. At the end it re-enables
	/// input, disarms both triggers and allows a new stick. It shows the held model only if this
	/// weapon is still selected.
	/// </summary>
	private IEnumerator WaitForAttackCooldownTime()
	{
		EnoughTimePassedSinceLastAttack = false;
		yield return new WaitForSeconds(thisStickyBombWeapon.MinTimeBetweenDrops);
		EnoughTimePassedSinceLastAttack = true;
		DisableStickyBombCollider();
		stickyBombCopyStuckToSomethingThisSwing= false;
		
		if(!thisStickyBombWeapon.PhysicalWeapon.activeSelf && weaponSelector.currentWeaponSelected == thisStickyBombWeapon) thisStickyBombWeapon.PhysicalWeapon.SetActive(true);
	}
	
	/// <summary>
	/// Receives the placed copy when its countdown hits zero, spawns a pooled explosion there
	/// carrying this weapon and its max damage, then destroys the copy. It acts only when the
	/// weapon is a DroppableExplosiveWeapon and the copy still exists.
	/// </summary>
	public override void CountdownOver(GameObject copyToDetonate)
	{
		DroppableExplosiveWeapon attachedExplosiveWeapon = thisStickyBombWeapon as DroppableExplosiveWeapon;
		if(attachedExplosiveWeapon != null && copyToDetonate != null)
		{
			GameObject explosionGO = BradaNo.Tools.Manager<RRSpawnPool>.Instance.Spawn(attachedExplosiveWeapon.explosionObj, copyToDetonate.transform.position, Quaternion.identity, true) as GameObject;

			ExplosionScript explosionScript = explosionGO.GetComponent<ExplosionScript>();
			explosionScript.associatedWeapon = (WeaponBase)thisStickyBombWeapon;
			explosionScript.maxExplosionDamage = (thisStickyBombWeapon as DroppableExplosiveWeapon).MaxExplosionBaseDamagePts;
			
			explosionScript.Explode(ExplosionRadiusForActingUponAI);
			
			Destroy(copyToDetonate);
		}
		
	}
}
