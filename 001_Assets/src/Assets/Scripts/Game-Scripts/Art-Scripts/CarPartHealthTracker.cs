/*
 * Tracks the health of one breakable car part and moves it through three states: intact mesh
 * shown, damaged mesh shown, nothing left. Hits are throttled to one per half second. Ray-trace
 * weapon hits go mostly to the car's own CarHealthTracker, and the part keeps a small share. When
 * the part breaks, the intact renderer on the parent is hidden and the damaged mesh shown.
 * Depending on DamageMeshType, the damaged mesh then stays, falls at once, or waits for a second
 * break. Falling reparents it under a shared container, breaks the child parts and either
 * simulates it as a rigidbody or flies it by hand in a coroutine. The initializer must run before
 * any damage, because it fills the car references the damage path reads.
 */
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class CarPartHealthTracker : HealthTracker
{
    /// <summary>
    /// Chosen per part in the inspector. The two rigidbody types need a Rigidbody and a Collider on
    /// damagedMesh, which initialization checks.
    /// </summary>
    public enum DamageMeshType { NO_DAMAGE_MESH_BEHAVIOR, RIGIDBODY_DAMAGE_MESH_WITHOUT_HP, RIGIDBODY_DAMAGE_MESH_WITH_HP };
    /// <summary>
    /// A part starts at the default UNDAMAGED_MESH_ONCAR. It passes through DAMAGED_MESH_ONCAR only
    /// for the with-HP type and ends at NO_MESHES_LEFT_TO_DEAL_WITH. From then on all damage is
    /// ignored until ResetHealthScript.
    /// </summary>
    public enum CarPartDamagedState { UNDAMAGED_MESH_ONCAR, DAMAGED_MESH_ONCAR, NO_MESHES_LEFT_TO_DEAL_WITH }

    /// <summary>
    /// Compared with &gt;, so a part may still fall while exactly 30 are listed, letting the list
    /// reach 31.
    /// </summary>
    const int MaxRigidbodyCarPartsAllowedInTheScene = 30;
    const float TimeForNonRigidbodyDamagedPartToMove = 5;
    const float NonRigidbodyDamagedPartDrag = 0.2f;
    const float NonRigidbodyDamagedPartInitSpinSpeed = 900;
    const float NonRigidbodyDamagedPartAngularDrag = 0.5f;
    const float MaxYCarPartVelocity = 5;

    /// <summary>
    /// Applied by hand in the fly-off coroutine, because that path moves the mesh without rigidbody
    /// simulation. It is read once, when the component is created.
    /// </summary>
    Vector3 GravityAccelerationForNonRigidbodyDamagedPart = Physics.gravity;

    [SerializeField]
    [Tooltip("What happens when the HP of this piece of the car reaches zero. Does it simply display the damaged mesh with no behavior? Does it create a damaged mesh that immediately falls off the car? Does it create a damaged mesh that has its own HP, which won't fall off of the car until its own hp goes to zero?")]
    DamageMeshType damageMeshType;

    public GameObject damagedMesh;
    [SerializeField]
    [Tooltip("The amount of health we should start with.")]
    float initialHP = 90;

    [SerializeField]
    [Tooltip("When the damaged mesh falls off we activate these gameObjects(Things inside the vehicle usually that were not visible before), like exposed wires or boxes of drugs in the trunk, etc.")]
    GameObject[] gameObjectsToActivateWhenMeshFallsOff;
    protected Rigidbody damagedMeshRigidbody;
    CarHealthTracker mainCarHealthScriptForGunDamage;
    CarMainColliderScript mainCarColliderScript;
    protected Rigidbody carRigidbody;

    Collider thisCollider;
    CarPartHealthTracker[] childCarPartHealthTrackers;

    /// <summary>
    /// Shared by every part. The first part to fall creates the container and later parts reuse it,
    /// and it is recreated once destroyed.
    /// </summary>
    static Transform damagedMeshContainer;
    CarPartDamagedState currentDamageState;

    protected override bool AttemptRRInitializeHealthTracker(RRParticipant participant)
    {
        base.AttemptRRInitializeHealthTracker(participant);
        // The serialized initialHP is replaced here, so each part starts at 1 HP and every clamp
        // in this class tops out at 1.
        initialHP = 1;
        CurrentHealth = initialHP;

        // Walks up from this transform to the car root to find the car's health tracker, rigidbody
        // and collider script.
        FindCarThatThisPartBelongsTo(transform);

        thisCollider = GetComponent<Collider>();

        if (damagedMesh != null)
        {
            //If this damaged mesh has a rigidbody we're assuming it should fall off of the car when it's time, and that it also has a collider.
            if (damagedMesh.GetComponent<Rigidbody>() != null)
            {
                damagedMeshRigidbody = damagedMesh.GetComponent<Rigidbody>();
                if (!damagedMesh.GetComponent<Collider>())
                {
                    PDLogger.LogError(damagedMesh, "Asset-Our damaged mesh " + damagedMesh.name + " on our car doesn't have a collider component! It needs that if it's going to be able to fall off of this car and bounce around!");
                    RRUtility.ErrorPause();
                    return false;
                }
            }
            else if (damageMeshType != DamageMeshType.NO_DAMAGE_MESH_BEHAVIOR)//If it doesn't have a rigidbody, it doesn't make sense to be on the damaged mesh type rigidbody
            {
                PDLogger.LogError(damagedMesh, "Asset-The behavior you're selected for the car part " + name + " requires a rigidbody on our damaged mesh but none is found!");
                RRUtility.ErrorPause();
                return false;
            }

        }
        else
        {
            //If this part of the car doesn't have a damaged mesh, please make sure that such a mesh isn't required by the damage mesh type
            if (damageMeshType != DamageMeshType.NO_DAMAGE_MESH_BEHAVIOR)
            {
                PDLogger.LogError(this, "Asset-No damaged mesh found for car part " + name + " yet the damaged mesh type says there should be!");
                RRUtility.ErrorPause();
            }
            // With no damaged mesh there is nothing to swap, so the part starts in the final state
            // and ignores all later damage.
            currentDamageState = CarPartDamagedState.NO_MESHES_LEFT_TO_DEAL_WITH;
        }

        // GetComponentsInChildren also returns this component. The enabled-collider test in
        // RemoveAllHpFromCarPartChildren skips it, because this part's collider is always disabled
        // before that runs.
        childCarPartHealthTrackers = gameObject.GetComponentsInChildren<CarPartHealthTracker>();

        return true;
    }

    public CarPartDamagedState DamageState
    {
        get
        {
            return currentDamageState;
        }
    }

    /// <summary>
    /// A part has no kill of its own, so credit goes to the car's health tracker if one was found.
    /// </summary>
    public override void ClaimCreditForKill(RRActor ourAttackingActor, float timeCreditClaimedFor, MeleeCombatScript.KillType howAmIBeingKilled)
    {
        if (mainCarHealthScriptForGunDamage != null)
            mainCarHealthScriptForGunDamage.ClaimCreditForKill(ourAttackingActor, timeCreditClaimedFor, howAmIBeingKilled);
    }

    public void DamageDealtAttemptFromCarCollision(float damageWeWantToTakeOff)
    {
        // Passing no attacker means collision damage is never forwarded to the car tracker. The
        // part takes it in full, subject to the 0.5 s throttle.
        DamageDealtAttempt(damageWeWantToTakeOff, null, null);
    }

    public override bool DamageDealtAttempt(float damageWeWantToTakeOff, GameObject attacker, Collider colliderThatWasHit = null, WeaponBase weaponDoingDamage = null, bool isCritAttack = false, bool isDamageReduced = false)
    {
        // Only one hit per 0.5 s counts, and hits inside that window are dropped yet still return
        // true.
        if (Time.time > momentOfLastDamageDealt + 0.5f)
        {
            momentOfLastDamageDealt = Time.time;
            if (attacker != null && mainCarHealthScriptForGunDamage != null)
            {
                RRActor attackingActor = attacker.GetComponent<RRActor>();
                if (attackingActor != null)
                {
                    WeaponBase attackingActorsCurrentWeaponSelected = attackingActor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected;
                    // Only hits from an actor holding a ray-trace weapon reach the car's health.
                    // The car takes the full amount and the part keeps 8%, so 50 damage costs the
                    // part 4.
                    if (attackingActorsCurrentWeaponSelected != null && attackingActorsCurrentWeaponSelected.GetComponent<RayTraceProjectileWeapon>() != null)
                    {
                        mainCarHealthScriptForGunDamage.DamageDealtAttempt(damageWeWantToTakeOff, attacker, colliderThatWasHit, null);
                        SubtractFromCurrentHealth(-damageWeWantToTakeOff * .08f);
                        return true;
                    }
                }
            }

            // Negated because SubtractFromCurrentHealth adds its argument.
            SubtractFromCurrentHealth(-damageWeWantToTakeOff);
        }
        return true;
    }

    public void PartShouldPopOffImmediately()
    {
        // Unlike the damage path, this hides the part whatever its health or state. It reaches the
        // fall-off only for the two rigidbody types.
        GetComponent<Collider>().enabled = false;
        transform.parent.GetComponent<Renderer>().enabled = false;

        if (damageMeshType == DamageMeshType.RIGIDBODY_DAMAGE_MESH_WITH_HP || damageMeshType == DamageMeshType.RIGIDBODY_DAMAGE_MESH_WITHOUT_HP)
        {
            damagedMesh.GetComponent<Renderer>().enabled = true;
            MakeAssociatedDamagedMeshFallOff();
        }
        currentDamageState = CarPartDamagedState.NO_MESHES_LEFT_TO_DEAL_WITH;
    }

    //In raceRoyale, when the car gets respawned, we should reset individual car parts
    public void ResetHealthScript()
    {
        // Reset keeps initialHP at 1. With no damaged mesh it stops here, so currentDamageState
        // stays as it was.
        initialHP = 1;
        if (damagedMesh == null)
        {
            return;
        }

        if (!damagedMesh.activeInHierarchy)
        {
            // The damaged mesh may have been deactivated by the end of the fly-off coroutine or by
            // DamagedCarPart's timeout.
            damagedMesh.SetActive(true);
        }

        currentDamageState = CarPartDamagedState.UNDAMAGED_MESH_ONCAR;
        CurrentHealth = initialHP;
        damagedMesh.GetComponent<Renderer>().enabled = false;
        // Restores the intact look: the intact mesh is the parent's renderer, and the damaged one
        // is hidden again.
        transform.parent.GetComponent<Renderer>().enabled = true;

        if (damagedMeshRigidbody != null)
        {
            // Freezes the damaged mesh again with no collision, so it stays put until the next
            // fall-off. The layer index is taken from the highest bit of the traffic manager's
            // mask.
            damagedMesh.GetComponent<Collider>().enabled = false;
            damagedMeshRigidbody.isKinematic = true;
            damagedMeshRigidbody.interpolation = RigidbodyInterpolation.None;
            damagedMesh.layer = RRUtility.GetHighestSetBit(Manager<RRTrafficManager>.Instance.NoMotionBlurLayer);

            DamagedCarPart damagedCarPartScript = damagedMeshRigidbody.GetComponent<DamagedCarPart>();
            if (damagedCarPartScript == null)
            {
                PDLogger.LogWarning(damagedMeshRigidbody, "This damaged mesh rigidbody doesn't have a DamagedMeshScript");
            }
            else
            {
                // Disabling DamagedCarPart stops its lifetime timer.
                // MakeAssociatedDamagedMeshFallOff re-enables it on the next physics fall.
                damagedCarPartScript.enabled = false;
            }
        }
    }

    public override void AddToCurrentHealth(float hpToAdd)
    {
        // Healing is capped at initialHP and never drops below zero.
        CurrentHealth = Mathf.Clamp(CurrentHealth + hpToAdd, 0, initialHP);
    }

    void FindCarThatThisPartBelongsTo(Transform currentTransformToCheck)
    {
        // The recursion stops at the first transform, starting with this one, that carries
        // CarMainColliderScript. Reaching the root without one disables this component.
        if (currentTransformToCheck.GetComponent<CarMainColliderScript>() != null)
        {
            if (currentTransformToCheck.GetComponent<CarHealthTracker>() != null)
                mainCarHealthScriptForGunDamage = currentTransformToCheck.GetComponent<CarHealthTracker>();
            else
                PDLogger.LogWarning(this, "Asset-No main car health script found on car " + currentTransformToCheck.name);

            if (currentTransformToCheck.GetComponent<Rigidbody>() != null)
                carRigidbody = currentTransformToCheck.GetComponent<Rigidbody>();

            mainCarColliderScript = currentTransformToCheck.GetComponent<CarMainColliderScript>();
        }
        else
        {
            if (currentTransformToCheck.parent != null)
                FindCarThatThisPartBelongsTo(currentTransformToCheck.parent);
            else
            {
                PDLogger.LogWarning(this, "Asset-No car found for our car part " + name + " to belong to! Car parts need to be on cars! Disabling script!");
				enabled = false;
                RRUtility.ErrorPause();
            }
        }
    }

    void RemoveAllHpFromCarPartChildren()
    {
        for (int i = 0; i < childCarPartHealthTrackers.Length; i++)
        {
            CarPartHealthTracker childCarPartHealthTracker = childCarPartHealthTrackers[i];
            Collider childCarPartsCollider = childCarPartHealthTracker.GetComponent<Collider>();
            // The test skips parts whose collider is already off, which means they have broken.
            // Passing -3000 takes each remaining child to zero, so it runs its own break logic,
            // which can cascade further down.
            if (childCarPartsCollider != null && childCarPartsCollider.enabled)
                childCarPartHealthTracker.SubtractFromCurrentHealth(-3000);
        }
    }

    protected override void SubtractFromCurrentHealth(float hpToSubtract)
    {
        // A part with nothing left ignores damage, which also prevents a second fall.
        if (currentDamageState == CarPartDamagedState.NO_MESHES_LEFT_TO_DEAL_WITH)
            return;

        // hpToSubtract is added, so damage arrives negative, and the result stays within
        // 0..initialHP. For example, health 1 with an argument of -0.4 gives 0.6.
        CurrentHealth = Mathf.Clamp(CurrentHealth + hpToSubtract, 0, initialHP);

        // When the car's collider script flags pop-off, any counted damage breaks the part at once
        // and skips the staged states.
        if (mainCarColliderScript.carPartsInvolvedInCollisionShouldPopOffImmediately)
        {
            CurrentHealth = 0;
            thisCollider.enabled = false;
            transform.parent.GetComponent<Renderer>().enabled = false;
            damagedMesh.GetComponent<Renderer>().enabled = true;

            if (damageMeshType == DamageMeshType.RIGIDBODY_DAMAGE_MESH_WITH_HP || damageMeshType == DamageMeshType.RIGIDBODY_DAMAGE_MESH_WITHOUT_HP)
            {
                MakeAssociatedDamagedMeshFallOff();
            }
            currentDamageState = CarPartDamagedState.NO_MESHES_LEFT_TO_DEAL_WITH;
        }
        else if (CurrentHealth <= 0)
        {
            // First break: swap to the damaged mesh, then the damage type decides the next state.
            if (currentDamageState == CarPartDamagedState.UNDAMAGED_MESH_ONCAR)
            {

                transform.parent.GetComponent<Renderer>().enabled = false;
                damagedMesh.GetComponent<Renderer>().enabled = true;

                if (damageMeshType == DamageMeshType.RIGIDBODY_DAMAGE_MESH_WITH_HP)
                {
                    currentDamageState = CarPartDamagedState.DAMAGED_MESH_ONCAR;
                    // The damaged mesh gets a second health pool, though later hits are still
                    // clamped into 0..initialHP.
                    CurrentHealth = 80;
                }
                else if (damageMeshType == DamageMeshType.RIGIDBODY_DAMAGE_MESH_WITHOUT_HP)
                {
                    thisCollider.enabled = false;
                    MakeAssociatedDamagedMeshFallOff();
                    currentDamageState = CarPartDamagedState.NO_MESHES_LEFT_TO_DEAL_WITH;
                }
                else if (damageMeshType == DamageMeshType.NO_DAMAGE_MESH_BEHAVIOR)
                {
                    thisCollider.enabled = false;
                    currentDamageState = CarPartDamagedState.NO_MESHES_LEFT_TO_DEAL_WITH;
                }
            }
            else if (currentDamageState == CarPartDamagedState.DAMAGED_MESH_ONCAR)
            {
                // Second break, reachable only for the with-HP type.
                if (damageMeshType == DamageMeshType.RIGIDBODY_DAMAGE_MESH_WITH_HP)
                {
                    thisCollider.enabled = false;
                    MakeAssociatedDamagedMeshFallOff();
                    currentDamageState = CarPartDamagedState.NO_MESHES_LEFT_TO_DEAL_WITH;
                }
            }
        }
    }

    protected virtual void MakeAssociatedDamagedMeshFallOff()
    {
        // Children are broken before this mesh moves, so every still-attached child part comes off
        // as well.
        RemoveAllHpFromCarPartChildren();

        // Sampled first, so the detached mesh can inherit the car's motion.
        Vector3 velocityOfCarAtTimeOfImpact = carRigidbody.velocity;

        if (damagedMeshContainer == null)
        {
            // Online, the container hangs under the multiplayer controller. Offline, it hangs
            // under the scene's dynamic object container.
            if (OnlineMultiplayerController.onlineModeOn)
                damagedMeshContainer = OnlineMultiplayerController.Instance.gameObject.AddNewChild("Damaged Meshes").transform;
            else
                damagedMeshContainer = Manager<RRSceneManager>.Instance.DynamicObjectContainer.AddNewChild("Damaged Meshes").transform;
        }

        // Reparenting detaches the mesh from the car, so it no longer follows it.
        damagedMesh.transform.parent = damagedMeshContainer;

        if (ConditionsPermitRigidbodyCarPartsToFallOff())
        {
            damagedMesh.GetComponent<Collider>().enabled = true;
            damagedMesh.layer = RRUtility.GetHighestSetBit(Manager<RRTrafficManager>.Instance.DamageLayer);
            // Counted in the shared list toward the cap. DamagedCarPart removes it when its
            // lifetime ends.
            Manager<RRTrafficManager>.Instance.activeCarMeshList.Add(damagedMesh);

            DamagedCarPart damagedCarPartScript = damagedMeshRigidbody.GetComponent<DamagedCarPart>();
            if (damagedCarPartScript == null)
            {
                PDLogger.LogWarning(damagedMeshRigidbody, "This damaged mesh rigidbody doesn't have a DamagedMeshScript");
            }
            else
            {
                damagedCarPartScript.enabled = true;
            }

            damagedMeshRigidbody.isKinematic = false;
            damagedMeshRigidbody.interpolation = RigidbodyInterpolation.Interpolate;

            damagedMeshRigidbody.velocity = velocityOfCarAtTimeOfImpact;
            damagedMeshRigidbody.AddTorque(Random.onUnitSphere * 7, ForceMode.VelocityChange);
            // Pushes outward along the line from the car's centre to this part, scaled by 5. A
            // part 2 units right of centre gets 10 units/s more to the right.
            damagedMeshRigidbody.AddForce((transform.position - carRigidbody.position) * 5, ForceMode.VelocityChange);//This force will help it get away from the car
        }
        else if (damagedMeshRigidbody && damagedMesh.activeInHierarchy)
        {
            // Otherwise, if the mesh has a rigidbody and is active, it is flown by hand. Its
            // collider is not enabled on this path.
            StartCoroutine(MakeDamagedMeshFlyOffCarByMovingItsTransform(damagedMeshRigidbody, velocityOfCarAtTimeOfImpact));
        }

        // Runs on both paths, and also when neither path applies.
        ActivateHiddenGameObjects();
    }

    bool ConditionsPermitRigidbodyCarPartsToFallOff()
    {
        // Trailer builds always allow physics parts, ignoring quality and the cap.
        if(Manager<RROverseer>.Instance.isTrailerBuild)
        {
            return true;
        }

        if (OnlineMultiplayerController.onlineModeOn)
        {
            //Quality, duh.
            if (!QualitySettingsManager.CurrentQualityLevel.highQualityCollisions)
            {
                return false;
            }

            //We should have a limit on how many rigidbody car parts can fall off, so the framerate doesn't start to decline.
            if (Manager<RRTrafficManager>.Instance.activeCarMeshList.Count > MaxRigidbodyCarPartsAllowedInTheScene)
            {
                return false;
            }
            return true;
        }
        else
        {
            //If there are multiple participants in the scene
            //If this is TDM, our scene is a gun range, so there are multiple participants. 
            //If it's another mode that has conditions where every human would not be a player at first, it would trigger this function.
            //We only want to have to deal with the framerate impact of rigidbodies falling off when there are multiple participants right now.
            //So we should, in this case, check if there are multiple participants in the scene. 
            if (RRGameMode.Current.Players.Count > 1 || RRSceneExtensions.IsCurrent(RRScene.ImminentDeath))
            {
                return false;
            }

            //Quality, duh.
            if (!QualitySettingsManager.CurrentQualityLevel.highQualityCollisions)
            {
                return false;
            }

            //We should have a limit on how many rigidbody car parts can fall off, so the framerate doesn't start to decline.
            if (Manager<RRTrafficManager>.Instance.activeCarMeshList.Count > MaxRigidbodyCarPartsAllowedInTheScene)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Fakes a fall-off without physics. For 5 seconds it integrates velocity with gravity and
    /// horizontal drag and spins the mesh with decaying speed, then deactivates it.
    /// </summary>
    System.Collections.IEnumerator MakeDamagedMeshFlyOffCarByMovingItsTransform(Rigidbody damagedMeshToMakeMove, Vector3 velocityOfCarAtTimeOfImpact)
    {
        float momentOfCoroutineStart = Time.time;
        Vector3 initialForceAwayFromCar = (damagedMeshToMakeMove.transform.position - carRigidbody.position) * 5f;//This force will help it get away from the car

        //if the car is flipping 
        float yVelOfCarImpact = velocityOfCarAtTimeOfImpact.y;
        // A falling car, with negative y, becomes a small upward kick: -8 becomes 2.
        if (velocityOfCarAtTimeOfImpact.y < 0)
            yVelOfCarImpact = Mathf.Abs((velocityOfCarAtTimeOfImpact.y * 0.25f));

        // x and z are clamped to 3..7, which drops their sign. So -12 becomes 3 and 20 becomes 7,
        // and the part always starts drifting toward positive x and z before the outward push is
        // added.
        Vector3 modifiedVelocityOfCarAtTimeOfImpact = new Vector3
            (Mathf.Clamp(velocityOfCarAtTimeOfImpact.x, 3, 7),
            Mathf.Clamp(Mathf.Min(yVelOfCarImpact, Random.Range(MaxYCarPartVelocity, 3.5f)), MaxYCarPartVelocity, 10),
            Mathf.Clamp(velocityOfCarAtTimeOfImpact.z, 3, 7));

        // One frame of gravity is folded into the start velocity.
        Vector3 currentVelocity = modifiedVelocityOfCarAtTimeOfImpact + initialForceAwayFromCar + GravityAccelerationForNonRigidbodyDamagedPart * Time.deltaTime;

        Vector3 rotationAxis = Random.onUnitSphere;
        float currentSpinSpeed = NonRigidbodyDamagedPartInitSpinSpeed;

        //We won't be using a rigidbody, but we can manual apply the effect of gravity ourselves, as well as a drag force.
        while (Time.time < momentOfCoroutineStart + TimeForNonRigidbodyDamagedPartToMove)
        {
            // Drag acts only on x and z, removing 0.2 of their value per second. Only gravity
            // changes y.
            currentVelocity += GravityAccelerationForNonRigidbodyDamagedPart * Time.deltaTime - new Vector3(currentVelocity.x, 0, currentVelocity.z) * NonRigidbodyDamagedPartDrag * Time.deltaTime;
            // Moves the mesh through the field, not the parameter. The caller passes that same
            // rigidbody.
            damagedMeshRigidbody.position += currentVelocity * Time.deltaTime;
            
            //Since this mesh isn't going to bounce off the ground or collide with any other surfaces, we can simply turn it.
            //Angular drag using Euler angles in quaternions doesn't seem possible, so I'm doing angular drag a different way
            currentSpinSpeed -= (currentSpinSpeed * NonRigidbodyDamagedPartAngularDrag * Time.deltaTime);
            damagedMeshRigidbody.rotation *= Quaternion.Euler(rotationAxis * currentSpinSpeed * Time.deltaTime);
            yield return null;
        }
        // Deactivated after the flight. ResetHealthScript reactivates it.
        damagedMeshRigidbody.gameObject.SetActive(false);
    }

    void ActivateHiddenGameObjects()
    {
        for (int i = 0; i < gameObjectsToActivateWhenMeshFallsOff.Length; i++)
        {
            GameObject gameObjectToActivate = gameObjectsToActivateWhenMeshFallsOff[i];
            // Objects that are already active are left alone.
            if (!gameObjectToActivate.activeInHierarchy)
                gameObjectToActivate.SetActive(true);
        }
    }
}
