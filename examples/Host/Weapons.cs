/*
 * Builds, under Root, the objects for the weapons and for their projectiles and effects, keeps
 * them in static fields, and registers each gun and bomb in Items under its object name. Shot
 * makes a projectile with a gravity-free rigidbody and a box. GrenadeShell adds blast settings to
 * such a projectile, while Gun and Bomb make weapon objects that go through Item. Weapons must
 * build in order, since later objects read fields such as Explosion, Grenade and the projectiles
 * at the moment they are made.
 */
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>The weapons the pickups hand out, with their projectiles and effects.</summary>
    public static partial class Prefabs
    {
        public static GameObject Explosion, Grenade, ClusterGrenade, SmallGrenade, PlasmaBall, RailShot, OnFire, MiniExplosion;
        public static GameObject Shotgun, Minigun, Railgun, PlasmaGun, Watergun, GrenadeLauncher, ClusterLauncher, FlameThrower;
        public static GameObject TimeBomb, SelfDestructBomb;

        /// <summary>Every item a pickup can hand out, by name.</summary>
        public static readonly Dictionary<string, GameObject> Items = new Dictionary<string, GameObject>();

        static T Shot<T>(string name, int damage, float speed, int lifetime, float size) where T : Projectile
        {
            GameObject go = Make(name, Root.transform, true, "Projectile");
            var shot = go.AddComponent<T>();
            shot.dmg = damage; shot.speed = speed; shot.lifetime = lifetime;
            go.AddComponent<Rigidbody>().useGravity = false;
            Box(go, Vector3.one * size, true);
            return shot;
        }

        /// <summary>A solid child collider that bounces its shot off walls.</summary>
        static GameObject Bouncer(GameObject shot, float size)
        {
            var bouncer = Make("Bouncer", shot.transform);
            Box(bouncer, Vector3.one * size);
            return bouncer;
        }

        /// <summary>
        /// Every shell flies at 12 with a 0.3 box, power 10 and upforce 1; only damage, radius and
        /// lifetime vary, e.g. Grenade gets 3, 5, 2 and SmallGrenade 2, 3, 1. Explosion is read
        /// here, so it must already be built.
        /// </summary>
        static Granade GrenadeShell(string name, int damage, float radius, int lifetime)
        {
            var grenade = Shot<Granade>(name, damage, 12, lifetime, 0.3f);
            grenade.radius = radius;
            grenade.power = 10;
            grenade.upforce = 1;
            grenade.ExplosionPrefab = Explosion;
            return grenade;
        }

        static GameObject Item(GameObject go)
        {
            // The indexer replaces an earlier item of the same name instead of throwing as Add
            // would.
            Items[go.name] = go;
            return go;
        }

        static GameObject Gun<T>(string name, float rateOfFire, GameObject projectile) where T : Weapon
        {
            GameObject go = Item(Make(name, Root.transform, true, "Weapon"));
            Gun(go.AddComponent<T>(), name, rateOfFire, projectile);
            return go;
        }

        /// <summary>
        /// A bomb gets a kinematic rigidbody, a 0.5 box, a child Light, rate 1 and no projectile.
        /// Then only the block matching T fills in its grenade, its light and an emission material
        /// looked up by name, e.g. TimeBombEmission.
        /// </summary>
        static GameObject Bomb<T>(string name) where T : Weapon
        {
            GameObject go = Item(Make(name, Root.transform, true, "Composite"));
            go.AddComponent<Rigidbody>().isKinematic = true;
            Box(go, Vector3.one * 0.5f, true);
            var light = Make("Light", go.transform).AddComponent<Light>();
            Gun(go.AddComponent<T>(), name, 1f, null);
            if (go.GetComponent<T>() is TimeBomb timeBomb)
            {
                timeBomb.grenade = Grenade; timeBomb.detonatationTime = 3; timeBomb.emitter = Material(name + "Emission"); timeBomb.emitterLight = light;
            }
            if (go.GetComponent<T>() is SelfDestructBomb selfDestruct)
            {
                selfDestruct.grenade = Grenade; selfDestruct.emitter = Material(name + "Emission"); selfDestruct.emitterLight = light;
            }
            return go;
        }

        static void Weapons()
        {
            Explosion = Make("Explosion", Root.transform);
            Explosion.AddComponent<ExplosionScript>();
            OnFire = Make("OnFire", Root.transform);
            OnFire.AddComponent<ParticleSystem>().loop = true;
            OnFire.AddComponent<Expire>().seconds = 3;
            MiniExplosion = Make("MiniExplosion", Root.transform);
            MiniExplosion.AddComponent<ParticleSystem>();
            MiniExplosion.AddComponent<Expire>().seconds = 1;

            Grenade = GrenadeShell("Grenade", 3, 5, 2).gameObject;
            SmallGrenade = GrenadeShell("SmallGrenade", 2, 3, 1).gameObject;
            SmallGrenade.AddComponent<ProjectileBounce>();
            Bouncer(SmallGrenade, 1f);
            // For i = 0, 1, 2 the points sit at local x -1, 0, 1, height 0.5 and yaw -60, 0, 60.
            // The spawner is a separate root object that the cluster grenade only references.
            var spawner = Make("ClusterSpawner", Root.transform);
            var cluster = spawner.AddComponent<spawnSmallGranades>();
            cluster.smallerGranade = SmallGrenade;
            cluster.positions = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                cluster.positions[i] = Make("Position" + (i + 1), spawner.transform).transform;
                cluster.positions[i].localPosition = new Vector3(i - 1, 0.5f, 0);
                cluster.positions[i].localRotation = Quaternion.Euler(0, (i - 1) * 60, 0);
            }
            // Same stats as Grenade; only the spawner sets it apart.
            var clusterGrenade = GrenadeShell("ClusterGrenade", 3, 5, 2);
            clusterGrenade.spawners = spawner;
            ClusterGrenade = clusterGrenade.gameObject;

            var plasma = Shot<PlasmaBall>("PlasmaBall", 1, 12, 5, 0.5f);
            // The box Shot gave the ball is made solid, then switched off, so the ball starts with
            // no active box.
            plasma.GetComponent<BoxCollider>().isTrigger = false;
            plasma.GetComponent<BoxCollider>().enabled = false;
            PlasmaBall = plasma.gameObject;

            RailShot = Shot<Bullet>("RailShot", 2, 20, 3, 0.2f).gameObject;
            // Here the bounce script goes on the bouncer child, not on the shot as with
            // SmallGrenade, and the bouncer's 1.2 box is much larger than the shot's 0.2.
            Bouncer(RailShot, 1.2f).AddComponent<ProjectileBounce2>();

            Rifle = Gun<Rifle>("Rifle", 0.2f, Bullet);
            Shotgun = Gun<Shotgun>("Shotgun", 0.8f, Bullet);
            Minigun = Gun<Minigun>("Minigun", 0.05f, Bullet);
            Railgun = Gun<Railgun>("Railgun", 0.6f, RailShot);
            PlasmaGun = Gun<PlasmaGun>("PlasmaGun", 0.5f, PlasmaBall);
            // Both launchers use Granadelauncher, differing only in rate and projectile.
            GrenadeLauncher = Gun<Granadelauncher>("GrenadeLauncher", 0.8f, Grenade);
            ClusterLauncher = Gun<Granadelauncher>("ClusterLauncher", 1f, ClusterGrenade);

            // Watergun and FlameThrower fire no projectile; they rely on particle systems and
            // scripts.
            Watergun = Gun<Watergun>("Watergun", 0.1f, null);
            Watergun.AddComponent<ParticleSystem>().loop = true;
            Watergun.AddComponent<WaterScript>();

            FlameThrower = Gun<FlameThrower>("FlameThrower", 0.1f, null);
            var flame = FlameThrower.GetComponent<FlameThrower>();
            flame.onFire = OnFire;
            flame.miniExplosion = MiniExplosion;
            // Centred 2 along local z, the 2 by 2 by 4 box spans z 0 to 4 in front of the gun, and
            // it starts disabled.
            var fireZone = Box(FlameThrower, new Vector3(2, 2, 4), true);
            fireZone.center = new Vector3(0, 0, 2);
            fireZone.enabled = false;
            Make("Fire", FlameThrower.transform).AddComponent<ParticleSystem>().loop = true;

            TimeBomb = Bomb<TimeBomb>("TimeBomb");
            SelfDestructBomb = Bomb<SelfDestructBomb>("SelfDestructBomb");
        }
    }
}
