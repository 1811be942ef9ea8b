/*
 * Once a log is released, waits 6 seconds and then every 2 seconds checks whether every player's
 * vehicle is at least 60 units away and the log is off camera; when both hold, the log is
 * deactivated and checking ends. Checking stops early whenever the playthrough is not initialized.
 */
using System.Collections;
using UnityEngine;

public class LogController : MonoBehaviour
{
    private const float DistanceFromPlayersToAutoCull = 60f;
    private const float TimeBeforeFirstAutoCullAttempt = 6f;
    private const float TimeBetweenAutoCullAttempts = 2f;

    public void ReleasedFromLogTruck()
    {
        StartCoroutine(AutoCullCoroutine());
    }

    private IEnumerator AutoCullCoroutine()
    {
        yield return new WaitForSeconds(TimeBeforeFirstAutoCullAttempt);

        if (!RRGameMode.IsCurrentPlaythroughInitialized)
            yield break;

        bool autoCulled = false;
        while (!autoCulled && this.gameObject != null)
        {
            bool somePlayerIsTooCloseToAutoCull = false;
            var players = RRGameMode.Current.Players;
            for (int i = 0; i < players.Count; i++)
            {
                // Squared distances avoid a square root: 60 units becomes a threshold of 3600.
                if ((players[i].actor.VehicleTransform.position - transform.position).sqrMagnitude < DistanceFromPlayersToAutoCull * DistanceFromPlayersToAutoCull)
                {
                    somePlayerIsTooCloseToAutoCull = true;
                    break;
                }
            }

            if (!somePlayerIsTooCloseToAutoCull && RRUtility.IsPointNotOnCamera_Simple(transform.position))
            {
                autoCulled = true;
                gameObject.SetActive(false);
            }

            // After culling the loop still waits once, then exits on autoCulled.
            yield return new WaitForSeconds(TimeBetweenAutoCullAttempts);
            if (!RRGameMode.IsCurrentPlaythroughInitialized)
                yield break;
        }
    }
}
