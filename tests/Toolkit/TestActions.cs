using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using BradaNo.Tools.Input;
using UnityEngine;

namespace Tests.Toolkit
{
    /* The actions a game hands to the toolkit's providers (the game's own are GUIInputActions and GameplayInputActions). */
    public class TestActions : InputActions
    {
        public static readonly InputActionDescription AccelerateDescription = new InputActionDescription("Accelerate", "Accelerate");
        public static readonly InputActionDescription BoostDescription = new InputActionDescription("Boost", "Boost");
        public static readonly InputActionDescription MenuUpDescription = new InputActionDescription("MenuUp", "Menu Up", repeat: true);
        public static readonly InputActionDescription SteerDescription = new InputActionDescription("Steer", "Steer", noSmoothing: true);
        public static readonly InputActionDescription LeanDescription = new InputActionDescription("Lean", "Lean");

        public IButton Accelerate { get; private set; }
        public IButton Boost { get; private set; }
        public IButton MenuUp { get; private set; }
        public IAxis Steer { get; private set; }
        public IAxis Lean { get; private set; }

        public override ReadOnlyCollection<InputActionDescription> Descriptions
        {
            get { return GetDescriptions<TestActions>(); }
        }
    }

    public abstract class EngineTest
    {
        protected EngineTest()
        {
            NewWorld();
        }

        const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /* A clean world, as a new run of the game starts: no objects, and the game's static state (which outlives the
           objects in one test process) back to what a fresh process has. */
        public static void NewWorld()
        {
            EngineLoop.Reset();
            foreach (string clock in new[] { "time", "unscaledTime", "realtimeSinceStartup", "fixedTime" })
                SetStatic(typeof(Time), clock, 0f); // the game's clocks start again: a test's timing doesn't hang on the tests run before it
            SetStatic(typeof(Time), "levelLoadTime", 0f);
            Application.platform = RuntimePlatform.LinuxPlayer;
            foreach (Type type in typeof(RROverseer).Assembly.GetTypes())
            {
                for (Type t = type.ContainsGenericParameters ? null : type.BaseType; t != null; t = t.BaseType)
                {
                    if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(BradaNo.Tools.Manager<>))
                    {
                        t.GetField("instance", Statics).SetValue(null, null);
                        t.GetField("attemptedToFindInstanceInScene", Statics).SetValue(null, false);
                        break;
                    }
                }
            }
            SetStatic(typeof(RRGameMode), "Current", null);
            SetStatic(typeof(GUIMenu), "CurrentMenu", null);
            SetStatic(typeof(GUIPopup), "CurrentPopup", null);
            object selectionStack = typeof(GUIInputManager).GetField("selectionStack", Statics).GetValue(null);
            selectionStack.GetType().GetMethod("Clear").Invoke(selectionStack, null);
            foreach (string flag in new[] { "IsGameplayModeActive", "IsGUIModeActive", "IsGamePaused", "IsSceneEnding", "IsApplicationQuitting", "hasInitializedLanguage" })
                SetStatic(typeof(RROverseer), flag, false);
            foreach (Type type in new[] { typeof(RROverseer), typeof(RRMission), typeof(RRGameMode) })
                foreach (EventInfo e in type.GetEvents(Statics))
                    type.GetField(e.Name, Statics).SetValue(null, null);
            OnlineMultiplayerController.ResetOnlineMode();
            foreach (string flag in new[] { "comingFromOnlineGame", "playerWasDisconnectedIntentionally", "wasJustKickedFromOnlineGame", "justIdledOutOfOnlineGame", "justPingedOutOfOnlineGame" })
                SetStatic(typeof(OnlineMultiplayerController), flag, false);
            SetStatic(typeof(OnlineMultiplayerController), "reasonForLastKickFromServer", default(OnlineMultiplayerController.ReasonsForKickByServer));
            SetStatic(typeof(SavedDataManager), "Settings", null);
            SetStatic(typeof(SavedDataManager), "AreSettingsLoaded", false);
            SetStatic(typeof(SavedDataManager), "PlayerProfiles", null);
            SetStatic(typeof(SavedDataManager), "ArePlayerProfilesLoaded", false);
            SetStatic(typeof(SavedDataManager), "currentProfileIndex", -1);
            // the loader's data assets and prefabs are loaded anew, as in a new run (the old assets unloaded: they leave the game's events)
            foreach (object asset in ((IDictionary)typeof(Host.SceneLoader).GetField("assets", Statics).GetValue(null)).Values)
                asset.GetType().GetMethod("OnDisable", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(asset, null);
            foreach (string cache in new[] { "assets", "prefabs" })
                ((IDictionary)typeof(Host.SceneLoader).GetField(cache, Statics).GetValue(null)).Clear();
        }

        /* The exceptions that the game logs while the action runs. */
        public static List<string> ExceptionsLoggedDuring(Action run)
        {
            List<string> exceptions = new List<string>();
            Application.LogCallback log = (message, stackTrace, type) => { if (type == LogType.Exception) exceptions.Add(message); };
            Application.logMessageReceived += log;
            try
            {
                run();
            }
            finally
            {
                Application.logMessageReceived -= log;
            }
            return exceptions;
        }

        static void SetStatic(Type type, string name, object value)
        {
            PropertyInfo p = type.GetProperty(name, Statics);
            if (p != null) p.SetValue(null, value);
            else type.GetField(name, Statics).SetValue(null, value);
        }

        /* One frame of the game: the engine's frame, then the provider reads its input. */
        protected static void Step(InputProvider provider, int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                EngineLoop.Frame(Host.Program.FrameTime);
                provider.UpdateInputProvider();
            }
        }
    }
}
