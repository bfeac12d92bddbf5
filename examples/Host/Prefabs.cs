/*
 * Builds every prefab inside Engine.Build as an active child of one inactive root that survives
 * scene loads. Because the root is inactive, the children are not active in the hierarchy, and the
 * screen dump leaves them out. Create fills the static fields in dependency order. Effects and
 * Bullet come first, then Room, PickUp, Crate, the weapons, then Barrel, which needs Grenade.
 * UltimateResource comes before Pickups, followed by the enemies, the score rows and one player
 * per character. Gun, SpritePiece, ScoreRow and Player are helpers that Create and the other parts
 * call.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The prefabs the scenes hand to the scripts: active children of one inactive root that is kept
    /// across scene loads.
    /// </summary>
    public static partial class Prefabs
    {
        /// <summary>
        /// This order sets the index of Players and the order of the character sprites in the lobby
        /// UI.
        /// </summary>
        public static readonly string[] Characters = { "Soldier", "Medic", "Engineer", "Scout" };

        public static GameObject Root;
        public static GameObject AudioObject, FloatingText, Bullet, Impact, Rifle, Room, PickUp, Crate, Barrel, Turret;
        public static GameObject UltimateResource, Hat, ArcadeRow, VersusRow, BeamStart, BeamMiddle, BeamEnd;
        public static GameObject[] Enemies;
        public static GameObject[] Players;
        public static ParticleSystem[] Particles;

        public static void Create()
        {
            Engine.Build(() =>
            {
                // The root is created inactive and never activated here.
                Root = Make("Prefabs", null, false);
                Object.DontDestroyOnLoad(Root);

                AudioObject = Make("AudioObject", Root.transform);
                AudioObject.AddComponent<AudioSource>();
                AudioObject.AddComponent<AudioObject>();

                FloatingText = Make("FloatingText", Root.transform);
                FloatingText.AddComponent<TextMeshPro>();
                FloatingText.AddComponent<Expire>().seconds = 1.5f;

                // Other code uses these indexes. Index 1 is MuzzleFlash, given to the spawn
                // manager. Index 2 is the impact effect. Index 5 is EnemySpawn, the game manager's
                // spawn effect.
                Particles = new ParticleSystem[6];
                string[] effects = { "Explosion", "MuzzleFlash", "BulletWallImpact", "PlasmaBallWallImpact", "PlayerSpawn", "EnemySpawn" };
                for (int i = 0; i < effects.Length; i++)
                {
                    Particles[i] = Make(effects[i], Root.transform).AddComponent<ParticleSystem>();
                    // Only the muzzle flash gets flashScript in place of Expire. The other effects
                    // expire after the duration read at build time.
                    if (i == 1) Particles[i].gameObject.AddComponent<flashScript>();
                    else Particles[i].gameObject.AddComponent<Expire>().seconds = Particles[i].duration;
                }
                Impact = Particles[2].gameObject;

                Bullet = Make("Bullet", Root.transform, true, "Projectile");
                var bullet = Bullet.AddComponent<Bullet>();
                // A bullet deals 1 damage, has speed 20 and a lifetime of 2.
                bullet.dmg = 1; bullet.speed = 20; bullet.lifetime = 2;
                Bullet.AddComponent<Rigidbody>().useGravity = false;
                // The bullet has a gravity-free Rigidbody and a 0.2 trigger box.
                Box(Bullet, new Vector3(0.2f, 0.2f, 0.2f), true);

                // This prefab room is separate from the room that the level scene builds.
                Room = Scenes.Room(Root.transform, true);

                PickUp = Make("PickUp", Root.transform, true, "Pickup");
                PickUp.AddComponent<PickUp>().duration = 10;
                PickUp.AddComponent<Rotate>();
                Box(PickUp, Vector3.one, true);

                Crate = Make("Crate", Root.transform, true, "Pushable");
                Crate.AddComponent<Moveable>();
                Crate.AddComponent<Rigidbody>().isKinematic = true;
                Crate.AddComponent<NavMeshObstacle>();
                // The crate's collider is solid, not a trigger, and is 2 on each side.
                Box(Crate, new Vector3(2, 2, 2));

                // Weapons must run before Barrel, which reads Grenade, and before Pickups and
                // EnemyKinds, which use the gun prefabs.
                Weapons();

                Barrel = Make("Barrel", Root.transform, true, "Barrel");
                Barrel.AddComponent<Barrel>().bomb = Grenade;
                Box(Barrel, new Vector3(1, 2, 1));

                // Created bare here. Its components are added in Pickups.
                UltimateResource = Make("UltimateResource", Root.transform);
                Hat = SpritePiece("Hat", "Tomteluva");
                BeamStart = SpritePiece("BeamStart");
                BeamMiddle = SpritePiece("BeamMiddle");
                BeamEnd = SpritePiece("BeamEnd");
                Pickups();


                EnemyKinds();
                ArcadeRow = ScoreRow(false);
                VersusRow = ScoreRow(true);

                Players = new GameObject[Characters.Length];
                // Players[i] is the prefab for Characters[i].
                for (int i = 0; i < Characters.Length; i++) Players[i] = Player(Characters[i]);
            });
        }

        static void Gun(Weapon gun, string name, float rateOfFire, GameObject projectile)
        {
            gun.rateOfFire = rateOfFire;
            gun.projectilePrefab = projectile;
            // The names follow a pattern: the icon is name plus Icon, and the materials are name
            // and name plus Transparent. Through the cache, the players' Rifle and the Hunter's
            // Rifle share these assets.
            gun.sprite = Sprite(name + "Icon");
            gun.normalMaterial = Material(name);
            gun.transparentMaterial = Material(name + "Transparent");
            gun.meshRenderer = gun.gameObject.AddComponent<MeshRenderer>();
        }

        /// <summary>A placeholder that shows a blank sprite of its own name: the hat, or a piece of the ice beam that the beam measures.</summary>
        static GameObject SpritePiece(string name, string tag = null)
        {
            GameObject piece = Make(name, Root.transform, true, tag);
            piece.AddComponent<SpriteRenderer>().sprite = Sprite(name);
            return piece;
        }

        /// <summary>A scoreboard row: one text per column the scoreboard fills.</summary>
        static GameObject ScoreRow(bool versus)
        {
            var row = Make(versus ? "VersusRow" : "ArcadeRow", Root.transform);
            // Versus rows have 7 columns, including KD. Arcade rows have 8, including Revives and
            // Friendlykills.
            string[] columns = versus
                ? new[] { "Player", "Score", "Kills", "Deaths", "KD", "Shots", "Accuracy" }
                : new[] { "Player", "Score", "Kills", "Deaths", "Revives", "Shots", "Accuracy", "Friendlykills" };
            // Each text starts empty, so the screen dump skips it until the scoreboard fills it.
            foreach (string column in columns) Text(row.transform, column, "");
            return row;
        }

        static GameObject Player(string character)
        {
            GameObject go = Make(character, Root.transform, true, "Player");
            var spawnPoint = Make("SpawnPoint", go.transform);
            spawnPoint.transform.localPosition = new Vector3(0, 1, 1.2f);
            var crossHair = Make("CrossHair", spawnPoint.transform);
            crossHair.AddComponent<SpriteRenderer>().sprite = Sprite("CrossHair");
            crossHair.AddComponent<CrossHairColor>();
            // The interact text starts inactive and is handed to the revive area.
            var interact = Make("InteractText", go.transform, false);
            interact.AddComponent<TextMeshPro>();
            var tag = Make("PlayerTag", go.transform);
            tag.AddComponent<TextMeshPro>();
            tag.AddComponent<PlayerTag>().usePlayerColor = true;
            Make("HatSpot", go.transform, true, "HatSpot");

            var body = Make("Body", go.transform).AddComponent<SkinnedMeshRenderer>();
            // The health bar image has no sprite and full fill, so the screen dump does not list
            // it.
            var healthBar = Image(go.transform, "HealthBar");

            var revive = Make("ReviveArea", go.transform);
            Box(revive, new Vector3(3, 2, 3), true);
            revive.AddComponent<ReviveAreaScript>().interactText = interact;

            var rifle = Make("Rifle", go.transform, true, "Weapon");
            // The player's rifle fires every 0.2, against 0.5 for the Hunter's rifle.
            Gun(rifle.AddComponent<Rifle>(), "Rifle", 0.2f, Bullet);

            var player = go.AddComponent<Player>();
            player.playerSprite = Sprite(character);
            player.textObjectPrefab = FloatingText;
            player.playerImpactPrefab = Impact;
            player.healthBar = healthBar.gameObject;
            player.timeToBeInvincible = 1f;
            player.normalMaterial = Material(character);
            player.transparentMaterial = Material(character + "Transparent");
            player.skinnedMeshRenderer = body;
            player.StartWeapon = rifle;
            player.weaponSpawnPoint = spawnPoint.transform;

            var controller = go.AddComponent<PlayerController>();
            // The states are ordered Normal, Death, Revive.
            controller.States = new State[]
            {
                ScriptableObject.CreateInstance<NormalState>(),
                ScriptableObject.CreateInstance<DeathState>(),
                ScriptableObject.CreateInstance<ReviveState>(),
            };
            go.AddComponent<KillStreakScript>().textObjectPrefab = FloatingText;
            go.AddComponent<NavMeshAgent>().speed = 5;
            Box(go, new Vector3(1, 2, 1));
            go.AddComponent<Rigidbody>().isKinematic = true;
            return go;
        }
    }

    /// <summary>Effects and floating texts play once and are gone after their time.</summary>
    public class Expire : MonoBehaviour
    {
        public float seconds;
        void Start()
        {
            // The ?. lets objects without a particle system, such as the floating text, be
            // destroyed after their time without playing anything.
            GetComponent<ParticleSystem>()?.Play();
            Destroy(gameObject, seconds);
        }
    }
}
