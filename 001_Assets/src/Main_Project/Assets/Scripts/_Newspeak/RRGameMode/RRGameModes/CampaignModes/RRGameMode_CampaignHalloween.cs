/*
 * Normal campaign mode with Halloween inputs: it reports the Campaign_Halloween type and takes its
 * mode data and player actor prefab from the overseer's Halloween entries.
 */
using BradaNo.Tools;
using UnityEngine;

public class RRGameMode_CampaignHalloween : RRGameMode_CampaignNormal
{
    public override RRGameMode.Type GameType
    {
        get { return RRGameMode.Type.Campaign_Halloween; }
    }

    protected override GameModeDataContainer.GameModeData_CampaignNormal GetGameModeData()
    {
        return Manager<RROverseer>.Instance.GameModeData.CampaignHalloweenData;
    }

    protected override RRActor GetActorPrefab()
    {
        return Manager<RROverseer>.Instance.GeneralData.PlayerActorHalloweenPrefab;
    }
}
