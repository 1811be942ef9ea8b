using System;
using System.Collections.Generic;
using System.Reflection;
using Host;
using Tests.Riding;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tests.Start
{
    /* What the campaign plays that the host's start scene leaves blank: the player actor prefab (Riders') with what its
       parts hold (indicators and a camera layer for four players, trail renderers, a hidden kick vote), the garage's bike
       and rider (the prefab's own, in place of the host's blank ones), a quality level for each of Unity's, three levels
       with the world map's dot for each, and each level's scene, built when the game loads it: a road, a survival mission
       in group A with its end zone 80 m past its start, and a camera of group A. Three levels: winning the one before the
       last rolls the credits, so the store of a next level comes after the first. */
    public static class Campaign
    {
        public const int EndNode = 25;
        public static readonly RRScene[] Levels = { RRScene.DevilsBridge, RRScene.RidgeRampage, RRScene.ImminentDeath };

        public static void Setup(RROverseer overseer)
        {
            GeneralDataContainer general = overseer.GeneralData;
            Riders.Set(general, "actorUnchangingElementsPrefab", Riders.UnchangingElements());
            RRActor actor = Riders.PlayerActor();
            Riders.Set(general, "playerActorPrefab", actor);
            Riders.Set(general, "playerCameraLayers", new[] { 28, 29, 30, 31 }); // a camera layer for each of four players
            typeof(GeneralDataContainer).GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(general, null);
            MultiIndicator indicator = (MultiIndicator)typeof(RRParticipant).GetField("indicatorPrefab", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(actor);
            for (int i = 0; i < 4; i++) // the indicator each of four players sees
            {
                GameObject seen = new GameObject("Indicator " + i);
                seen.transform.SetParent(indicator.transform, false);
                seen.AddComponent<MeshRenderer>();
                ((List<Transform>)Get(indicator, "indicatorsSeenByEachPlayer")).Add(seen.transform);
            }
            RRBike bikeBody = general.ActorUnchangingElementsPrefab.GetComponent<RRBike>();
            foreach (Transform trail in new[] { bikeBody.skidMarkRendererFront, bikeBody.skidMarkRendererRear, bikeBody.roadContactRenderer })
            {
                trail.gameObject.AddComponent<TrailRenderer>(); // the skid marks' and road contact's trails
            }
            general.ActorUnchangingElementsPrefab.HUDcanvasPrefab.GetComponent<RRHUD>().kickPlayerVotePopup.gameObject.SetActive(false); // shown by the HUD on a vote
            GarageBike bike = new GarageBike();
            Riders.Set(bike, "bikePrefab", actor.motorcycleVariantsPrefabs[0]);
            GarageRider rider = new GarageRider();
            Riders.Set(rider, "riderPrefab", actor.riderVariantsPrefabs[0]);
            Riders.Set(overseer.GarageData, "selectableBikes", new List<GarageBike> { bike });
            Riders.Set(overseer.GarageData, "selectableRiders", new List<GarageRider> { rider });
            Riders.Set(overseer.GetComponentInChildren<QualitySettingsManager>(true), "qualityLevels", Array.ConvertAll(QualitySettings.names, n => new QualitySettingsManager.QualityLevel()));

            GameModeDataContainer.GameModeData_CampaignNormal campaign = overseer.GameModeData.CampaignNormalData;
            campaign.levelSequence = Array.ConvertAll(Levels, scene => new RRLevel(scene, RRMission.Group.A));
            campaign.AssassinMissionLevelIndexToRepeatWhenFailed = 10; // the assassin's level lies beyond these
            GUIWorldMap map = overseer.GetComponentInChildren<GUIWorldMap>(true);
            FieldInfo dotsField = typeof(GUIWorldMap).GetField("levelData", BindingFlags.Instance | BindingFlags.NonPublic);
            Array dots = Array.CreateInstance(dotsField.FieldType.GetElementType(), Levels.Length);
            for (int i = 0; i < Levels.Length; i++)
            {
                object dot = dots.GetValue(i);
                GameObject parent = new GameObject("Level " + i);
                parent.transform.SetParent(map.transform, false);
                dot.GetType().GetField("parent").SetValue(dot, parent);
                dots.SetValue(dot, i);
            }
            dotsField.SetValue(map, dots);

            Action<string> hostScenes = SceneManager.sceneBuilder;
            SceneManager.sceneBuilder = name =>
            {
                hostScenes(name);
                if (Array.Exists(Levels, level => level.GetName() == name))
                {
                    MissionScene();
                }
            };
        }

        static void MissionScene()
        {
            RoadData road = Riders.Road(40);
            GameObject go = new GameObject("Survival");
            go.SetActive(false);
            SurvivalMission mission = SceneLoader.Add<SurvivalMission>(go);
            mission.startPoint.Set(road, mission);
            mission.startPoint.Set(5, 0, mission);
            mission.endPoint.Set(road, mission);
            mission.endPoint.Set(EndNode, 0, mission);
            mission.finishLine.transform.position = road.nodes[EndNode].position; // the finish line across the road at the end point
            BoxCollider zone = mission.finishLine.endZone.gameObject.AddComponent<BoxCollider>();
            zone.isTrigger = true;
            zone.size = new Vector3(30f, 10f, 4f);
            go.SetActive(true);
            RRSceneManager.MissionGroupsContainer.MissionGroup group = new RRSceneManager.MissionGroupsContainer.MissionGroup();
            Riders.Set(group, "group", RRMission.Group.A);
            ((List<RRMission>)Get(group, "missions")).Add(mission);
            ((List<RRSceneManager.MissionGroupsContainer.MissionGroup>)Get(RRSceneManager.Instance.MissionGroups, "groups")).Add(group);

            GameObject cameras = new GameObject("Cameras");
            cameras.SetActive(false);
            RRCameraManager manager = SceneLoader.Add<RRCameraManager>(cameras);
            manager.currentCamera.GetComponent<RRCameraSettings>().qualityLevels_camera = Array.ConvertAll(QualitySettings.names, n => new RRCameraSettings.QualityLevelPerCamera());
            manager.sceneCameraData.Add(new RRCamera.Data(manager.currentCamera, RRCamera.Group.A));
            cameras.SetActive(true);
        }

        static object Get(object target, string field)
        {
            return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }
    }
}
