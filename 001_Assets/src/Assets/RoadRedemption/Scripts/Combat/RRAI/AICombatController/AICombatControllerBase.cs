/*
 * Base for AI combat components. It caches an RRActor's bike transform and rigidbody, rider
 * animation and combat helper components for subclasses, and tracks whether the weapon was started
 * up and whether the controller is actuated. Subclasses can extend StartupAIWeapon.
 */
using BradaNo.Tools;
using UnityEngine;

public abstract class AICombatControllerBase : MonoBehaviour
{
    protected RRActorController actorController;
    protected RiderAnimScript riderAnimScript;
    protected DontHurtYourselfScript dontHurtSelfScript;
    protected RRActor associatedActor;
    protected Transform bikeTransform;
    protected GeneralCombatController generalCombatController;
    protected Rigidbody bikeRigidbody;

    public WeaponSelector WeaponSelector { get; private set; }

    protected bool isWeaponStartedUp;

    public virtual void StartupAIWeapon()
    {
        isWeaponStartedUp = true;
    }

    /// <summary>
    /// Only the first call stores anything. Once associatedActor is set, later calls return early
    /// even for a different actor, so the cached references always belong to the first actor.
    /// </summary>
    public void SetImportantReferences(RRActor actor)
    {
        if(associatedActor != null)
        {
            return;
        }

        associatedActor = actor;
        bikeTransform = associatedActor.VehicleTransform;
        actorController = associatedActor.ActorController;
        riderAnimScript = associatedActor.RiderAnim;
        bikeRigidbody = associatedActor.Bike.Rigidbody;
        generalCombatController = associatedActor.UnchangingElements.myGeneralCombatScript;
        WeaponSelector = associatedActor.UnchangingElements.myWeaponSelectScript;
        dontHurtSelfScript = associatedActor.UnchangingElements.myDontHurtSelfScript;

    }

    public bool IsAICombatControllerRRActuated { get; private set; }


    public void RRActuateAICombatController()
    {
        if (IsAICombatControllerRRActuated == true)
        {
            return;
        }


        IsAICombatControllerRRActuated = true;
    }

    /// <summary>
    /// Stops this component's coroutines and disables it. Actuating again only sets the flag back
    /// and does not re-enable the component.
    /// </summary>
    public void RRDeactuateAICombatController()
    {
        if (IsAICombatControllerRRActuated == false)
        {
            return;
        }

        StopAllCoroutines();
        enabled = false;

        IsAICombatControllerRRActuated = false;
    }


}
