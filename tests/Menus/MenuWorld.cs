using System;
using System.Reflection;
using Host;
using UnityEngine;

namespace Tests.Menus
{
    /* What a playthrough holds when its menus show: a quick race with one keyboard player (the game mode's own, made plainly
       without the player actor prefab), and the fields the tests read. */
    public static class MenuWorld
    {
        /* A quick race with one keyboard player on the garage's rider, as the game mode holds its players (the bike left out). */
        public static RRPlayer QuickRacePlayer()
        {
            RRGameMode.SetCurrentGameMode(RRGameMode.Type.QuickRace);
            RRPlayer player = new RRPlayer { inputSource = BradaNo.Tools.Input.InputSource.MouseAndKeyboard, riderPrefab = SceneLoader.Prefab<RRRiderAttributes>() };
            player.stats = SceneObject<PlayerStats>();
            player.health = SceneObject<PlayerHealthTracker>();
            player.rrHUD = SceneObject<RRHUD>();
            Set(player.rrHUD, "player", player);
            player.actor = SceneObject<RRActor>();
            player.actor.actorStats = player.stats;
            Set(player.actor, "<AssociatedPlayer>k__BackingField", player);
            Get<System.Collections.Generic.List<RRPlayer>>(RRGameMode.Current, "players_QuickRace").Add(player);
            player.stats.RRInitialize(player);
            player.health.RRInitializeHealthTracker(player.actor);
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
