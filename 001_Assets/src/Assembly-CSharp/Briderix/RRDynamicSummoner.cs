using BradaNo.Tools;
using BradaNo.Tools.Logging;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Summons its participants onto the road behind the players, one after another, for as long as it is actuated.
/// The police mission actuates these as the police level rises.
/// </summary>
public class RRDynamicSummoner : MonoBehaviour {
    [Tooltip("The participants we summon, in order. If it's left empty, we use the participants below us in the hierarchy.")]
    public List<RRParticipant> participantsToSummon = new List<RRParticipant>();

    [Tooltip("How many seconds we wait between summons.")]
    public float timeBetweenSummons = 4f;

    [Tooltip("The most participants of this summoner that may be alive at the same time.")]
    public int maxSummonedAliveAtOnce = 2;

    [Tooltip("How many road nodes behind the last player our participants appear.")]
    public int roadNodesBehindPlayersToSummonAt = 12;

    private readonly List<RRParticipant> summonedParticipants = new List<RRParticipant>();

    public bool IsSummonerRRActuated { get; private set; }

    private void Awake() {
        if (participantsToSummon.Count == 0) {
            participantsToSummon.AddRange(GetComponentsInChildren<RRParticipant>(true));
        }
    }

    public void RRActuateSummoner() {
        if (IsSummonerRRActuated) {
            return;
        }
        IsSummonerRRActuated = true;
        StartCoroutine(SummonLoop());
    }

    public void RRDeactuateSummoner() {
        if (!IsSummonerRRActuated) {
            return;
        }
        IsSummonerRRActuated = false;
        StopAllCoroutines();
    }

    /// <summary>
    /// Deactuates this summoner if it's still running, and takes the participants it summoned out of play.
    /// </summary>
    public void RRTeardownSummoner() {
        RRDeactuateSummoner();

        for (int i = 0; i < summonedParticipants.Count; i++) {
            if (summonedParticipants[i] != null) {
                summonedParticipants[i].RRTeardownParticipant();
            }
        }
        summonedParticipants.Clear();
    }

    private IEnumerator SummonLoop() {
        while (IsSummonerRRActuated) {
            if (CountAliveSummonedParticipants() < maxSummonedAliveAtOnce) {
                RRParticipant nextParticipant = RRSummonerMaster.TakeNextParticipantToSummon(participantsToSummon);
                if (nextParticipant == null) {
                    PDLogger.Log(this, "Summoner " + name + " has summoned all of its participants.");
                    yield break;
                }
                if (RRSummonerMaster.SummonBehindPlayers(nextParticipant, roadNodesBehindPlayersToSummonAt)) {
                    summonedParticipants.Add(nextParticipant);
                }
            }
            yield return new WaitForSeconds(timeBetweenSummons);
        }
    }

    private int CountAliveSummonedParticipants() {
        int alive = 0;
        for (int i = 0; i < summonedParticipants.Count; i++) {
            RRParticipant participant = summonedParticipants[i];
            if (participant != null && participant.IsParticipantRRActuated && participant.HealthTracker != null && participant.HealthTracker.isAlive) {
                alive++;
            }
        }
        return alive;
    }
}
