/*
 * Builds the enemy prefabs under the shared root. Enemy gives every kind the same body: a spawn
 * point, a controller, an optional NavMeshAgent, an Animator, a trigger box, a kinematic Rigidbody
 * and a Bone child. EnemyKinds then picks the states for each kind and adds its guns, blinking
 * light, shield or laser renderers. The code reads Root and Bullet and passes Bullet to EnemyGun,
 * so Root and Bullet have to exist first. The Turret built here is left out of Enemies.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using static Host.Build;

namespace Host
{
    /// <summary>One prefab per kind of enemy, with the state assets its transitions reach.</summary>
    public static partial class Prefabs
    {
        public static GameObject Walker, Hunter, SelfDestructRobot, Heavy;

        /// <summary>
        /// Each call creates a new instance, so no two enemies share a state object.
        /// </summary>
        static T State<T>() where T : State { return ScriptableObject.CreateInstance<T>(); }

        static GameObject Enemy(string name, int health, float speed, bool walks, params State[] states)
        {
            GameObject go = Make(name, Root.transform, true, "Enemy");
            // The muzzle point is 1 up and 1.2 forward, the same offset the players use.
            Make("SpawnPoint", go.transform).transform.localPosition = new Vector3(0, 1, 1.2f);
            var enemy = go.AddComponent<EnemyController>();
            enemy.EnemyName = name;
            enemy.health = health;
            enemy.speed = speed;
            if (walks) enemy.agent = go.AddComponent<NavMeshAgent>();
            // ~0 sets every bit, so the sight mask includes all layers.
            enemy.EnemySight = ~0;
            enemy.attackDistance = 15;
            // The states passed in come first, then Idle and death are appended. For the Walker,
            // States[0] is ZombieWalkState and the last entry is EnemyDeathState.
            var all = new List<State>(states) { State<IdleState>(), State<EnemyDeathState>() };
            enemy.States = all.ToArray();
            go.AddComponent<Animator>();
            Box(go, new Vector3(1, 2, 1), true);
            go.AddComponent<Rigidbody>().isKinematic = true;
            Make("Bone", go.transform).AddComponent<Rigidbody>().isKinematic = true;
            return go;
        }

        static void EnemyGun<T>(GameObject enemy, string name, float rateOfFire) where T : Weapon
        {
            var gun = Make(name, enemy.transform, true, "Weapon");
            Gun(gun.AddComponent<T>(), name, rateOfFire, Bullet);
        }

        static void EnemyKinds()
        {
            Walker = Enemy("Walker", 3, 3, true, State<ZombieWalkState>(), State<ChargeState>(), State<CloseCombatState>());

            Hunter = Enemy("Hunter", 3, 3, true, State<HunterPatrolState>(), State<ShootState>(), State<SearchState>(), State<RetreatState>());
            EnemyGun<Rifle>(Hunter, "Rifle", 0.5f);

            SelfDestructRobot = Enemy("SelfDestruct", 2, 4, true, State<HunterPatrolState>(), State<SelfDestructState>());
            // This replaces the default attack distance of 15 with 3.
            SelfDestructRobot.GetComponent<EnemyController>().attackDistance = 3;
            var blink = Make("BlinkingLight", SelfDestructRobot.transform).AddComponent<SelfDestrutRobotBlinkingLight>();
            blink.blinkingLight = blink.gameObject.AddComponent<Light>();
            blink.blinkTime = 0.5f;

            var minigun = State<MinigunState>();
            minigun.Spread = new MinMax(-30, 30);
            minigun.layermask = ~0;
            Heavy = Enemy("Heavy", 8, 2, true, State<HunterPatrolState>(), State<ChangeAimState>(), minigun);
            EnemyGun<Minigun>(Heavy, "Minigun", 0.1f);
            var shield = Make("Shield", Heavy.transform, true, "Shield");
            // The shield has a layer of its own that the Heavy's sight leaves out, or it would block the view.
            shield.layer = 8;
            // With layer 8, 1 << 8 is 256, and ~256 clears only that bit.
            Heavy.GetComponent<EnemyController>().EnemySight = ~(1 << shield.layer);
            shield.transform.localPosition = new Vector3(0, 1, 0.8f);
            Box(shield, new Vector3(2, 2, 0.2f), true);
            shield.AddComponent<HeavyBotShield>();

            var laser = State<LaserState>();
            laser.LaserOffset = 1;
            laser.layermaskLineRenderer = ~0;
            laser.layermaskPlayer = ~0;
            // Speed 0 and walks false mean the turret gets no NavMeshAgent.
            Turret = Enemy("Turret", 3, 0, false, laser, State<RotateState>());
            Make("LaserFront", Turret.transform).AddComponent<LineRenderer>();
            Make("LaserBack", Turret.transform).AddComponent<LineRenderer>();

            // The array holds four kinds. Turret is reached only through SpawnManager.Turrets.
            Enemies = new[] { Walker, Hunter, SelfDestructRobot, Heavy };
        }
    }
}
