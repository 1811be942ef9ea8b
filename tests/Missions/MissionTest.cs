using System.Collections.Generic;
using System.Reflection;
using Xunit;
using UnityEngine;

namespace Tests.Missions
{
    /* A clean world with a quick race as the current game mode, and the scene's pieces a mission reads. */
    public abstract class MissionTest
    {
        protected MissionTest()
        {
            Tests.Toolkit.EngineTest.NewWorld();
            RRGameMode.SetCurrentGameMode(RRGameMode.Type.QuickRace);
        }

        /* A straight road along +z, one node every 4 m. */
        protected static RoadData Road(int nodes = 200)
        {
            RoadData road = new RoadData { nodes = new RoadNode[nodes] };
            for (int i = 0; i < nodes; i++)
            {
                road.nodes[i] = new RoadNode { index = i, position = new Vector3(0f, 0f, 4f * i), distanceFromStart = 4f * i };
            }
            return road;
        }

        /* A mission as the scene holds it: fields filled by the loader, its road placements on the scene's road (or a road of
           its own), then awake. */
        protected static T Mission<T>(params (string field, object value)[] fields) where T : RRMission
        {
            return Mission<T>(new RRParticipant[0], fields);
        }

        protected static T Mission<T>(RRParticipant[] own, params (string field, object value)[] fields) where T : RRMission
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            foreach (RRParticipant participant in own)
            {
                participant.transform.SetParent(go.transform, false);
            }
            T mission = Host.SceneLoader.Add<T>(go);
            RoadData road = RRSceneManager.Instance != null ? RRSceneManager.Instance.mainRoad : Road();
            mission.startPoint.targetRoad = road;
            mission.endPoint.targetRoad = road;
            mission.endPoint.nodeIndex = 150;
            foreach ((string field, object value) in fields)
            {
                Set(mission, field, value);
            }
            go.SetActive(true);
            typeof(RRGameMode).GetProperty("CurrentMission").SetValue(RRGameMode.Current, mission); // as the game mode's scene start picks it
            return mission;
        }

        protected static void Set(object target, string field, object value)
        {
            for (System.Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
            throw new System.MissingFieldException(target.GetType().Name, field);
        }

        /* The scene's manager with its main road (tests/Riding's, which the players ride). */
        protected static RRSceneManager SceneManager()
        {
            Tests.Riding.Riders.Road(40);
            return RRSceneManager.Instance;
        }

        /* A non-player participant placed under a mission: a target with a car's health tracker. */
        protected static Target Participant(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            Host.SceneLoader.Add<TargetHealthTracker>(go);
            Target target = Host.SceneLoader.Add<Target>(go);
            target.participantName = name;
            Set(target, "indicatorPrefab", null);
            go.SetActive(true);
            return target;
        }

        /* A new player profile with one save and the default bindings, as SavedDataManager's load makes when no save is found. */
        protected static SavedDataManager.PlayerSave FreshProfile()
        {
            SavedDataManager.PlayerData data = new SavedDataManager.PlayerData();
            data.settings.profileIndex = 0;
            data.settings.InitializeBindings();
            data.saves.Add(new SavedDataManager.PlayerSave(0, 0));
            typeof(SavedDataManager).GetProperty("PlayerProfiles").SetValue(null, new Dictionary<int, SavedDataManager.PlayerData> { { 0, data } });
            SavedDataManager.CurrentProfileIndex = 0;
            return SavedDataManager.CurrentProfileSave;
        }

        /* The start scene's overseer with its data assets; kept disabled so that its application start (which loads the
           saves from disk over the test's profile) doesn't run: a fresh profile unless the test made one. */
        protected static RROverseer Overseer()
        {
            RROverseer overseer = Host.StartScene.Build();
            overseer.enabled = false;
            if (SavedDataManager.CurrentProfileSave == null)
            {
                FreshProfile();
            }
            return overseer;
        }

        /* Adds a component to a new object of the scene, filled by the loader, then awake. */
        protected static T SceneObject<T>() where T : Component
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            T component = Host.SceneLoader.Add<T>(go);
            go.SetActive(true);
            return component;
        }

        /* A player of the quick race, made from the start scene's player actor prefab as its bike selection makes him
           (tests/Riding); the mission's start brings him into the level, through the level's camera. */
        protected static RRPlayer Player()
        {
            RROverseer overseer = RROverseer.Instance ?? Overseer();
            Set(RRGameMode.Current, "missionSequence", new[] { overseer.GeneralData.QuickRaceMissions[0] }); // the race its level select picks
            Tests.Riding.Riders.LevelCamera();
            return Tests.Riding.Riders.Joined(Vector3.zero);
        }

        /* Starts the mission the way the game mode does for gameplay. */
        protected static void Start(RRMission mission)
        {
            Assert.True(mission.RRInitializeMission());
            Assert.True(mission.RRActuateMission());
        }

        protected static void Run(float seconds)
        {
            for (float t = 0f; t < seconds; t += Host.Program.FrameTime)
            {
                EngineLoop.Frame(Host.Program.FrameTime);
            }
        }
    }
}
