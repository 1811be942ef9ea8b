using System;
using System.Collections.Generic;
using System.Reflection;
using Host;
using Tests.Riding;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tests.Start
{
    /* What the campaign plays that the host's start scene leaves blank: each level's scene, built when the game loads it: a
       road, a survival mission in group A with its end zone 80 m past its start and its cash reward, and a camera of group A. */
    public static class Campaign
    {
        public const int EndNode = 25;
        public const int Reward = 150;

        public static void Setup(RROverseer overseer)
        {
            RRLevel[] levels = overseer.GameModeData.CampaignNormalData.levelSequence;
            Action<string> hostScenes = SceneManager.sceneBuilder;
            SceneManager.sceneBuilder = name =>
            {
                hostScenes(name);
                if (Array.Exists(levels, level => level.Scene.GetName() == name))
                {
                    MissionScene();
                }
            };
        }

        static void MissionScene()
        {
            Level<SurvivalMission>(mission => mission.MoneyReward = Reward);
        }

        /* A level's scene: a road, the mission (set before it wakes) in group A with its end zone 80 m past its start, and a
           camera of group A. */
        public static void Level<T>(Action<T> set) where T : RRMission
        {
            RoadData road = Riders.Road(40);
            GameObject go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            T mission = SceneLoader.Add<T>(go);
            set(mission);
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

            RRCameraManager manager = StartScene.Cameras();
            manager.sceneCameraData.Add(new RRCamera.Data(manager.GetComponentInChildren<RRCamera>(true), RRCamera.Group.A));
        }

        static object Get(object target, string field)
        {
            return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }
    }
}
