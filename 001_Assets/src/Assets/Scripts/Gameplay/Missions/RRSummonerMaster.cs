using BradaNo.Tools;
using BradaNo.Tools.Logging;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// The scene's summoner master. While a mission is running, it keeps its participants coming: whenever fewer of them are alive
/// than it allows, it summons the next one onto the road behind the players.
/// </summary>
public class RRSummonerMaster : MonoBehaviour
{
    public enum RelativeSummonPosEnum
    {
        NotSummonedAtAll,
        BEHIND,
    }

    private const float SummonClearanceRadius = 2.5f;
    private const float SideStepWhenSummonBlocked = 4f;

    [Tooltip("The most participants of this summoner master that may be alive at the same time.")]
    public int totalMaxSummonableAliveAllowed = 3;

    [Tooltip("The participants waiting to be summoned, in order. If it's left empty, we use the participants below us in the hierarchy.")]
    public List<RRParticipant> participantsToSummon = new List<RRParticipant>();

    [Tooltip("How many seconds we wait between summons.")]
    public float timeBetweenSummons = 3f;

    [Tooltip("How many road nodes behind the last player our participants appear.")]
    public int roadNodesBehindPlayersToSummonAt = 12;

    private readonly List<RRParticipant> summonedParticipants = new List<RRParticipant>();

    private void Awake()
    {
        if (participantsToSummon.Count == 0)
        {
            participantsToSummon.AddRange(GetComponentsInChildren<RRParticipant>(true));
        }
    }

    private void OnEnable()
    {
        StartCoroutine(SummonLoop());
    }

    private IEnumerator SummonLoop()
    {
        while (true)
        {
            yield return new WaitForSeconds(timeBetweenSummons);

            if (!RRMission.IsMissionActuated || CountAliveSummonedParticipants() >= totalMaxSummonableAliveAllowed)
            {
                continue;
            }

            RRParticipant nextParticipant = TakeNextParticipantToSummon(participantsToSummon);
            if (nextParticipant != null && SummonBehindPlayers(nextParticipant, roadNodesBehindPlayersToSummonAt))
            {
                summonedParticipants.Add(nextParticipant);
            }
        }
    }

    private int CountAliveSummonedParticipants()
    {
        int alive = 0;
        for (int i = 0; i < summonedParticipants.Count; i++)
        {
            RRParticipant participant = summonedParticipants[i];
            if (participant != null && participant.IsParticipantRRActuated && participant.HealthTracker != null && participant.HealthTracker.isAlive)
            {
                alive++;
            }
        }
        return alive;
    }

    /// <summary>
    /// Removes and returns the first participant of the list that hasn't been put into play yet.
    /// </summary>
    public static RRParticipant TakeNextParticipantToSummon(List<RRParticipant> participants)
    {
        while (participants.Count > 0)
        {
            RRParticipant participant = participants[0];
            participants.RemoveAt(0);
            if (participant != null && !participant.IsParticipantRRActuated)
            {
                return participant;
            }
        }
        return null;
    }

    /// <summary>
    /// Puts a participant into play on the main road, the given number of road nodes behind the last player, going that player's speed.
    /// </summary>
    public static bool SummonBehindPlayers(RRParticipant participant, int roadNodesBehindPlayers)
    {
        ReadOnlyCollection<RRPlayer> players = RRGameMode.Current.Players;
        RoadNode[] roadNodes = Manager<RRSceneManager>.Instance.mainRoad.nodes;
        if (players.Count == 0 || roadNodes.Length < 2)
        {
            return false;
        }

        int lastPlayerRoadNode = int.MaxValue;
        float lastPlayerSpeed = 0f;
        for (int i = 0; i < players.Count; i++)
        {
            RRActor playerActor = players[i].actor;
            if (playerActor.RoadPosition.NextNodeIndex < lastPlayerRoadNode)
            {
                lastPlayerRoadNode = playerActor.RoadPosition.NextNodeIndex;
                lastPlayerSpeed = playerActor.Bike.ForwardSpeed;
            }
        }

        RoadNode summonNode = roadNodes[Mathf.Clamp(lastPlayerRoadNode - roadNodesBehindPlayers, 0, roadNodes.Length - 2)];
        Vector3 summonPosition = FindUnblockedPositionNear(summonNode.position, Vector3.Cross(summonNode.direction, Vector3.up).normalized);
        Quaternion summonRotation = Quaternion.LookRotation(summonNode.direction);

        participant.transform.position = summonPosition;
        participant.transform.rotation = summonRotation;
        participant.gameObject.SetActive(true);

        if (!participant.RRInitializeParticipant() || !participant.RRInitializeParticipantForScene())
        {
            PDLogger.LogWarningFormat(participant, "Participant '{0}' could not be set up to be summoned.", participant.name);
            return false;
        }

        if (participant.VehicleTransform != null)
        {
            participant.VehicleTransform.position = summonPosition;
            participant.VehicleTransform.rotation = summonRotation;
        }

        participant.summonedPositionRelativeToPlayers = RelativeSummonPosEnum.BEHIND;
        participant.SpeedOnActuation = lastPlayerSpeed;
        return participant.RRActuateParticipant();
    }

    private static Vector3 FindUnblockedPositionNear(Vector3 roadPosition, Vector3 roadRight)
    {
        LayerMask spawnBlockingLayers = Manager<RROverseer>.Instance.GeneralData.SpawnBlockingLayerMask;
        Vector3[] candidates = { roadPosition, roadPosition + roadRight * SideStepWhenSummonBlocked, roadPosition - roadRight * SideStepWhenSummonBlocked };
        for (int i = 0; i < candidates.Length; i++)
        {
            if (Physics.OverlapSphere(candidates[i], SummonClearanceRadius, spawnBlockingLayers).Length == 0)
            {
                return candidates[i];
            }
        }
        return roadPosition;
    }
}
