/*
 * Keeps one player's match statistics on a networked object: counters and a list of finishing
 * positions are SyncVars and a SyncList, written on the server through the Command methods (which
 * the owning client invokes) and replicated to every client. Read-only properties turn these
 * synced values into average and best race position and melee and gun accuracy percentages. Most
 * counters, including damage, are ignored unless the controller's mode is DURING_RACE and the
 * associated actor has not finished the race, so associatedMACScript must be assigned before those
 * run. Best race time and best kill streak are plain overwrites with no gating.
 */
using UnityEngine;
using UnityEngine.Networking;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class OnlineStats : NetworkBehaviour
{
    public MultiplayerActorController associatedMACScript;

    [SyncVar]
    public float syncBestRaceTime;

    [SyncVar]
    public int syncDamageDone = 0;

    [SyncVar]
    public int syncNumberOfCopKills = 0;

    [SyncVar]
    public int syncNumberOfDeaths = 0;

    [SyncVar]
    public int syncNumberOfMeleeSwings = 0;

    [SyncVar]
    public int syncNumberOfMeleeHits = 0;

    [SyncVar]
    public int syncNumberOfGunShots = 0;

    [SyncVar]
    public int syncNumberOfGunHits = 0;

    [SyncVar]
    public int syncBestKillStreak = 0;

    /// <summary>
    /// Not a SyncVar, so changes to it stay on the instance that makes them and are never
    /// replicated.
    /// </summary>
    public int currentKillStreak = 0;

    [SyncVar]
    public int syncCloseCarPasses = 0;

    /// <summary>
    /// Each finished race appends one position through CmdUpdateListOfRacePositions; the properties
    /// below read it on any peer.
    /// </summary>
    public SyncListInt syncPositionsThisPlayerFinishedRacesInThisRound = new SyncListInt();

    public ObscuredFloat averageRacePosition
    {
        get
        {
            // 99 stands for "no finished race yet", which also avoids dividing by zero below.
            if (syncPositionsThisPlayerFinishedRacesInThisRound.Count == 0)
            {
                return 99.0f;
            }

            float pos = 0;

            for (int i = 0; i < syncPositionsThisPlayerFinishedRacesInThisRound.Count; i++)
            {
                pos += syncPositionsThisPlayerFinishedRacesInThisRound[i];

            }

            // For positions 1, 3 and 2 the sum is 6 and the result 6 / 3 = 2.0.
            float averagePosition = pos / syncPositionsThisPlayerFinishedRacesInThisRound.Count;

            return averagePosition;
        }
    }

    public ObscuredInt bestRacePosition
    {
        get
        {
            if (syncPositionsThisPlayerFinishedRacesInThisRound.Count == 0)
            {
                return 99;
            }

            // Starting at 99 means any stored position of 99 or more is reported as 99.
            int pos = 99;

            for (int i = 0; i < syncPositionsThisPlayerFinishedRacesInThisRound.Count; i++)
            {
                if (syncPositionsThisPlayerFinishedRacesInThisRound[i] < pos)
                {
                    pos = syncPositionsThisPlayerFinishedRacesInThisRound[i];
                }
            }

            return pos;
        }
    }

    public ObscuredFloat meleeAccuracy
    {
        get
        {
            if (syncNumberOfMeleeSwings == 0)
            {
                // -1 marks "no swings yet" instead of dividing by zero.
                return -1f;
            }
            else
            {
                // Both operands are floats before dividing, so 3 hits out of 4 swings gives 75,
                // not a truncated integer.
                return (float)syncNumberOfMeleeHits * 100 / (float)syncNumberOfMeleeSwings;
            }
        }
    }

    public ObscuredFloat gunAccuracy
    {
        get
        {
            if (syncNumberOfGunShots == 0)
            {
                return -1f;
            }
            else
            {
                // 100f promotes the product to float, so 1 hit out of 3 shots gives about 33.33
                // rather than 33.
                return syncNumberOfGunHits * 100f / (float)syncNumberOfGunShots;
            }
        }
    }

    [Command]
    public void CmdUpdateListOfRacePositions(int newRacePosition)
    {
        // Runs on the server; the SyncList then pushes the new entry to clients.
        syncPositionsThisPlayerFinishedRacesInThisRound.Add(newRacePosition);
    }

    [Command]
    public void CmdUpdateBestRaceTime(float raceTime)
    {
        // Overwrites with no comparison, so the caller must decide that the time is a new best.
        syncBestRaceTime = raceTime;
    }

    [Command]
    public void CmdUpdateDamageDone(int damageDone)
    {
        UpdateDamageDone(damageDone);
    }

    /// <summary>
    /// Not a Command, so server-side code can add damage directly, and the gate still drops damage
    /// outside a race or after finishing.
    /// </summary>
    public void UpdateDamageDone(int damageDone)
    {
        if (OnlineMultiplayerController.Instance.currentMode != OnlineMultiplayerController.CurrentMode.DURING_RACE || associatedMACScript.syncFinishedRace)
        {
            return;
        }

        syncDamageDone += damageDone;
    }

    [Command]
    public void CmdAddCopKill()
    {
        if (OnlineMultiplayerController.Instance.currentMode != OnlineMultiplayerController.CurrentMode.DURING_RACE || associatedMACScript.syncFinishedRace)
        {
            return;
        }

        syncNumberOfCopKills++;
    }

    [Command]
    public void CmdAddDeath()
    {
        if (OnlineMultiplayerController.Instance.currentMode != OnlineMultiplayerController.CurrentMode.DURING_RACE || associatedMACScript.syncFinishedRace)
        {
            return;
        }

        syncNumberOfDeaths++;
    }

    [Command]
    public void CmdAddMeleeSwing()
    {
        if (OnlineMultiplayerController.Instance.currentMode != OnlineMultiplayerController.CurrentMode.DURING_RACE || associatedMACScript.syncFinishedRace)
        {
            return;
        }

        syncNumberOfMeleeSwings++;
    }

    [Command]
    public void CmdAddMeleeHit()
    {
        if (OnlineMultiplayerController.Instance.currentMode != OnlineMultiplayerController.CurrentMode.DURING_RACE || associatedMACScript.syncFinishedRace)
        {
            return;
        }

        syncNumberOfMeleeHits++;
    }

    [Command]
    public void CmdAddGunShot()
    {
        if (OnlineMultiplayerController.Instance.currentMode != OnlineMultiplayerController.CurrentMode.DURING_RACE || associatedMACScript.syncFinishedRace)
        {
            return;
        }

        syncNumberOfGunShots++;
    }

    [Command]
    public void CmdAddGunHit()
    {
        if (OnlineMultiplayerController.Instance.currentMode != OnlineMultiplayerController.CurrentMode.DURING_RACE || associatedMACScript.syncFinishedRace)
        {
            return;
        }

        syncNumberOfGunHits++;
    }

    [Command]
    public void CmdUpdateKillStreak(int killStreak)
    {
        // Replaces the stored value even if it is lower, so the caller must pass the best streak.
        syncBestKillStreak = killStreak;
    }

    [Command]
    public void CmdAddCloseCarPass()
    {
        if (OnlineMultiplayerController.Instance.currentMode != OnlineMultiplayerController.CurrentMode.DURING_RACE || associatedMACScript.syncFinishedRace)
        {
            return;
        }

        syncCloseCarPasses++;
    }
}
