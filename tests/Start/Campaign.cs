using System.Collections.Generic;
using Tests.Riding;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tests.Start
{
    /* What the campaign plays that the host's start scene leaves blank: the player actor prefab, one garage bike and rider
       (the prefab's own), two levels, and their mission scenes, built when the game loads them. */
    public static class Campaign
    {
        public static readonly RRScene[] Levels = { RRScene.DevilsBridge, RRScene.RidgeRampage };

        public static void Setup(RROverseer overseer)
        {
            Riders.Set(overseer.GeneralData, "actorUnchangingElementsPrefab", Riders.UnchangingElements());
            RRActor actor = Riders.PlayerActor();
            Riders.Set(overseer.GeneralData, "playerActorPrefab", actor);
            GarageBike bike = new GarageBike();
            Riders.Set(bike, "bikePrefab", actor.motorcycleVariantsPrefabs[0]);
            GarageRider rider = new GarageRider();
            Riders.Set(rider, "riderPrefab", actor.riderVariantsPrefabs[0]);
            ((List<GarageBike>)Get(overseer.GarageData, "selectableBikes")).Add(bike);
            ((List<GarageRider>)Get(overseer.GarageData, "selectableRiders")).Add(rider);
            Riders.Set(overseer.RiderNames, "riderNames", new[] { "Rider" });
            overseer.GameModeData.CampaignNormalData.levelSequence = System.Array.ConvertAll(Levels, scene => new RRLevel(scene, RRMission.Group.A));

            System.Action<string> hostScenes = SceneManager.sceneBuilder;
            SceneManager.sceneBuilder = name =>
            {
                hostScenes(name);
            };
        }

        static object Get(object target, string field)
        {
            return target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);
        }
    }
}
