using System;
using System.Reflection;
using BradaNo.Tools.NGUI;
using Host;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Menus
{
    /* What the start scene holds for the menus: the overseer with its session managers and the GUI manager with all its
       menus (filled the loader's plain way), and the general data asset with its mixer groups. */
    public class MenuWorld
    {
        public RROverseer Overseer;
        public GUIManager Gui;
        public GeneralDataContainer GeneralData;

        private static readonly Type[] Menus =
        {
            typeof(MainOptionsMenu), typeof(VideoOptionsMenu), typeof(SoundOptionsMenu), typeof(InputOptionsMenu), typeof(RebindingMenu),
            typeof(GUIRebindDialog), typeof(PauseMenu), typeof(LoadingScreen), typeof(StoreMenu), typeof(UpgradesMenu), typeof(ConfirmationDialog),
        };

        public static MenuWorld Start(Action<MenuWorld> beforeAwake = null)
        {
            ResetStatics();
            SceneManager.LoadScene("Empty");
            EngineLoop.Frame(1f / 60f);

            MenuWorld world = new MenuWorld();
            GameObject root = new GameObject("RROverseer");
            root.SetActive(false);
            world.Overseer = SceneLoader.Add<RROverseer>(root);
            foreach (string field in new[] { "generalData", "gameModeData", "garageData", "skillTreeData", "weaponDropData", "storyData", "aiData", "tauntData", "textStyleData" })
            {
                ScriptableObject asset = ScriptableObject.CreateInstance(Field(typeof(RROverseer), field).FieldType);
                FillAsset(asset, 0);
                Set(world.Overseer, field, asset);
            }
            world.GeneralData = world.Overseer.GeneralData;
            TextStyle unique = new TextStyle { name = GUITextState.Unique };
            unique.fonts.Add(new FontLanguageMapping { Language = Language.English });
            world.Overseer.TextStyleData.styles.Add(unique);
            Set(world.GeneralData, "musicAudioMixerGroup", new AudioMixerGroup());
            Set(world.GeneralData, "soundFXAudioMixerGroup", new AudioMixerGroup());
            Set(world.GeneralData, "voiceOverAudioMixerGroup", new AudioMixerGroup());
            world.Gui = Get<GUIManager>(world.Overseer, "guiManager");
            FillGameObjects(root);
            // The GUI camera's blur camera prefab with its image effects.
            GameObject blurCamera = new GameObject("blurCameraPrefab");
            blurCamera.transform.SetParent(root.transform, false);
            blurCamera.SetActive(false);
            Set(Get<GUICamera>(world.Gui, "guiCamera"), "blurCameraPrefab", blurCamera.AddComponent<Camera>());
            blurCamera.AddComponent<UnityStandardAssets.ImageEffects.DepthOfField>();
            blurCamera.AddComponent<UnityStandardAssets.ImageEffects.Bloom>();
            blurCamera.AddComponent<LensDirtiness>();
            blurCamera.AddComponent<CC_Blend>();
            blurCamera.AddComponent<CC_FastVignette>();
            foreach (UIGrid grid in root.GetComponentsInChildren<UIGrid>(true))
            {
                grid.maxPerLine = 10;
            }
            // The menus these tests use; the others stay hidden.
            System.Collections.Generic.List<GUIPopup> popups = new System.Collections.Generic.List<GUIPopup>();
            foreach (GUIPopup popup in root.GetComponentsInChildren<GUIPopup>(true))
            {
                if (Array.IndexOf(Menus, popup.GetType()) >= 0)
                    popups.Add(popup);
                else
                    popup.gameObject.SetActive(false);
            }
            Set(world.Gui, "allPopups", popups.ToArray());
            if (beforeAwake != null)
            {
                beforeAwake(world);
                FillGameObjects(root);
            }
            root.SetActive(true);
            for (int i = 0; i < 20 && !world.Overseer.IsRRInitializedForApplication; i++)
            {
                EngineLoop.Frame(1f / 60f);
            }
            Assert.True(world.Overseer.IsRRInitializedForApplication);
            return world;
        }

        /* What a new run of the game starts with: no menu shown, no selection layers, the language not yet set up, no game mode, offline. */
        private static void ResetStatics()
        {
            object selectionStack = typeof(GUIInputManager).GetField("selectionStack", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            selectionStack.GetType().GetMethod("Clear").Invoke(selectionStack, null);
            typeof(GUIMenu).GetProperty("CurrentMenu").SetValue(null, null);
            typeof(GUIPopup).GetProperty("CurrentPopup").SetValue(null, null);
            RROverseer.hasInitializedLanguage = false;
            typeof(RRGameMode).GetProperty("Current").SetValue(null, null);
            OnlineMultiplayerController.onlineModeOn = false;
        }

        /* A quick race with one keyboard player, as the game mode holds its players (the bike and rider left out). */
        public static RRPlayer QuickRacePlayer()
        {
            RRGameMode.SetCurrentGameMode(RRGameMode.Type.QuickRace);
            RRPlayer player = new RRPlayer { inputSource = BradaNo.Tools.Input.InputSource.MouseAndKeyboard };
            player.stats = SceneObject<PlayerStats>();
            player.health = SceneObject<PlayerHealthTracker>();
            player.rrHUD = SceneObject<RRHUD>();
            Set(player.rrHUD, "player", player);
            player.actor = SceneObject<RRActor>();
            Set(player.actor, "<AssociatedPlayer>k__BackingField", player);
            Get<System.Collections.Generic.List<RRPlayer>>(RRGameMode.Current, "players_QuickRace").Add(player);
            player.stats.RRInitialize(player);
            return player;
        }

        public static T SceneObject<T>() where T : Component
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            T component = SceneLoader.Add<T>(go);
            go.SetActive(true);
            return component;
        }

        /* A component of its own for a menu's field (the loader shares one per type in a tree). */
        public static T Own<T>(Component owner, string field) where T : Component
        {
            GameObject child = new GameObject(field);
            child.transform.SetParent(owner.transform, false);
            T made = child.AddComponent<T>();
            SceneLoader.Fill(made);
            Set(owner, field, made);
            return made;
        }

        /* The menus' empty serialized GameObject and Transform fields (their parts' roots in the prefab) get a child object each. */
        private static void FillGameObjects(GameObject root)
        {
            foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        bool isPart = f.FieldType == typeof(GameObject) || f.FieldType == typeof(Transform);
                        if (isPart && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && (UnityEngine.Object)f.GetValue(mb) == null)
                        {
                            GameObject part = new GameObject(f.Name);
                            part.transform.SetParent(mb.transform, false);
                            f.SetValue(mb, f.FieldType == typeof(GameObject) ? (object)part : part.transform);
                        }
                    }
                }
            }
        }

        /* A data asset's empty serialized strings, arrays, lists and serializable classes, as Unity's deserializer makes them. */
        public static void FillAsset(object target, int depth)
        {
            for (Type t = target.GetType(); t != null && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(target) != null)
                    {
                        continue;
                    }
                    Type type = f.FieldType;
                    object value = null;
                    if (type == typeof(string))
                        value = string.Empty;
                    else if (type.IsArray)
                        value = Array.CreateInstance(type.GetElementType(), 0);
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
                        value = Activator.CreateInstance(type);
                    else if (depth < 4 && type.IsClass && type.IsSerializable && !typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                    {
                        value = Activator.CreateInstance(type);
                        FillAsset(value, depth + 1);
                    }
                    if (value != null)
                        f.SetValue(target, value);
                }
            }
        }

        /* A text as the data holds it: a localization term. */
        /* Each slider, button and label field of a menu gets its own (the loader shares one of each per tree). */
        public static void OwnParts(Component menu)
        {
            for (Type t = menu.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType == typeof(GUISlider))
                        Own<GUISlider>(menu, f.Name);
                    else if (f.FieldType == typeof(GUIInteractable))
                        Own<GUIInteractable>(menu, f.Name);
                    else if (f.FieldType == typeof(UILabel))
                        Own<UILabel>(menu, f.Name);
                }
            }
        }

        public static void Set(object target, string field, object value)
        {
            Field(target.GetType(), field).SetValue(target, value);
        }

        public static T Get<T>(object target, string field)
        {
            return (T)Field(target.GetType(), field).GetValue(target);
        }

        private static FieldInfo Field(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    return f;
                }
            }
            throw new MissingFieldException(type.Name, name);
        }
    }
}
