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

        [Fact]
        public void The_garages_locked_rider_is_reported_once_the_campaign_is_beaten_with_a_rider()
        {
            GarageDataContainer garage = Overseer().GarageData;
            UnlockablesTracker tracker = new UnlockablesTracker();

            save.ridersUsedToBeatCampaignPlus.Add("rider");
            tracker.UpdateRecentlyUnlocked();
            Assert.Empty(tracker.RecentlyUnlocked);

            save.ridersUsedToBeatCampaign.Add("rider");
            tracker.UpdateRecentlyUnlocked();
            Assert.Equal(new IUnlockable[] { garage.SelectableRiders[1] }, tracker.RecentlyUnlocked); // the locked bike waits for its upgrade
            RRGameMode.GameModeEndingAction -= tracker.UpdateRecentlyUnlocked;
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
