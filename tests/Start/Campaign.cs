using System;
using System.Collections.Generic;
using System.Reflection;
using Host;
using Tests.Riding;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tests.Start
{
    /* What the campaign plays that the host's start scene leaves blank: a quality level for each of Unity's, the world
       map's dot for each level, and each level's scene, built when the game loads it: a road, a survival mission in group A
       with its end zone 80 m past its start, and a camera of group A. */
    public static class Campaign
    {
        public const int EndNode = 25;

        public static void Setup(RROverseer overseer)
        {
            Riders.Set(overseer.GetComponentInChildren<QualitySettingsManager>(true), "qualityLevels", Array.ConvertAll(QualitySettings.names, n => new QualitySettingsManager.QualityLevel()));
            RRLevel[] levels = overseer.GameModeData.CampaignNormalData.levelSequence;
            GUIWorldMap map = overseer.GetComponentInChildren<GUIWorldMap>(true);
            FieldInfo dotsField = typeof(GUIWorldMap).GetField("levelData", BindingFlags.Instance | BindingFlags.NonPublic);
            Array dots = Array.CreateInstance(dotsField.FieldType.GetElementType(), levels.Length);
            for (int i = 0; i < levels.Length; i++)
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
                if (Array.Exists(levels, level => level.Scene.GetName() == name))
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

            RRCameraManager manager = StartScene.Cameras();
            manager.sceneCameraData.Add(new RRCamera.Data(manager.GetComponentInChildren<RRCamera>(true), RRCamera.Group.A));
        }

        static object Get(object target, string field)
        {
            return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }
    }
}
