using UnityEngine;

/// <summary>
/// Sits on an enemy icon of the HUD's progress bar, so while debugging we can see which participant the icon stands for.
/// </summary>
public class DEBUGHudEnemyIconActorReference : MonoBehaviour
{
    public RRParticipant associatedRRParticipant;
}
