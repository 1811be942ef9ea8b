/*
 * Holds a player's chosen bike and rider as integer indices in a nested class.
 */
using UnityEngine;
using UnityEngine.Networking;

public partial class MultiplayerActorController : RRNetworkBehaviour
{
    public class PlayerChoices
    {
        public int bikeChoice;
        public int riderChoice;
    }
}
