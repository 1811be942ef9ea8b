/*
 * Gives every race participant a shared base: a comparer that orders participants along the road,
 * display names for gangs, and a lifetime in three stages. Callers run RRInitializeParticipant,
 * then RRInitializeParticipantForScene, then RRActuateParticipant, and each stage returns early
 * once its Is... flag is set. Subclasses hook in through the protected Attempt... virtuals, whose
 * results become those flags, and the teardown methods deactuate first when needed. Overhead
 * indicator textures pass through a priority table before they replace the current one, and online
 * mode swaps in its own position indicator and road data. In the editor, road placement moves the
 * transform onto the road.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using System;
using System.Text;
using UnityEngine;
using System.Collections;
using BradaNo.Tools.Presentation;
using System.Collections.Generic;

/// <summary>
/// Orders participants by RoadPosition.CompareTo, so both must hold a RoadPosition; this class sets
/// it in scene initialization or InitializeForMultiplayer and clears it in scene teardown.
/// </summary>
public class ParticpantRoadPositionComparer : IComparer<RRParticipant>
{
    public int Compare(RRParticipant x, RRParticipant y)
    {
        return x.RoadPosition.CompareTo(y.RoadPosition);
    }
}

public static class RRGangExtensions
{
    /// <summary>
    /// Maps a gang to its localized display name; None and any value without a case both give an
    /// empty string, and the second also logs an error.
    /// </summary>
    public static string FriendlyString(this RRGang gang)
    {
        switch(gang)
        {
            case RRGang.None:
                return string.Empty;
            case RRGang.SIGMA:
                return I2.Loc.ScriptLocalization.Gang.Sigma;
            case RRGang.REAPER:
                return I2.Loc.ScriptLocalization.Gang.Sixer;
            case RRGang.PHANTOM:
                return I2.Loc.ScriptLocalization.Gang.Imperial;
            case RRGang.JACKAL:
                return I2.Loc.ScriptLocalization.Gang.Jackals;
            default:
                PDLogger.LogErrorFormat("Unimplemented {0}: {1}", gang.GetType(), gang);
                return string.Empty;
        }
    }

    /// <summary>
    /// Wraps the display name in brackets; gangs with no display name give an empty prefix, so
    /// NameWithGang then shows the bare participant name.
    /// </summary>
    public static string FriendlyPrefix(this RRGang gang)
    {
        string friendlyName = gang.FriendlyString();
        if (!string.IsNullOrEmpty(friendlyName))
            return string.Format("[{0}]", friendlyName);

        return string.Empty;
    }
}

public class RRParticipant : MonoBehaviour
{
    #region Constants
    protected const int RoadNodesBehindFarthestBackPlayerToAutoCull_default = 15;
    protected const int RoadNodesBehindFarthestBackPlayerToAutoCull_summonedFromBehind = 40;
    protected const int RoadNodesAheadOfFurthestPlayerToAutoCull = 100;
    #endregion

    #region Exported Variables
    /// <summary>
    /// Read by OnValidate and set by SnapToNearestRoadNode; when true, the editor moves this
    /// transform onto roadPlacement's world placement.
    /// </summary>
    [Tooltip("When this is checked, road placement will update the transform position"), PDHeader("General Setup")]
    public bool useRoadPlacement;
    [Tooltip("Use this to place an object on the road")]
    public RoadPlacement roadPlacement;

    /// <summary>
    /// Also picks the rider-name list that AttemptRRInitializeParticipant draws from, and a gang
    /// takes precedence over isThisACop.
    /// </summary>
    [SerializeField,Tooltip("The name of the gang that will appear on the healthbar in our GUI.  Also determines what icon that shows up on the health bar.")]
    RRGang gang;

    public bool isThisACop;

    // All bikers and cars will not attack other bikers or advancedCars that are on the same team, but will attack everyone who's not on their team. This goes for attacking other AI and Player team members.
    [Tooltip("Every RRParticipants. AI Bikers and cars will not attack other bikers or advancedCars that are on the same team, but will attack everyone who's not on their team. This goes for attacking other AI and Player team members.")]
    public RRParticipant.Allegiance allegiance = RRParticipant.Allegiance.DoNotAttackThisTeam;

    [System.NonSerialized]
    public RRSummonerMaster.RelativeSummonPosEnum summonedPositionRelativeToPlayers = RRSummonerMaster.RelativeSummonPosEnum.NotSummonedAtAll;

    /// <summary>
    /// Its Value becomes participantName for Assassin-allegiance participants and boss actors, so
    /// it also reaches NameWithGang and the attacker's health bar.
    /// </summary>
    [SerializeField, Tooltip("For our boss characters, this name that will appear in the GUI when this participant is killed (HP=0). It only has GUI purposes. It's not referenced by any other part of code.  A name will be randomly chosen from this list.")]
    LocalizedString specialBossName;

    /// <summary>
    /// Filled by AttemptRRInitializeParticipant; Unity does not serialize it, so a freshly loaded
    /// participant starts with no name.
    /// </summary>
    [System.NonSerialized]
    public string participantName;

    /// <summary>
    /// Separate from the HealthTracker property, which is what AttemptToSetOverheadIndicatorTexture
    /// reads; that property has a protected setter and is not assigned in this class.
    /// </summary>
    [SerializeField, Tooltip("The health tracker script for this RRParticipant. Specifies the type of health system this participant will be using, as well as his max hp, etc.")]
    protected HealthTracker HealthTrackerScript;

    [SerializeField, Tooltip("The indicator that will hover over this participant. It will change appearance based on things like allegiance and the type of mission playing")]
    protected MultiIndicator indicatorPrefab;

    [Tooltip("This gui element will represent this RRParticipant (distance to the mission end zone) before he's been summoned from a summoner.")]
    public Sprite progressBarIconUnsummoned;

    [Tooltip("This gui element will represent this RRParticipant  (distance to the mission end zone) when he's still alive.")]
    public Sprite progressBarIconAlive;

    [Tooltip("This gui element will represent this RRParticipant (distance to the mission end zone) when he's dead.")]
    public Sprite progressBarIconDead;

    [SerializeField]
    Texture2D specialIndicatorTexture;

    [SerializeField, Tooltip("Will this actor's default overhead indicator spin?  This won't affect the overhead indicator if this participant is a racer or takedown target")]
    bool indicatorSpin;
    #endregion

    #region AI-only optional fields
    /// <summary>
    /// Only positive values are applied, as the Rigidbody velocity along VehicleTransform.forward
    /// at actuation.
    /// </summary>
    [Tooltip("Starting speed when activated")]
    public float SpeedOnActuation = 0.0f;

    [PDHeader("AI-only setup")]
    [Tooltip("The items (money, health, nitro) that this particular participant will drop upon death. It's ok to leave this slot empty if you don't want anything to be dropped on death.")]
    public ItemDropScript ItemDropPrefab;
	#endregion

	#region Class Code
	/// <summary>
	/// Raised by NotifiyParticipantThatHeDied before the progress bar icon switches to the dead
	/// sprite.
	/// </summary>
	public event Action ParticipantDiedEvent;

    // [Refactor:Participants] We can move towards a model where the participant themselves automatically initializes on Awake/Start
    // instead of having them have local state. Our nomenclature for the existing functions follows Unity Component-lifetime events
    #region RRParticipant Lifetime
    public bool IsParticipantRRInitialized { get; private set; }

    /// <summary>
    /// Once initialized it returns true without touching AssociatedPlayer. The player is stored
    /// before the attempt so overrides and IsPlayer can see it; if the attempt fails the flag stays
    /// false and a later call retries, possibly with a different player.
    /// </summary>
    public bool RRInitializeParticipant(RRPlayer associatedPlayer = null)
    {
        if(IsParticipantRRInitialized)
            return true;

        AssociatedPlayer = associatedPlayer;
        IsParticipantRRInitialized = AttemptRRInitializeParticipant();
        return IsParticipantRRInitialized;
    }

    /// <summary>
    /// Picks a display name: Assassins and boss actors get the localized boss name, then come the
    /// gang lists in the order Jackal, Phantom, Reaper, Sigma, then the cop list, so a gang member
    /// who is also a cop gets a gang name.
    /// </summary>
    protected virtual bool AttemptRRInitializeParticipant()
    {

        if (allegiance == Allegiance.Assassin || (this is RRActor && (this as RRActor).actorAISettings.isBoss))
        {
            participantName = specialBossName.Value;
        }
        else if (gang == RRGang.JACKAL)
        {
            participantName = RUL.Rul.RandElement(BradaNo.Tools.Manager<RROverseer>.Instance.RiderNames.jackalNames);
        }
        else if (gang == RRGang.PHANTOM)
        {
            participantName = RUL.Rul.RandElement(BradaNo.Tools.Manager<RROverseer>.Instance.RiderNames.phantomNames);
        }
        else if (gang == RRGang.REAPER)
        {
            participantName = RUL.Rul.RandElement(BradaNo.Tools.Manager<RROverseer>.Instance.RiderNames.reaperNames);
        }
        else if (gang == RRGang.SIGMA)
        {
            participantName = RUL.Rul.RandElement(BradaNo.Tools.Manager<RROverseer>.Instance.RiderNames.sigmaNames);
        }
        else if (isThisACop)
        {
            participantName = RUL.Rul.RandElement(BradaNo.Tools.Manager<RROverseer>.Instance.RiderNames.copNames);
        }

        // Fallback when no branch matched or the drawn entry was empty. participantName is not
        // cleared first, so a participant that matches no branch but still has a name from an
        // earlier initialization keeps it.
        if (string.IsNullOrEmpty(participantName))
            participantName = BradaNo.Tools.Manager<RROverseer>.Instance.RiderNames.RandomNonGangAssociatedNames;


        // Resets the progress-bar sprite, so a re-initialized participant no longer shows the dead
        // icon.
        currentProgressBarIcon = progressBarIconAlive;

        return true;
    }

    /// <summary>
    /// Does nothing when not initialized. An actuated participant is deactuated first, and teardown
    /// stops early only if that deactuation reports failure. The scene stage flag is not touched
    /// here.
    /// </summary>
    public void RRTeardownParticipant()
    {
        if(!IsParticipantRRInitialized)
            return;

        if (IsParticipantRRActuated)
        {
            Debug.LogWarningFormat(this, "Init-{0} Attempting to teardown '{1}' but it is activated. Attempting implicit deactivation.", this.GetType(), this.name);
            if (!RRDeactuateParticipant())
                return;
        }

        AttemptRRTeardownParticipant();
        // The subclass hook returns nothing, so the flag is cleared whenever teardown gets this
        // far.
        IsParticipantRRInitialized = false;
    }

    protected virtual void AttemptRRTeardownParticipant()
    {

    }
    #endregion // end-RRParticipant Lifetime

    #region RRParticipant (for Scene) Lifetime - This is an optional "Scene" level.  Some times it makes more sense to just have them live at the RRParticipant level
    public bool IsParticipantRRInitializedForScene { get; private set; }

    /// <summary>
    /// Requires RRInitializeParticipant to have succeeded; otherwise it logs an error and returns
    /// false without attempting anything.
    /// </summary>
    public bool RRInitializeParticipantForScene()
    {
        if(IsParticipantRRInitializedForScene)
            return true;

        if(!IsParticipantRRInitialized)
        {
            PDLogger.LogErrorFormat(this, "Attempting to Initialize {1} for the Scene but it is not Initialized!", this.GetType(), this.name);
            return false;
        }

        IsParticipantRRInitializedForScene = AttemptRRInitializeParticipantForScene();
        return IsParticipantRRInitializedForScene;
    }

    /// <summary>
    /// Builds RoadPosition over the online road's nodes in online mode, otherwise over the scene's
    /// main road, then sets up the overhead indicator. The indicator's result is ignored, so a
    /// missing prefab does not fail this stage.
    /// </summary>
    protected virtual bool AttemptRRInitializeParticipantForScene()
    {
		if (!OnlineMultiplayerController.onlineModeOn)
		{
			RoadPosition = new RoadPosition(BradaNo.Tools.Manager<RRSceneManager>.Instance.mainRoad.nodes);
		}
		else
		{
			RoadPosition = new RoadPosition(OnlineMultiplayerController.Instance.roadData.nodes);
		}

        InitializeMultiIndicator(); // [Refactor:Participants] If we want to disable this behavior, we should remove/refactor this function call.  It's nice to have around for general cleanup purposes

        return true;
    }

    /// <summary>
    /// Returns true when the scene stage is not set or has just been cleared.
    /// </summary>
    public bool RRTeardownParticipantForScene()
    {
        if(!IsParticipantRRInitializedForScene)
            return true;

        if(IsParticipantRRActuated)
        {
            PDLogger.LogWarningFormat(this, "Attempting to Teardown {1} for Scene but it is still Actuated. Attempting to Deactuate it.", this.GetType(), this.name);
            if(!RRDeactuateParticipant())
                return false;
        }

        // The flag is the inverse of the attempt's result, so an override returning false leaves
        // the participant initialized for the scene and this method returns false.
        IsParticipantRRInitializedForScene = !AttemptRRTeardownParticipantForScene();
        return !IsParticipantRRInitializedForScene;
    }

    /// <summary>
    /// Returns the indicator to the pool and clears RoadPosition; until scene initialization runs
    /// again this participant cannot be ordered by the road-position comparer.
    /// </summary>
    protected virtual bool AttemptRRTeardownParticipantForScene()
    {
        TeardownMultiIndicator(); // [Refactor:Participants] If we want to disable this behavior, remove/refactor this function call

        RoadPosition = null;

        return true;
    }
    #endregion // end-RRParticipant (for Scene) Lifetime

    #region RRParticipant Activation
    // [Refactor:Participants] Until we are able to rework players to be less full-monolith, this could be a point of concern if
    // RRActuateParticipant is called more than once in a frame on the same RRParticipant
    public bool IsParticipantRRActuated { get; private set; }

    /// <summary>
    /// Returns true at once if already actuated. If base initialization has not run, it calls
    /// RRInitializeParticipantForScene, which itself refuses uninitialized participants, so in that
    /// case this logs twice and returns false. Only the base flag is checked, not the scene flag.
    /// </summary>
    public bool RRActuateParticipant()
    {
        if(IsParticipantRRActuated)
            return true;

        if(!IsParticipantRRInitialized)
        {
            Debug.LogWarning("Attempting to Actuate RRParticipant " + this.gameObject.name + " but it is not Initialized.   Attempting to Initialize it now for the scene.", this.gameObject);
            if(!RRInitializeParticipantForScene())
                return false;
        }

        IsParticipantRRActuated = AttemptRRActuateParticipant();
        return IsParticipantRRActuated;
    }

	/// <summary>
	/// Starts the distance-check coroutine and, for a positive SpeedOnActuation, overwrites the
	/// Rigidbody velocity: with 20 it becomes 20 along VehicleTransform.forward. VehicleTransform
	/// must then be set and carry a Rigidbody.
	/// </summary>
	protected virtual bool AttemptRRActuateParticipant()
	{
        base.StartCoroutine(this.ShutDownIfTooFarBehindPlayerLoop());

        if(SpeedOnActuation > 0)
            VehicleTransform.GetComponent<Rigidbody>().velocity = VehicleTransform.forward * SpeedOnActuation;
        return true;
	}
    
    //[Refactor:Participants] Until we are able to rework players to be less full-monolith, this could be a point of concern if
    // RRDeactuateParticipant is called more than once in a frame on the same RRParticipant
    public bool RRDeactuateParticipant()
    {
        // Both paths return true, so the deactuation checks in the teardown methods never stop
        // them.
        if(!IsParticipantRRActuated)
            return true;

        AttemptRRDeactuateParticipant();
        IsParticipantRRActuated = false;
        return !IsParticipantRRActuated;
    }

    // Assume no errors and success at this level of deactivation
    protected virtual void AttemptRRDeactuateParticipant()
    {
    }
    #endregion // end-RRParticipant Activation
    #endregion // end-Class Code
    #region Accessors and Mutators

    public RRGang Gang { get { return this.gang; } }
    /// <summary>
    /// Prefix and name are joined without a space: a gang named Foo and a participant named Bar
    /// give "[Foo]Bar".
    /// </summary>
    public string NameWithGang { get { return this.Gang.FriendlyPrefix() + participantName; } }
    /// <summary>
    /// True only when RRInitializeParticipant received a player.
    /// </summary>
    public bool IsPlayer { get { return AssociatedPlayer != null; } }

    public RRPlayer AssociatedPlayer { get; private set; }

    public RoadPosition RoadPosition {
        get;
        private set;
    }

    public HealthTracker HealthTracker { get; protected set; }
    public Transform VehicleTransform { get; protected set; }
    /// <summary>
    /// DoNotAttackThisTeam falls under neither IsAllyOfPlayer nor IsEnemyOfPlayer, so such
    /// participants get no allegiance-based indicator texture.
    /// </summary>
    public bool IsAllyOfPlayer { get { return this.allegiance == Allegiance.PlayerTeamPrimary || this.allegiance == Allegiance.PlayerTeamSecondary; } }
    public bool IsEnemyOfPlayer { get { return this.allegiance == Allegiance.AITeamOne || this.allegiance == Allegiance.AITeamTwo || this.allegiance == Allegiance.AITeamThree || this.allegiance == Allegiance.Assassin; } }
    /// <summary>
    /// Reads the bike script's speed for actors and the car's speed for advanced cars; any other
    /// participant reports 0.
    /// </summary>
    public float CurrentForwardSpeed
    {
        get
        {
            RRActor thisActor = this as RRActor;
            if (thisActor != null)
            {
                return thisActor.AIBikeController.bikeScript.ForwardSpeed;
            }
            else
            {
                RRAdvancedCar thisCar = this as RRAdvancedCar;
                if (thisCar != null)
                {
                    return thisCar.thisCar.ForwardSpeed;
                }
                else { return 0f; }
            }
        }
    }

    public void NotifiyParticipantThatHeDied()
    {
        // [Refactor:Participants] Should we allow unsubscription for certain actors? Like, maybe some players wanted to test bosses without them magically going away?
        // If we're able to move away from a delegate-action system from actors, we could implement a more Unity-friendly subscriber pattern (with a monovehicle)

        // Let listeners know we died
        if(ParticipantDiedEvent != null)
        {
            ParticipantDiedEvent.Invoke();
        }

        ChangeProgressBarIconToDead();
    }

    private Sprite currentProgressBarIcon;
    public Sprite CurrentProgressBarIcon { get { return currentProgressBarIcon; } }

    /// <summary>
    /// Fractions are current over max, e.g. 30 of 120 HP gives 0.25. Only an attacker tied to a
    /// player that has a HUD updates a bar; AI attackers return early. Boss status comes from
    /// actorAISettings and is false for anything that is not an RRActor.
    /// </summary>
    public void UpdateOnscreenHealthAndPowershieldBarOnAttackersHUD(float myCurrentHP, float myCurrentShieldHP, float myMaxHP, float myMaxShieldHP, RRActor actorWhoInflictedDamageOnUs)
    {
        float percentage = myCurrentHP / myMaxHP;
        float percentage2 = myCurrentShieldHP / myMaxShieldHP;
        if (actorWhoInflictedDamageOnUs == null) { return; }

        var player = actorWhoInflictedDamageOnUs.AssociatedPlayer;
        if (player == null || player.rrHUD == null) { return; }

        // [Refactor:Participants] We shouldn't have an isBoss variable on both our RRParticipant AND RRActor/RRAdvancedCar. Should just consider promoting it to RRActor and remove from specialized classes
        bool isBossCharacter = this as RRActor != null ? (this as RRActor).actorAISettings.isBoss : false;

        player.rrHUD.ModifyEnemyHealthBar(
            this.NameWithGang,
            this.gang,
            percentage,
            percentage2,
            isBossCharacter);
    }

    /// <summary>
    /// Undoes the dead icon set by NotifiyParticipantThatHeDied without running initialization
    /// again.
    /// </summary>
    public void ForceAliveBarIcon()
    {
        currentProgressBarIcon = progressBarIconAlive;
    }

    public MultiIndicator MultiIndicator { get; private set; }
    public OnlinePositionIndicator OnlinePositionIndicator { get; private set; }

    /// <summary>
    /// Online mode instantiates an OnlinePositionIndicator on each call and returns before
    /// MultiIndicator is looked at. Offline, an existing indicator is kept; otherwise one is
    /// spawned from the pool, renamed to the prefab name and initialized for AssociatedPlayer.
    /// Returns false only when no prefab is assigned.
    /// </summary>
    public virtual bool InitializeMultiIndicator()
    {
        if (OnlineMultiplayerController.onlineModeOn)
        {
            OnlinePositionIndicator = Instantiate(OnlineMultiplayerController.Instance.onlinePositionIndicatorPrefab);
            OnlinePositionIndicator.MultiplayerInitialize(this.AssociatedPlayer, 1f);
            return true;
        }

        if (MultiIndicator != null)
            return true;

        if(this.indicatorPrefab == null)
        {
            PDLogger.LogWarningFormat(this, "Asset-MultIndicator prefab is not assigned to '{0}'", this.name);
            return false;
        }

        // [Refactor:Participants] This needs to be pooled and associated later (its parent should be set dynamically)
        MultiIndicator = BradaNo.Tools.Manager<RRSpawnPool>.Instance.Spawn(this.indicatorPrefab, true) as MultiIndicator;
        MultiIndicator.name = indicatorPrefab.name;
        MultiIndicator.RRInitialize(this.AssociatedPlayer, 1f);
        return true;
    }

    /// <summary>
    /// Tears the indicator down before it goes back to the pool, then clears the reference so the
    /// next InitializeMultiIndicator spawns a fresh one; with no indicator it returns true at once.
    /// </summary>
    public virtual bool TeardownMultiIndicator()
    {
        if(MultiIndicator == null)
            return true;

        MultiIndicator.RRTeardown();
        BradaNo.Tools.Manager<RRSpawnPool>.Instance.Despawn(MultiIndicator.gameObject);
        MultiIndicator = null;
        return true;
    }

    /// <summary>
    /// Sends the special texture first, then an allegiance-based one, and both pass the priority
    /// table in AttemptToSetOverheadIndicatorTexture, so the first can block the second. Boss
    /// enemies ask for the boss icon except in race missions; other enemies ask for NONE, which
    /// hides an indicator whose current priority is NONE. Does nothing until the indicator exists.
    /// </summary>
    public void AttemptToSetDefaultIndicatorTexture()
    {
        if(MultiIndicator == null)
            return;
        
        if(specialIndicatorTexture != null)
        {
            AttemptToSetOverheadIndicatorTexture(specialIndicatorTexture, MultiIndicator.TexturePriority.CHARACTER_BASED, false, indicatorSpin);
        }
        if(IsPlayer)
        {
            AttemptToChangeIndicatorTextureToPlayerActor();
        }
        else if(IsEnemyOfPlayer)
        {
            RRActor ra = this as RRActor;
            if(ra != null && ra.actorAISettings.isBoss)
            {
                var mission = RRGameMode.Current.CurrentMission as RaceMission;
                if (mission != null)
                {
                    Debug.Log("Not giving boss character his boss overhead indicator because he's in a race mission!!!!", this.gameObject);
                }
                else
                {
                    AttemptToSetOverheadIndicatorTexture(BradaNo.Tools.Manager<RROverseer>.Instance.GeneralData.BossIcon, MultiIndicator.TexturePriority.BOSS, true);
                }
            }else
            {
                AttemptToSetOverheadIndicatorTexture(null, MultiIndicator.TexturePriority.NONE, false);
            }
        }
        else if(this.IsAllyOfPlayer)
        {
            AttemptToSetOverheadIndicatorTexture(this.MultiIndicator.defaultAllyTexture, MultiIndicator.TexturePriority.ALLEGIANCE_BASED, false);
        }
    }

    /// <summary>
    /// A player's texture is picked by its place in the game mode's player list: the third player
    /// uses defaultPlayerTextures[2]. If that slot is missing or null, or this participant's player
    /// is not in the list, the texture is unchanged. i and textureIndex advance together.
    /// </summary>
    void AttemptToChangeIndicatorTextureToPlayerActor()
    {
        if(MultiIndicator == null)
            return;

        int textureIndex = 0;
        List<RRPlayer> allPlayers = new List<RRPlayer>(RRGameMode.Current.Players);
        for(int i = 0; textureIndex < allPlayers.Count; i++)
        {
            RRPlayer player = allPlayers[i];
            if(ReferenceEquals(player, this. AssociatedPlayer))
            {
                if(MultiIndicator.defaultPlayerTextures.Length > textureIndex && MultiIndicator.defaultPlayerTextures[textureIndex] != null)
                {
                    AttemptToSetOverheadIndicatorTexture(MultiIndicator.defaultPlayerTextures[textureIndex], MultiIndicator.TexturePriority.ALLEGIANCE_BASED, true);
                }

                return;
            }

            textureIndex++;
        }
    }

    /// <summary>
    /// Online mode skips the priorities and sets the online indicator's texture directly. Offline,
    /// dead participants are left alone, and for living ones a missing indicator is created on
    /// demand. The table below then decides whether the requested priority may replace the current
    /// one: current MISSION_BASED accepts BOSS, while current BOSS accepts nothing.
    /// </summary>
    public void AttemptToSetOverheadIndicatorTexture(Texture2D newIndicatorTexture, MultiIndicator.TexturePriority newTexturePriority, bool scaleWithDistanceFromCam, bool spin = false)
    {
        if (OnlineMultiplayerController.onlineModeOn)
        {
            if (OnlinePositionIndicator != null)
                OnlinePositionIndicator.SetIndicatorTexture(newIndicatorTexture);
            else
                Debug.LogWarning("Could not change texture of multi-indicator to " + newTexturePriority + " because OnlinePositionIndicator is null", this.gameObject);
            return;
        }

        if (HealthTracker.isAlive)
        {
            if(MultiIndicator == null)
            {
                InitializeMultiIndicator();
            }
        }else // Just return early if this actor is dead
        {
            return;
        }

        if (MultiIndicator != null)
        {
            bool shouldChangeTexture = false;
            // Rows are the current priority and each row tests the requested one, so a
            // WEAPON_BASED texture cannot be replaced by a CHARACTER_BASED one, while a
            // CHARACTER_BASED texture can be replaced by a WEAPON_BASED one.
            switch (MultiIndicator.CurrentTexturePriority)
            {
                case MultiIndicator.TexturePriority.NONE://All should work except ones with NONE priority
                    {
                        if (newTexturePriority == MultiIndicator.TexturePriority.NONE)
                        {
                            // Requesting NONE while the current priority is NONE hides the
                            // indicator instead of swapping its texture.
                            MultiIndicator.SetVisible(false);
                        }
                        else
                            shouldChangeTexture = true;
                        break;
                    }
                case MultiIndicator.TexturePriority.ALLEGIANCE_BASED://All should work except NONE priority
                    {
                        if (newTexturePriority != MultiIndicator.TexturePriority.NONE)
                        {
                            shouldChangeTexture = true;
                        }
                        break;
                    }
                case MultiIndicator.TexturePriority.CHARACTER_BASED://CHARACTER_BASED, WEAPON_BASED, and MISSION_BASED should work
                    {
                        if (newTexturePriority == MultiIndicator.TexturePriority.WEAPON_BASED ||
                            newTexturePriority == MultiIndicator.TexturePriority.CHARACTER_BASED ||
                            newTexturePriority == MultiIndicator.TexturePriority.MISSION_BASED)
                        {
                            shouldChangeTexture = true;
                        }
                        break;
                    }
                case MultiIndicator.TexturePriority.MISSION_BASED://MISSION_BASED and BOSS_BASED should work
                    {
                        if (newTexturePriority == MultiIndicator.TexturePriority.MISSION_BASED ||
                            newTexturePriority == MultiIndicator.TexturePriority.BOSS)
                        {
                            shouldChangeTexture = true;
                        }
                        break;
                    }
                case MultiIndicator.TexturePriority.WEAPON_BASED://Only MISSION_BASED should work
                    {
                        if (newTexturePriority == MultiIndicator.TexturePriority.MISSION_BASED)
                        {
                            shouldChangeTexture = true;
                        }
                        break;
                    }
                case MultiIndicator.TexturePriority.BOSS://Nothing overrides BOSS
                    {

                        break;
                    }
                default:
                    break;
            }

            if (shouldChangeTexture)
            {
                MultiIndicator.SetIndicatorTexture(newIndicatorTexture, newTexturePriority, scaleWithDistanceFromCam, spin);
            }
        }
        else
            Debug.LogWarning("Could not change texture of multi-indicator to " + newTexturePriority + " because multi-indicator is null", this.gameObject);
    }
	#endregion

	#region Virtual Functions

	/// <summary>
	/// The base version ends at once; AttemptRRActuateParticipant starts it as a coroutine, so
	/// overrides run for as long as this component can run coroutines.
	/// </summary>
	protected virtual IEnumerator ShutDownIfTooFarBehindPlayerLoop() 
	{
        yield break;
    }
	#endregion // end-Virtual Functions
	#region progressbar functions
	void ChangeProgressBarIconToDead()
    {
        currentProgressBarIcon = progressBarIconDead;
    }
    #endregion // end-progressbar functions
    #region Editor Functionality

    /// <summary>
    /// Unity runs this in the editor when inspector values change. With road placement on, it
    /// limits roadPlacement to the single parent RRMission, inactive ones included, then copies the
    /// computed world pose onto the transform. With zero or several parent missions it only warns,
    /// keeps the previous mission and still moves the object. roadPlacement must be assigned.
    /// </summary>
    public virtual void OnValidate()
    {
		if (useRoadPlacement) 
		{
            RRMission[] allParentMissions = this.GetComponentsInParent<RRMission>(true);
            if(allParentMissions.Length == 1)
            {
                roadPlacement.restrictToMission = allParentMissions[0];
            }else
            {
                Debug.LogWarning("Could not find parent RRMission for " + this.name+". Disable 'useRoadPlacement' on this object or put this object in a mission to make this warning go away.", this.gameObject);
            }

            roadPlacement.UpdateWorldPlacement(this);

            transform.position = roadPlacement.worldPlacement.position;
			transform.rotation = roadPlacement.worldPlacement.rotation;

		}           
    }

    private void UpdatePrefabOverrides() { }

    #region Editor-only Functions
    public virtual void OnDrawGizmosSelected()
    {
    }

    public virtual void OnDrawGizmos()
    {
    }

    #region PrefabMaster Overrides
    void GetPrefabOverridesDisplay() { }
    void GetStringForChangedProperties(Component component, StringBuilder stringBuilder) { }
    string GetDisplayForProperty(string propertyName, string value) { return string.Empty; }
    #endregion // end-PrefabMaster Overrides
    #endregion // end-Editor-only Functions

    /// <summary>
    /// Context-menu action: turns road placement on, picks the main-road node nearest the current
    /// position across the whole node range, and reruns OnValidate to move the object there. It
    /// always uses the scene's main road, even in online mode.
    /// </summary>
    [ContextMenu("Snap To Nearest Road Node")]
    protected virtual void SnapToNearestRoadNode()
    {
        useRoadPlacement = true;
		RoadNode[] roadNodes = BradaNo.Tools.Manager<RRSceneManager>.Instance.mainRoad.nodes;
		int index = RRUtility.FindClosestRoadNode(this.transform.position, roadNodes, 0, roadNodes.Length - 1);
		roadPlacement.nodeIndex = index;
		OnValidate();
    }
    #endregion // end-Editor Functionality
	#region Online Functions
	/// <summary>
	/// Sets only RoadPosition over the online road; unlike scene initialization it neither sets the
	/// scene flag nor creates an indicator.
	/// </summary>
	public void InitializeForMultiplayer()
	{
		RoadPosition = new RoadPosition(OnlineMultiplayerController.Instance.roadData.nodes);
	}
	#endregion

    /// <summary>
    /// IsAllyOfPlayer covers 0 and 1 and IsEnemyOfPlayer covers 2, 3, 4 and 6; Assassins also take
    /// the special boss name.
    /// </summary>
    public enum Allegiance
    {
        PlayerTeamPrimary = 0,
        PlayerTeamSecondary = 1,
        AITeamOne = 2,
        AITeamTwo = 3,
        AITeamThree = 4,
        DoNotAttackThisTeam = 5,
        Assassin = 6,
    }
}
