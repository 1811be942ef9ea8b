using System;
using System.Reflection;
using Host;
using Tests.Riding;
using UnityEngine;

namespace Tests.Combat
{
    /* What a scene's actor prefab holds: the actor, its stats, health tracker and combat object, joined the way
       RRActor's initialization joins them (the private references its prefab instantiation would set are set here). */
    public abstract class CombatTest : IDisposable
    {
        static readonly System.Collections.Generic.List<RRActor> made = new System.Collections.Generic.List<RRActor>();

        /* Our actors leave the mission events they joined, as their teardown does. */
        public virtual void Dispose()
        {
            ActorHealthTracker.ActorDied_Event -= OnActorDied;
            foreach (RRActor actor in made)
                actor.UnchangingElements.myGeneralCombatScript.RRTeardownGenCombatController();
            made.Clear();
            Riders.ClearStatics();
        }

        protected CombatTest()
        {
            Tests.Toolkit.EngineTest.NewWorld();
            ActorHealthTracker.ActorDied_Event += OnActorDied;
        }

        /* Each ActorDied_Event raised: (who died, who had the kill credit). */
        protected readonly System.Collections.Generic.List<(RRActor, RRActor)> actorDeaths = new System.Collections.Generic.List<(RRActor, RRActor)>();
        void OnActorDied(RRActor victim, RRActor killer) { actorDeaths.Add((victim, killer)); }

        public static void Set(object target, string name, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                PropertyInfo p = t.GetProperty(name, all);
                if (p != null && p.SetMethod != null) { p.SetValue(target, value); return; }
                FieldInfo f = t.GetField(name, all);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        /* A scene's actor (an enemy, a target) with a health tracker of type H and a hit collider. */
        protected static RRActor MakeActor<H>(string name, bool powershield = false) where H : ActorHealthTracker
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            ActorStats stats = go.AddComponent<ActorStats>();
            stats.startOfRunMaxHealth = stats.currentMaxHealth = 100f;
            stats.hasPowerShield = powershield;
            RRActor actor = go.AddComponent<RRActor>();
            actor.actorStats = stats;
            H health = go.AddComponent<H>();

            GameObject combat = new GameObject("Combat");
            combat.transform.SetParent(go.transform, false);
            combat.AddComponent<WeaponSelector>();
            combat.AddComponent<GeneralCombatController>();
            combat.AddComponent<MeleeCombatScript>();
            combat.AddComponent<DontHurtYourselfScript>();
            RRActorUnchangingElements unchanging = combat.AddComponent<RRActorUnchangingElements>();
            GameObject rider = new GameObject("Rider");
            rider.transform.SetParent(go.transform, false);
            rider.AddComponent<RRRiderAttributes>();
            foreach (Component c in go.GetComponentsInChildren<Component>(true))
                if (c is MonoBehaviour) SceneLoader.Fill(c);

            Set(actor, "UnchangingElements", unchanging);
            Set(actor, "VehicleTransform", combat.transform);
            Set(actor, "HealthTracker", health);
            Set(actor, "Bike", unchanging.myBikeScript);
            Set(actor, "RiderAttributes", go.GetComponentInChildren<RRRiderAttributes>(true));
            unchanging.actor = actor;

            GameObject body = new GameObject("Body");
            body.transform.SetParent(go.transform, false);
            body.AddComponent<BoxCollider>();
            body.AddComponent<TAGSubstanceClothing>();
            body.AddComponent<HPColliderScript>().RRInitializeHpCollider(health);

            health.RRInitializeHealthTracker(actor);
            unchanging.myWeaponSelectScript.RRInitializeWeaponSelector(actor);
            unchanging.myMeleeCombatScript.RRInitializeMeleeCombat(actor);
            unchanging.myGeneralCombatScript.RRInitializeGenCombatController(actor);
            go.SetActive(true);
            made.Add(actor);
            return actor;
        }

        /* The keyboard player of tests/Riding (made from the start scene's player actor prefab) on the main road of a debug
           mission; a second call makes the next player. */
        protected static RRPlayer Player(Vector3 position)
        {
            if (RRSceneManager.Instance == null)
            {
                Riders.Road(40);
                Riders.Overseer();
                Riders.Mission();
            }
            return Riders.Player(position);
        }

        /* An object of the scene: made inactive, filled, then woken. */
        protected static T SceneObject<T>(string name) where T : Component
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            T component = SceneLoader.Add<T>(go);
            go.SetActive(true);
            return component;
        }

        /* A weapon prefab, as a weapon group lists it. */
        protected static T WeaponPrefab<T>(string name) where T : WeaponBase
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            GameObject physical = new GameObject("Physical");
            physical.transform.SetParent(go.transform, false);
            physical.AddComponent<Rigidbody>();
            T weapon = go.AddComponent<T>();
            weapon.WeaponName = name;
            weapon.PhysicalWeapon = physical;
            SceneLoader.Fill(weapon);
            return weapon;
        }

        /* The pool PopupNumberCanvas.Initialize makes at a gameplay scene manager's scene start (it reads the overseer's data). */
        protected static void MakeScene()
        {
            PopupNumberCanvas blueprint = SceneObject<PopupNumberCanvas>("PopupNumberCanvasPool");
            typeof(PopupNumberCanvas).GetField("objectPool", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, new BradaNo.Tools.GameObjectPool<PopupNumberCanvas>(blueprint, 1));
        }

        /* A new swing (as StartNewMeleeWeaponAttack clears what the last one hit) whose weapon collider touches this collider. */
        protected static void SwingHits(RRActor attacker, Collider hit)
        {
            MeleeCombatScript melee = attacker.UnchangingElements.myMeleeCombatScript;
            Set(melee, "collidersHitOnCurrentWeaponSwing", new System.Collections.Generic.List<Collider>());
            Set(melee, "healthTrackerScriptsAlreadyOnCurrentWeaponSwing", new System.Collections.Generic.List<HealthTracker>());
            melee.OurMeleeWeaponAttackCollision(hit);
        }

        protected static Collider BodyOf(RRActor actor)
        {
            foreach (HPColliderScript hp in actor.GetComponentsInChildren<HPColliderScript>(true))
                if (hp.name == "Body") return hp.GetComponent<Collider>();
            return null;
        }
    }
}
