using UnityEngine;
using UnityEngine.Networking;


[NetworkSettings(channel = 2, sendInterval = 0.1f)]
public partial class MultiplayerActorControllerAllCostDelivery : NetworkBehaviour
{
    //note: this is a script that has commands that will travel all cost delivery by being sent on channel 2.
    //in order for this to happen this needs to be its own script with its own network identity.
    public MultiplayerActorController myMACScript;


    /// <summary>
    /// Runs on the server and hands the weapon change to the linked controller, which must be
    /// assigned before this is called.
    /// </summary>
    [Command]
    public void CmdTellServerToChangeMyWeaponOnClientComputers(int weaponIndex)
    {
        myMACScript.TellServerToChangeMyWeaponOnClientComputers(weaponIndex);
    }


    [Command]
    public void CmdTellServerMyStartingWeapon(int weaponIndex)
    {
        // Appends, so each call adds another entry, even for the same index.
        myMACScript.currentWeaponsForThisActor.Add(weaponIndex);
    }
}
