/*
 * Records which unlockable items are locked when it is created, then after each game mode ends
 * moves those that have since become unlocked into a read-only recently-unlocked list. The
 * constructor snapshots locked bikes, riders, quick race missions, multiplayer weapons, blue-team
 * multiplayer riders and multiplayer bikes, and subscribes UpdateRecentlyUnlocked to the game mode
 * ending event. Callers read RecentlyUnlocked and call ClearRecentlyUnlocked once they have used
 * it; until then entries keep piling up across game modes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BradaNo.Tools;
using UnityEngine;

public class UnlockablesTracker
{
    /// <summary>
    /// Backing list for RecentlyUnlocked; the read-only wrapper views this same list, so additions
    /// show up without rewrapping.
    /// </summary>
    private List<IUnlockable> recentlyUnlocked;
    /// <summary>
    /// Only items locked at construction are tracked, so an item is reported at most once when it
    /// unlocks.
    /// </summary>
    private List<IUnlockable> lockedItems;

    public UnlockablesTracker()
    {
        this.recentlyUnlocked = new List<IUnlockable>(4);
        this.RecentlyUnlocked = this.recentlyUnlocked.AsReadOnly();

        this.lockedItems = new List<IUnlockable>(30);

        // Reads data through the RROverseer singleton, so that manager must be set up before this
        // tracker is built.
        var overseer = Manager<RROverseer>.Instance;
        GarageDataContainer garageData = overseer.GarageData;

        ReadOnlyCollection<GarageBike> bikes = garageData.SelectableBikes;
        for (int i = 0; i < bikes.Count; ++i)
        {
            // Items without a lock condition can never be locked and are skipped.
            if (bikes[i].LockCondition != null && bikes[i].LockCondition.IsLocked)
            {
                this.lockedItems.Add(bikes[i]);
            }
        }

        ReadOnlyCollection<GarageRider> riders = garageData.SelectableRiders;
        for (int i = 0; i < riders.Count; ++i)
        {
            if (riders[i].LockCondition != null && riders[i].LockCondition.IsLocked)
            {
                this.lockedItems.Add(riders[i]);
            }
        }

        ReadOnlyCollection<MissionReference> missions = overseer.GeneralData.QuickRaceMissions;
        for (int i = 0; i < missions.Count; ++i)
        {
            if (missions[i].LockCondition != null && missions[i].LockCondition.IsLocked)
            {
                this.lockedItems.Add(missions[i]);
            }
        }

        ReadOnlyCollection<OnlineWeapon> multiplayerWeapons = garageData.MultiplayerWeapons;
        for (int i = 0; i < multiplayerWeapons.Count; ++i)
        {
            if (multiplayerWeapons[i].LockCondition != null && multiplayerWeapons[i].LockCondition.IsLocked)
            {
                this.lockedItems.Add(multiplayerWeapons[i]);
            }
        }

        ReadOnlyCollection<GarageDataContainer.OnlineRiderAllTeams> multiplayerRiders = garageData.MultiplayerRiders;
        for (int i = 0; i < multiplayerRiders.Count; ++i)
        {
            // Only the blue-team variant of each multiplayer rider is tracked.
            if (multiplayerRiders[i].BlueRider.LockCondition != null && multiplayerRiders[i].BlueRider.LockCondition.IsLocked)
            {
                this.lockedItems.Add(multiplayerRiders[i].BlueRider);
            }
        }

        ReadOnlyCollection<OnlineBike> multiplayerBikes = garageData.MultiplayerBikes;
        for (int i = 0; i < multiplayerBikes.Count; ++i)
        {
            if (multiplayerBikes[i].LockCondition != null && multiplayerBikes[i].LockCondition.IsLocked)
            {
                this.lockedItems.Add(multiplayerBikes[i]);
            }
        }

        // From here on, every game mode ending rechecks the locked items.
        RRGameMode.GameModeEndingAction += this.UpdateRecentlyUnlocked;
    }

    public ReadOnlyCollection<IUnlockable> RecentlyUnlocked
    {
        get;
        private set;
    }

    public void UpdateRecentlyUnlocked()
    {
        // Walks backward so RemoveAt doesn't shift items not yet visited; with three items and
        // index 2 unlocked, removing it leaves indices 0 and 1 in place.
        for (int i = this.lockedItems.Count - 1; i >= 0; --i)
        {
            // LockCondition is non-null here because only items with a condition were added.
            if (!this.lockedItems[i].LockCondition.IsLocked)
            {
                this.recentlyUnlocked.Add(this.lockedItems[i]);
                this.lockedItems.RemoveAt(i);
            }
        }

        // Debug option: also appends random items that have any lock condition, locked or not,
        // drawn from bikes, riders, missions and weapons, so the unlock display can be exercised.
        if (RRDebug.ForceShowUnlocks)
        {
            var allUnlockables = new List<IUnlockable>(30);

            var overseer = Manager<RROverseer>.Instance;
            GarageDataContainer garageData = overseer.GarageData;

            ReadOnlyCollection<GarageBike> bikes = garageData.SelectableBikes;
            for (int i = 0; i < bikes.Count; ++i)
            {
                if (bikes[i].LockCondition != null)
                {
                    allUnlockables.Add(bikes[i]);
                }
            }

            ReadOnlyCollection<GarageRider> riders = garageData.SelectableRiders;
            for (int i = 0; i < riders.Count; ++i)
            {
                if (riders[i].LockCondition != null)
                {
                    allUnlockables.Add(riders[i]);
                }
            }

            ReadOnlyCollection<MissionReference> missions = overseer.GeneralData.QuickRaceMissions;
            for (int i = 0; i < missions.Count; ++i)
            {
                if (missions[i].LockCondition != null)
                {
                    allUnlockables.Add(missions[i]);
                }
            }

            ReadOnlyCollection<OnlineWeapon> multiplayerWeapons = garageData.MultiplayerWeapons;
            for (int i = 0; i < multiplayerWeapons.Count; ++i)
            {
                if (multiplayerWeapons[i].LockCondition != null)
                {
                    allUnlockables.Add(multiplayerWeapons[i]);
                }
            }

            // Integer Random.Range excludes the upper bound, so this yields 1 or 2.
            int random = Random.Range(1, 3);
            for (int i = 0; i < random; ++i)
            {
                // The same item can be picked twice and may already be in the list.
                this.recentlyUnlocked.Add(allUnlockables.Random());
            }
        }
    }

    public void ClearRecentlyUnlocked()
    {
        this.recentlyUnlocked.Clear();
    }
}
