/*
 * Builds the passive effects, the ultimate attack and the four pickup tiers. Passive sends a new
 * object through Item, adds the effect component and, for auras, a square trigger. The tiers mix
 * these passives with weapon prefabs, and the last step fills UltimateResource. Pickups therefore
 * has to run after the weapons are made and after UltimateResource exists.
 */
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>The passive effects, the ultimate and the pickup tiers.</summary>
    public static partial class Prefabs
    {
        public static GameObject DoubleSpeed, GainLife, Shield, InvertedController, FreezeAura, FireAura, Ultimate, LifeFeedback;
        public static GameObject[][] Tiers;

        static GameObject Passive<T>(string name, float auraSize = 0) where T : Passive
        {
            GameObject go = Item(Make(name, Root.transform, true, "Passive"));
            go.AddComponent<T>();
            // An aura size of 6 gives a 6 x 2 x 6 trigger. The default of 0 adds no collider.
            if (auraSize > 0) Box(go, new Vector3(auraSize, 2, auraSize), true);
            return go;
        }

        static void Pickups()
        {
            DoubleSpeed = Passive<DoubleSpeed>("DoubleSpeed");

            LifeFeedback = Make("LifeFeedback", Root.transform);
            LifeFeedback.AddComponent<ParticleSystem>();
            GainLife = Passive<GainLife>("GainLife", 6);
            // GainLife starts with an empty player list.
            GainLife.GetComponent<GainLife>().Players = new List<GameObject>();
            GainLife.GetComponent<GainLife>().LifeFeedback = LifeFeedback;

            Shield = Passive<Shield>("Shield");
            // The bubble is a 2 x 2 x 2 trigger tagged Shield on a child of the passive.
            Box(Make("Bubble", Shield.transform, true, "Shield"), new Vector3(2, 2, 2), true);

            InvertedController = Passive<InvertedController>("InvertedController");
            Make("ConfusedBall", InvertedController.transform).AddComponent<MeshRenderer>();

            FreezeAura = Passive<FreezeAuraScript>("FreezeAura", 6);

            FireAura = Passive<FireAura>("FireAura", 6);
            FireAura.GetComponent<FireAura>().OnFire = OnFire;
            FireAura.GetComponent<FireAura>().spinNumber = 100;
            Make("Light", FireAura.transform).AddComponent<Light>();

            // The ultimate: a wide fire aura on the player.
            Ultimate = Make("UltimateAttack", Root.transform, true, "UltimateAttack");
            Ultimate.AddComponent<FireAura>().OnFire = OnFire;
            // The ultimate spins 300 against the fire aura's 100.
            Ultimate.GetComponent<FireAura>().spinNumber = 300;
            // Its trigger is 12 wide, twice the 6 of the fire aura.
            Box(Ultimate, new Vector3(12, 2, 12), true);
            Make("Light", Ultimate.transform).AddComponent<Light>();

            // The UltimateResource object is created empty in Create and gets its drop component
            // and unit trigger here.
            UltimateResource.AddComponent<UltimateResourceDrop>();
            Box(UltimateResource, Vector3.one, true);

            // Index 0 through 3 feed Tier1 through Tier4 in the level scene. The tiers grow from 5
            // to 12 entries, and Shotgun is in each one.
            Tiers = new[]
            {
                new[] { Shotgun, Minigun, DoubleSpeed, GainLife, Watergun },
                new[] { Shotgun, Minigun, DoubleSpeed, GainLife, PlasmaGun, Railgun, Shield, InvertedController },
                new[] { Shotgun, PlasmaGun, Railgun, Shield, InvertedController, GrenadeLauncher, ClusterLauncher, FlameThrower, FreezeAura, TimeBomb },
                new[] { Shotgun, Minigun, PlasmaGun, Railgun, GrenadeLauncher, ClusterLauncher, FlameThrower, Shield, FireAura, FreezeAura, TimeBomb, SelfDestructBomb },
            };
        }
    }
}
