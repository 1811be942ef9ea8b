using BradaNo.Tools;
using UnityEngine;

/// <summary>
/// Works out how much gas an AI biker gives: it drives at the AI's base speed, catches up with the players when far
/// behind them and eases off when far ahead (rubberbanding), and notices when it is stuck.
/// </summary>
public class AIDrivingSpeedCalculator
{
    private const float StuckSpeed = 2f;
    private const float SecondsUntilStuck = 2.5f;

    private readonly RRActor actor;
    private readonly float missionParticipantSpeedAdjustmentModifier;
    private readonly AIBikeController aiBikeController;
    private readonly AIDataContainer aiData;

    private float currentForwardSpeed;
    private float secondsStuck;

    public AIDrivingSpeedCalculator(RRActor actor, float missionParticipantSpeedAdjustmentModifier, AIBikeController aiBikeController)
    {
        this.actor = actor;
        this.missionParticipantSpeedAdjustmentModifier = missionParticipantSpeedAdjustmentModifier;
        this.aiBikeController = aiBikeController;
        aiData = Manager<RROverseer>.Instance.AIData;
    }

    /// <summary>
    /// Calculates the amount of gas we should use to control our bike.
    /// </summary>
    public float CalculateGasPedal(bool applyRubberbanding, float currentForwardSpeed, float speedModifier)
    {
        this.currentForwardSpeed = currentForwardSpeed;

        float targetSpeed = aiData.BaseSpeed + missionParticipantSpeedAdjustmentModifier + speedModifier;
        if (applyRubberbanding)
        {
            targetSpeed = CalculateRubberbanding(targetSpeed);
        }
        if (targetSpeed < aiData.MinimumSpeed)
        {
            targetSpeed = aiData.MinimumSpeed;
        }

        return Mathf.Clamp(AdjustGasPedalAsWeApproachTargetSpeed(targetSpeed, 1f), aiData.MinimumGasPedalAmount, aiData.MaximumGasPedalAmount);
    }

    /// <summary>
    /// -1 (full reverse) once we have been giving gas without moving for a while, otherwise 0.
    /// </summary>
    public float GetReverseGasPedalIfStuck()
    {
        if (aiBikeController.InputWriter.Gas.Value > 0f && Mathf.Abs(aiBikeController.currentForwardSpeed) < StuckSpeed)
        {
            secondsStuck += Time.deltaTime;
        }
        else
        {
            secondsStuck = 0f;
        }
        return secondsStuck > SecondsUntilStuck ? -1f : 0f;
    }

    public void ResetStuck()
    {
        secondsStuck = 0f;
    }

    public void RRDeactuate()
    {
        secondsStuck = 0f;
        currentForwardSpeed = 0f;
    }

    /// <summary>
    /// Catch up with the nearest player when he is far in front of us, slow down when he is far behind.
    /// </summary>
    private float CalculateRubberbanding(float targetSpeed)
    {
        RRActor nearestPlayer = null;
        float nearestSqrDistance = float.MaxValue;
        foreach (RRPlayer player in RRGameMode.Current.Players)
        {
            if (player == null || player.actor == null || player.actor == actor || player.actor.RoadPosition == null)
                continue;

            float sqrDistance = (player.actor.RoadPosition.ProjectedPosition - actor.RoadPosition.ProjectedPosition).sqrMagnitude;
            if (sqrDistance < nearestSqrDistance)
            {
                nearestSqrDistance = sqrDistance;
                nearestPlayer = player.actor;
            }
        }

        float distance = aiData.StayNearPlayerMagnetingDistance;
        if (nearestPlayer != null && nearestSqrDistance > distance * distance)
        {
            bool playerIsInFrontOfUs = nearestPlayer.RoadPosition.PrevNodeIndex > actor.RoadPosition.PrevNodeIndex;
            targetSpeed = playerIsInFrontOfUs ? aiData.StayNearPlayerCatchUpSpeed : aiData.StayNearPlayerSlowDownSpeed;
        }
        return targetSpeed;
    }

    private float AdjustGasPedalAsWeApproachTargetSpeed(float targetSpeed, float gasPedal)
    {
        float adjustWhenThisClose = aiData.AdjustGasPedalWhenThisCloseToDesiredSpeed;
        if (currentForwardSpeed >= targetSpeed - adjustWhenThisClose)
        {
            if (Mathf.Abs(currentForwardSpeed - targetSpeed) < aiData.MaintainGasPedalAtThisSpeed)
            {
                gasPedal = aiData.MinimumGasPedalForMaintainingSpeed;
            }
            else if (currentForwardSpeed > targetSpeed)
            {
                if (currentForwardSpeed > targetSpeed + aiData.BreakWhenOverTargetSpeedByThisAmountBikers)
                {
                    aiBikeController.InputWriter.Brake.Value = 1f;
                    gasPedal = (targetSpeed - currentForwardSpeed) / 30f;
                }
                else
                {
                    gasPedal = (targetSpeed - currentForwardSpeed) / 100f;
                }
            }
            else
            {
                float f = adjustWhenThisClose > 0f ? (currentForwardSpeed - (targetSpeed - adjustWhenThisClose)) / adjustWhenThisClose : 1f;
                f = aiData.BaseGasPedal - Mathf.Max(f, 0f);
                gasPedal = f * (aiData.BaseGasPedal - aiData.MinimumGasPedalForMaintainingSpeed) + aiData.MinimumGasPedalForMaintainingSpeed;
            }
        }
        return gasPedal;
    }
}
