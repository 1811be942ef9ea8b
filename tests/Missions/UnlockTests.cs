using UnityEngine;
using Xunit;

namespace Tests.Missions
{
    public class UnlockTests : MissionTest
    {
        private readonly SavedDataManager.PlayerSave save;

        public UnlockTests()
        {
            save = FreshProfile(); // after the base's clean world (a field initializer would run before it)
        }

        private static GarageRider Rider(LockCondition lockCondition)
        {
            GarageRider rider = new GarageRider();
            Set(rider, "lockCondition", lockCondition);
            return rider;
        }

        [Fact]
        public void A_rider_unlocked_by_cash_is_reported_when_the_game_mode_ends()
        {
            GarageDataContainer garage = ScriptableObject.CreateInstance<GarageDataContainer>();
            GarageRider cashRider = Rider(ScriptableObject.CreateInstance<LockCashAmount>());
            Add(garage, "selectableRiders", cashRider);
            Overseer(ScriptableObject.CreateInstance<GeneralDataContainer>(), garage);
            UnlockablesTracker tracker = new UnlockablesTracker();

            save.MoneyAcquired = 49999;
            tracker.UpdateRecentlyUnlocked();
            Assert.Empty(tracker.RecentlyUnlocked);

            save.MoneyAcquired = 50000;
            tracker.UpdateRecentlyUnlocked();
            Assert.Equal(new IUnlockable[] { cashRider }, tracker.RecentlyUnlocked);
            RRGameMode.GameModeEndingAction -= tracker.UpdateRecentlyUnlocked;
        }

        [Fact]
        public void A_rider_locked_until_the_campaign_is_beaten_opens_once_it_is()
        {
            LockBeatGameModeWithRiderCount campaignLock = ScriptableObject.CreateInstance<LockBeatGameModeWithRiderCount>();
            Assert.True(campaignLock.IsLocked);

            save.ridersUsedToBeatCampaignPlus.Add("rider");
            Assert.True(campaignLock.IsLocked);

            save.ridersUsedToBeatCampaign.Add("rider");
            Assert.False(campaignLock.IsLocked);
        }

        [Fact]
        public void A_DLC_item_stays_locked_with_Steam_running()
        {
            SceneObject<SteamManager>();
            Assert.True(SteamManager.IsInitialized);

            foreach (SteamManager.DLCs dlc in System.Enum.GetValues(typeof(SteamManager.DLCs)))
            {
                LockDLC dlcLock = ScriptableObject.CreateInstance<LockDLC>();
                Set(dlcLock, "dlc", dlc);
                Assert.True(dlcLock.IsLocked);
            }
        }
    }
}
