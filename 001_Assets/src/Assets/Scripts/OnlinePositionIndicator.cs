/*
 * A world-space marker that follows a point on another transform, sits above it and faces the same
 * way as the local player's camera. Past 30 units from that camera it grows with distance.
 * MultiplayerInitialize must run first: it fetches the renderer, binds the actor, hides the marker
 * when that actor is controlled by this computer, and registers with the controller's list.
 * SetTransformToFollow supplies the anchor, and until both the anchor and the local player are set
 * up, LateUpdate leaves position and scale alone. The marker destroys itself once its actor
 * reference reads as null.
 */
using UnityEngine;
 
public class OnlinePositionIndicator : MonoBehaviour
{
    private const float MinDistanceFromCameraToScale = 30.0f;
    private const float IndicatorScaleMultiplier = 0.04f;
 
    private Renderer indicatorRenderer;
 
    // This part of the marker is the part that is seen by the player that the indicator is indicating
    public Transform indicatorSeenByThisPlayer;
 
    public RRActor thisIndicatorsActor;
 
    private Transform transformForIndicatorsToFollow;
 
    private Vector3 transformToFollowLocalOffset;
 
    void Start()
    {
    }
 
    void LateUpdate()
    {
        // Positioning runs before the actor check, so the marker still updates in the frame it is
        // destroyed.
        UpdatePositionAndScale();
 
        if (thisIndicatorsActor == null)
        {
            Destroy(gameObject);
            return;
        }
 
        if (thisIndicatorsActor.gameObject == null)
        {
            Destroy(gameObject);
        }
    }
 
    public void MultiplayerInitialize(RRPlayer player, float initialScaleMultiplier = 1.0f)
    {
        if (player == null)
        {
            return;
        }
 
        indicatorRenderer = indicatorSeenByThisPlayer.GetComponent<Renderer>();
        indicatorRenderer.enabled = true;
 
        // This only lasts until UpdatePositionAndScale gets past its early returns, because that
        // method sets localScale outright.
        transform.localScale *= initialScaleMultiplier;
 
        if (player != null && (player.actor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_BY_THIS_COMPUTER))
        {
            // The local player does not see their own marker.
            indicatorRenderer.gameObject.SetActive(false);
        }
 
        thisIndicatorsActor = player.actor;
 
        OnlineMultiplayerController.Instance.listOfOnlinePositionIndicators.Add(this);
    }
 
    public void SetTransformToFollow(Transform transformToFollow, Vector3 localTransformOffset)
    {
        transformForIndicatorsToFollow = transformToFollow;
        transformToFollowLocalOffset = localTransformOffset;
    }
 
    public void SetIndicatorTexture(Texture2D newIndicatorTexture)
    {
        // This fails unless MultiplayerInitialize has already set indicatorRenderer.
        indicatorRenderer.material.mainTexture = newIndicatorTexture;
    }
 
    public void UpdatePositionAndScale()
    {
        if (transformForIndicatorsToFollow == null)
        {
            return;
        }
 
        if (OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp == false)
        {
            return;
        }
 
        Vector3 worldTransformToFollow = transformForIndicatorsToFollow.TransformPoint(transformToFollowLocalOffset);
 
        float distanceToMainCamera = Vector3.Distance(worldTransformToFollow,
                                                      OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.rrCamera.transform.position);
 
        if (distanceToMainCamera > MinDistanceFromCameraToScale)
        {
            // Example: a distance of 55 gives (55 - 30) * 0.04 = 1.0, which makes the scale 2.
            float distanceBeyondScalableRange = (distanceToMainCamera - MinDistanceFromCameraToScale) * IndicatorScaleMultiplier;
 
            gameObject.transform.localScale = (1.0f + distanceBeyondScalableRange) * Vector3.one;
        }
        else
        {
            gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
 
        Vector3 markerWorldPosition = worldTransformToFollow;
        // The lift is half the current Y scale, so at scale 2 the marker sits 1 unit above the
        // anchor.
        markerWorldPosition += 0.5f * gameObject.transform.localScale.y * Vector3.up;
        gameObject.transform.position = markerWorldPosition;
 
        // Copying the camera's forward keeps the marker parallel to the view plane.
        gameObject.transform.forward = OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.rrCamera.transform.forward;
    }
}
