using UnityEngine;
using System.Collections.Generic;
using BradaNo.Tools;

/// <summary>
/// One indicator with one child per player. Child i is placed and turned for Players[i]'s camera,
/// so list order must match player order.
/// </summary>
public class MultiIndicator : MonoBehaviour
{
    public enum TexturePriority { NONE, ALLEGIANCE_BASED, MISSION_BASED, WEAPON_BASED, CHARACTER_BASED, BOSS }

    #region Variables
    private const float MinDistanceFromCameraToScale = 30.0f;
    private const float IndicatorScaleMultiplier = 0.03f;
    private const float IconSpinSpeed = -300f; //in degrees per second

    [Tooltip("The texture that appears on our indicator(s) if it's above the head of an enemy")]
    public Texture2D defaultEnemyTexture;
    [Tooltip("The texture that appears on our indicator(s) if it's above the head of an ally to the player")]
    public Texture2D defaultAllyTexture;
    [Tooltip("The texture that appears on our indicator(s) if it's above the head of another player, 1st element is player 1, 2nd is player 2, etc")]
    public Texture2D[] defaultPlayerTextures;

    [SerializeField] protected List<Transform> indicatorsSeenByEachPlayer;

    /// <summary>
    /// Used as the base scale every frame. Distance scaling only multiplies it upward.
    /// </summary>
    private Vector3 IndicatorStandardScale = new Vector3(0.7f, 0.7f, 0.7f); //our indicator's scale won't go below this
    private Transform transformForIndicatorsToFollow;    //the transform we'll always position this indicator above
    private float transformToFollowVerticalOffset;  //this vertical height will always be added to the tranform we follow
    private Renderer[] indicatorRenderers;
    private bool scaleWithDistanceFromCam;  //as our indicator comes closer or farther from our camera, we keep it appearing regularly sized if this is true.
    private RRPlayer player;
    private bool spinInCircles;

    //Keep track of which texture our indicators have, with certain textures being more important to keep on indicators than other textures
    private TexturePriority currentTexturePriority;
    #endregion

    #region MonoBehaviour overrides
    void Awake()
    {
        // IsRRInitialized is still false here, so the component stays off until RRInitialize. That
        // keeps LateUpdate from running before indicatorRenderers exists.
        enabled &= IsRRInitialized; //if we isn't initialized by the time our Awake is called, then we need to be deactivated
    }

    void LateUpdate()
    {
        UpdatePositionAndScale();
    }
    #endregion

    #region My Stuff
    public bool IsRRInitialized { get; private set; }

    /// <summary>
    /// Call this method to set up our indicators for the current players (rotations will be determined based on the position of the local player & player camera).
    /// </summary>
    /// <param name="player">The player that owns this indicator and so won't see it</param>
    /// <param name="initialScaleMultiplier">Multiplies the indicator's initial scale</param>
    public bool RRInitialize(RRPlayer player, float initialScaleMultiplier = 1.0f)
    {
        // Repeat calls return early, so the scale multiplier below is not applied twice while
        // initialized.
        if (IsRRInitialized) { return true; }

        //Our players won't always be 1-4, so we need to create indicators conditionally based on how many players there are
        var players = RRGameMode.Current.Players;
        
        //Destroy any extra indicators that our level doesn't need (in case there's more than 4 players & the level prefab is set up with just 4 player indicators in the editor).
        for (int i = indicatorsSeenByEachPlayer.Count - 1; i >= players.Count; i--)
        {
            // The loop walks backward so RemoveAt doesn't shift entries not yet visited. For
            // example, with 4 indicators and 2 players it removes index 3, then index 2.
            GameObject.Destroy(indicatorsSeenByEachPlayer[i].gameObject);
            indicatorsSeenByEachPlayer.RemoveAt(i);
        }

        //In case we have destroyed indicator(s)---perhaps in the editor---remove null entries
        indicatorsSeenByEachPlayer.RemoveAll(i => i == null);

        // Renderer i stays aligned with indicator i, and SetVisible and SetIndicatorTexture
        // compare it against Players[i] by the same index.
        indicatorRenderers = new Renderer[indicatorsSeenByEachPlayer.Count];
        for (int i = 0; i < indicatorsSeenByEachPlayer.Count; i++)
        {
            indicatorRenderers[i] = indicatorsSeenByEachPlayer[i].GetComponent<Renderer>();
            indicatorRenderers[i].enabled = true;
        }

        //Handle our initial values
        transform.localScale *= initialScaleMultiplier;
        this.player = player;

        // This deactivates whole GameObjects. Later renderer.enabled changes won't bring them back
        // while the debug flag is set.
        if (RRDebug.DisableHUDElements) { for (int i = 0; i < indicatorRenderers.Length; i++) { indicatorRenderers[i].gameObject.SetActive(false); } }

        //Assign ourselves to our scene's DynamicObjectContainer, because we don't need to snoop on our parent's motion
        transform.SetParent(Manager<RRSceneManager>.Instance.DynamicObjectContainer.transform);

        // Turning the component on starts LateUpdate.
        enabled = true;
        IsRRInitialized = true;
        return true;
    }

    /// <summary>
    /// Opposite of RRInitialize, this method resets this indicator back to its default values and disables it
    /// </summary>
    public bool RRTeardown()
    {
        if (!IsRRInitialized) { return true; }

        // Runs while the renderers still exist. With a null follow target, UpdatePositionAndScale
        // returns at once and the indicators stay where they were.
        ResetToDefaultValues();
        StopAllCoroutines();

        enabled = false;
        IsRRInitialized = false;
        return true;
    }

    private void ResetToDefaultValues()
    {
        SetTransformToFollow(null, 0);
        SetIndicatorTexture(null, TexturePriority.NONE, false, false);
        UpdatePositionAndScale();
    }

    public TexturePriority CurrentTexturePriority { get { return currentTexturePriority; } }

    /// <summary>
    /// Sets the visibility of our indicators
    /// </summary>
    public void SetVisible(bool visible)
    {
        // The debug flag overrides a request to show.
        visible &= !RRDebug.DisableHUDElements;

        for (int i = 0; i < indicatorRenderers.Length; i++)  
        {
            indicatorRenderers[i].enabled = visible;

            //Remember that our player shouldn't see his own indicators
            if (player != null && player == RRGameMode.Current.Players[i]) { indicatorRenderers[i].enabled = false; }
        }
    }

    /// <summary>
    /// Sets the visibility of one our indicators, on a per-player basis
    /// </summary>
    public void SetVisibleToPlayer(int playerIndex, bool visible)
    {
        visible &= !RRDebug.DisableHUDElements;

        // playerIndex must be below the renderer count. Unlike SetVisible, this does not hide the
        // owner's own indicator.
        indicatorRenderers[playerIndex].enabled = visible;
    }

    /// <summary>
    /// Sets the transform that each of our indicators will follow, and how much higher (in world units) above the transform we shoudl be 
    /// </summary>
    /// <param name="transformToFollow">Each of our indicators will now be above this transform and its worldPosition</param>
    /// <param name="verticalPositionOffset">In world units, this value represents how much higher above the above the passed-in transform our indicators should appear</param>
    public void SetTransformToFollow(Transform transformToFollow, float verticalPositionOffset)
    {
        transformForIndicatorsToFollow = transformToFollow;
        transformToFollowVerticalOffset = verticalPositionOffset;
    }

    /// <summary>
    /// Applies a texture to each of our indicators.
    /// </summary>
    public void SetIndicatorTexture(Texture2D newIndicatorTexture, TexturePriority newTexturePriority, bool scaleWithCamDistance, bool shouldSpin = false)
    {
        scaleWithDistanceFromCam = scaleWithCamDistance;
        spinInCircles = shouldSpin;
        currentTexturePriority = newTexturePriority;

        //Apply the new texture to each of our indicators
        for (int i = 0; i < indicatorRenderers.Length; i++)  
        {
            indicatorRenderers[i].material.mainTexture = newIndicatorTexture;
            indicatorRenderers[i].enabled = true; //applying a texture to our indicator will make it re-appear if it was previously hidden
            
            //Remember that our player shouldn't see his own indicators
            if (player != null && player == RRGameMode.Current.Players[i]) { indicatorRenderers[i].enabled = false; }
        }
    }
    #endregion

    #region Private Methods
    private void UpdatePositionAndScale()
    {
        // With nothing to follow, the indicators keep their last position, scale and rotation.
        if (transformForIndicatorsToFollow == null) { return; }

        //Position
        Vector3 positionToFollow = transformForIndicatorsToFollow.position + new Vector3(0, transformToFollowVerticalOffset, 0);

        //Handle position, scale, and rotation for each indicator seperately based on where each indicator is relative to the camera its viewed by.
        var localPlayers = RRGameMode.Current.Players;
        // Bounded by both counts because the player list can be longer than the indicator list
        // after nulls are removed.
        for (int i = 0; i < localPlayers.Count && i < indicatorsSeenByEachPlayer.Count; i++)
        {
            // Reset every frame so the distance multiplier below never compounds.
            indicatorsSeenByEachPlayer[i].localScale = IndicatorStandardScale; //default the scale to our standard indicator scale

            if (scaleWithDistanceFromCam)
            {
                float distanceFromCam = Vector3.Distance(positionToFollow, localPlayers[i].rrCamera.transform.position);
                // Beyond 30 units the scale grows linearly to offset perspective shrink. At a
                // distance of 50: (50-30)*0.03 = 0.6, and 1.6*0.7 gives a scale of 1.12. Within 30
                // units it stays at 0.7.
                if (distanceFromCam > MinDistanceFromCameraToScale) { float scaleMultiplier = (distanceFromCam - MinDistanceFromCameraToScale) * IndicatorScaleMultiplier;
                    indicatorsSeenByEachPlayer[i].localScale = (1 + scaleMultiplier) * IndicatorStandardScale;
                }
            }

            Vector3 positionToFollowWithIndicatorScaleOffset = positionToFollow;
            // Raises the indicator by half its height. At scale 1.12 that is 0.56 units, and at
            // the standard 0.7 it is 0.35.
            positionToFollowWithIndicatorScaleOffset += (0.5f * indicatorsSeenByEachPlayer[i].localScale.y * Vector3.up); //so our bottom border will appear above the character we're about to follow
            indicatorsSeenByEachPlayer[i].position = positionToFollowWithIndicatorScaleOffset;

            // Rotate adds to the current rotation, about -300° per second regardless of frame
            // rate. The else branch overwrites that rotation to face the camera.
            if (spinInCircles) {  indicatorsSeenByEachPlayer[i].Rotate(new Vector3(0, IconSpinSpeed * Time.deltaTime, 0));  }
            else { indicatorsSeenByEachPlayer[i].forward = localPlayers[i].rrCamera.transform.forward; } //have our indicators all always face the player
        }
    }
    #endregion
}
