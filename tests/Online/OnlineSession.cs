using System.Collections.Generic;
using System.Linq;
using Host;
using Tests.Riding;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Tests.Online
{
    /* An online scene as it would hold its session objects: the controller, the network functions object, the chat and the
       network manager, with a player prefab (network identity, actor and bike, online stats, sync position, multiplayer actor
       controller, and the bike's trigger box) and the popup message prefab. With riders, each player is a fully set-up player
       actor (rider, bike, weapons, HUD, input) made from the start scene's prefabs. */
    public sealed class OnlineSession
    {
        public readonly OnlineMultiplayerController Controller;
        public readonly MultiplayerNetworkFunctions Functions;
        public readonly OnlineChat Chat;
        public readonly NetworkManager_Custom Manager;

        public OnlineSession(bool riders = false)
        {
            // The network stand-in is static: the last test's host stops (as leaving its scene would)
            if ((object)NetworkManager.singleton != null)
            {
                NetworkManager.singleton.StopHost();
            }
            RoadData road = riders ? RiderWorld() : null;
            GameObject scene = new GameObject("OnlineScene");
            scene.SetActive(false);
            scene.AddComponent<OnlineExperienceGain>(); // what the controller reads the online levels from
            Controller = scene.AddComponent<OnlineMultiplayerController>();
            Controller.roadData = road;
            Controller.raceStartPositions = new OnlineMultiplayerController.RaceStartPositions
            {
                raceStartPosition = StartScene.Child(scene, "RaceStart").transform,
                redTeamStartPositions = new[] { StartScene.Child(scene, "Red0").transform, StartScene.Child(scene, "Red1").transform },
                blueTeamStartPositions = new[] { StartScene.Child(scene, "Blue0").transform, StartScene.Child(scene, "Blue1").transform }
            };
            Functions = StartScene.Child(scene, "NetworkFunctions").AddComponent<MultiplayerNetworkFunctions>();
            if (!riders)
            {
                StartScene.Child(scene, "SpawnPool").AddComponent<RRSpawnPool>(); // riders have the one the overseer's gameplay set up
            }
            Chat = SceneLoader.Add<OnlineChat>(StartScene.Child(scene, "Chat"));
            GameObject prefabs = StartScene.Child(scene, "Prefabs");
            prefabs.SetActive(false);
            Chat.myTextPrefab = StartScene.Child(prefabs, "ChatLine");
            Chat.myTextPrefab.AddComponent<Text>();
            GameObject popupPrefab = new GameObject("PopupMessagePrefab"); // a prefab is a tree of its own
            popupPrefab.SetActive(false);
            GameObject popup = StartScene.Child(popupPrefab, "PopupMessage");
            popup.AddComponent<Canvas>();
            Controller.PopupMessagePrefab = SceneLoader.Add<Online_PopupMessageCanvas>(popup);
            Manager = StartScene.Child(scene, "NetworkManager").AddComponent<NetworkManager_Custom>();
            Manager.playerPrefab = PlayerPrefab(prefabs, riders);
            Controller.onlinePositionIndicatorPrefab = Riders.Prefab<OnlinePositionIndicator>("Indicator", root =>
            {
                GameObject seen = StartScene.Child(root, "Seen");
                seen.AddComponent<MeshRenderer>();
                root.AddComponent<OnlinePositionIndicator>().indicatorSeenByThisPlayer = seen.transform;
            });
            scene.SetActive(true);
        }

        /* The start scene's overseer (its actor prefabs and online garage) and a race on a road (the game mode a player is made in). */
        private static RoadData RiderWorld()
        {
            Riders.ClearStatics();
            RoadData road = Riders.Road(6);
            Riders.Overseer();
            Riders.Mission();
            return road;
        }

        // The actor's bike is made by its initialization (RRActor.AttemptRRInitializeParticipant); without riders it is given as made.
        private static GameObject PlayerPrefab(GameObject prefabs, bool riders)
        {
            GameObject player = StartScene.Child(prefabs, "OnlinePlayer");
            player.AddComponent<NetworkIdentity>();
            player.AddComponent<OnlineStats>();
            Player_SyncPosition syncPosition = player.AddComponent<Player_SyncPosition>();
            player.AddComponent<MultiplayerActorController>();
            if (riders)
            {
                player.AddComponent<PlayerActorSetup>();
                return player;
            }
            player.AddComponent<RRActor>();
            RRBike bike = StartScene.Child(player, "Bike").AddComponent<RRBike>();
            player.AddComponent<ActorBikeLink>();
            // The trigger box that rides with the bike (what finish lines and other riders' boxes meet)
            GameObject triggerBox = StartScene.Child(bike.gameObject, "TriggerBox");
            triggerBox.AddComponent<BoxCollider>().isTrigger = true;
            triggerBox.AddComponent<Rigidbody>().isKinematic = true;
            triggerBox.AddComponent<MultiplayerTriggerBox>().myPlayer_SyncPositionScript = syncPosition;
            return player;
        }

        /* Starts the host (the host's own player joins) and runs its first frames. */
        public MultiplayerActorController StartHost()
        {
            Manager.StartupHost();
            Frames(10);
            return Controller.localActorOnThisComputerMultiplayerActorControllerScript;
        }

        /* A player who joined from another computer, as the server spawns it. With riders, his network player is his actor
           (as the game's code expects: it reads an actor's NetworkIdentity on the actor's own object), driven over the network. */
        public MultiplayerActorController RemotePlayer()
        {
            GameObject player;
            if (Manager.playerPrefab.GetComponent<PlayerActorSetup>() != null)
            {
                RRActor actor = Riders.Player(Vector3.zero).actor;
                player = actor.gameObject;
                player.AddComponent<NetworkIdentity>();
                player.AddComponent<OnlineStats>();
                player.AddComponent<Player_SyncPosition>();
                player.AddComponent<MultiplayerActorController>();
            }
            else
            {
                player = Object.Instantiate(Manager.playerPrefab);
            }
            NetworkServer.Spawn(player);
            Frames(1);
            return player.GetComponent<MultiplayerActorController>();
        }

        /* Runs the server's clock until the round's countdown is over and the race is on. */
        public void UntilRaceIsOn()
        {
            for (int i = 0; i < 600 && Controller.currentMode != OnlineMultiplayerController.CurrentMode.DURING_RACE; i++)
            {
                Frames(1);
            }
        }

        /* The texts of the popup messages on screen. */
        public static string[] Popups()
        {
            return Object.FindObjectsOfType<Online_PopupMessageCanvas>().SelectMany(p => p.GetComponentsInChildren<Text>(true)).Select(t => t.text).Where(t => !string.IsNullOrEmpty(t)).ToArray();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineLoop.Frame(Host.Program.FrameTime);
            }
        }
    }

    /* What the actor's own setup does (it needs the overseer's prefabs): the actor rides the bike below it. Unity's
       copy of a prefab doesn't carry the link, so each copy makes it on Awake. */
    public class ActorBikeLink : MonoBehaviour
    {
        private void Awake()
        {
            typeof(RRActor).GetProperty("Bike").GetSetMethod(true).Invoke(GetComponent<RRActor>(), new object[] { GetComponentInChildren<RRBike>(true) });
        }
    }

    /* What the game's setup of a network player's actor does (that part of the game is missing: nothing sets up the actor of a
       network player or fills the controller's players lists): a player made as the game
       modes make one (RRPlayer.RRInitializePlayer from the player actor prefab, for the scene). The host's own player is the
       network manager's copy of its player prefab: his actor goes under it, where MultiplayerActorController finds it. */
    public class PlayerActorSetup : MonoBehaviour
    {
        private void Awake()
        {
            Riders.Player(transform.position).actor.transform.SetParent(transform, true);
        }
    }
}
