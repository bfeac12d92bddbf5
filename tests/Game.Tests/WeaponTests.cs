/*
 * Play-mode tests for weapon behaviour. Most tests start the arcade level with the spawn manager
 * switched off, give player 1 a weapon through the "give 1 …" command, and drive input with hold,
 * press, release and wait commands sent through Play.Type. The results are then checked against
 * several kinds of state: scene objects counted by clone name, counters in
 * ScoreManager.scoreList[1], health values, and the text that a "show" command returns. Holding,
 * EnemyAhead and Count are the shared helpers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WeaponTests
    {
        /// <summary>The arcade level with no waves, player 1 holding the named item.</summary>
        static Host.Game Holding(string item)
        {
            var game = Play.StartLevel();
            // Disabled after StartLevel, not destroyed, so SpawnManager.instance.enemies stays
            // reachable for EnemyAhead.
            SpawnManager.instance.enabled = false;
            Play.Type(game, "give 1 " + item);
            return game;
        }


        static EnemyController EnemyAhead(float distance)
        {
            // The offset is along world +z, not the player's facing. Tests that shoot this enemy
            // rely on the player facing +z.
            GameObject enemy = Object.Instantiate(SpawnManager.instance.enemies[0], Play.Player().transform.position + new Vector3(0, 0, distance), Quaternion.identity);
            // Zero speed keeps the enemy at the given distance, so hit timings stay predictable.
            enemy.GetComponent<EnemyController>().speed = 0;
            return enemy.GetComponent<EnemyController>();
        }

        /// <summary>
        /// Unity names instantiated copies "Name(Clone)", so only spawned copies match. Objects
        /// that are already destroyed or inactive are not counted.
        /// </summary>
        static int Count(string name) { return Object.FindObjectsOfType<GameObject>().Count(g => g.name == name); }

        [Fact]
        public void GunsFireTheirShotsAtTheirRate()
        {
            var game = Holding("Shotgun");
            string shot = Play.Type(game, "hold DS4_Shoot1", "show");
            Assert.Equal(8, Count("Bullet(Clone)"));
            // Normalises each bullet's yaw relative to the player into [-180, 180). For example, a
            // bullet at 355 with the player at 5 gives (355 - 5 + 540) % 360 - 180 = -10.
            float[] yaws = Object.FindObjectsOfType<Bullet>().Select(b => (b.transform.eulerAngles.y - Play.Player().transform.eulerAngles.y + 540) % 360 - 180).ToArray();
            // Eight pellets at eight distinct angles, spread from -10 to +10 degrees.
            Assert.Equal(8, yaws.Distinct().Count());
            Assert.InRange(yaws.Min(), -10.1f, -9.9f);
            Assert.InRange(yaws.Max(), 9.9f, 10.1f);
            Assert.Contains("sound: Shotgun", shot);
            Assert.True(Count("MuzzleFlash(Clone)") >= 1);
            Play.Type(game, "wait 1", "release DS4_Shoot1");
            // Eight bullets but a count of 2, so the counter records trigger shots, not pellets.
            // Holding for 1 s yields the first shot plus one more.
            Assert.Equal(2, ScoreManager.scoreList[1].GetShotsFired());

            Play.Type(game, "give 1 Minigun");
            string windDown = Play.Type(game, "hold DS4_Shoot1", "wait 0.5", "release DS4_Shoot1", "show");
            Assert.Contains("sound: MinigunFireDown", windDown);
            // A range rather than an exact count absorbs frame-timing jitter over the half-second
            // hold.
            Assert.InRange(ScoreManager.scoreList[1].GetShotsFired(), 10, 14);
        }

        [Fact]
        public void HittingATeammateIsFriendlyFireAndKillingOneIsAFriendlyKill()
        {
            var game = Play.StartTwo("PlayArcade", "0.2");
            SpawnManager.instance.enabled = false;
            GameObject other = GameManager.instance.players[1];
            // Places the teammate 4 units along +z, in the line of fire.
            other.transform.position = Play.Player().transform.position + new Vector3(0, 0, 4);
            Play.Type(game, "press DS4_Shoot1", "wait 0.5");
            Assert.Equal(9, other.GetComponent<Player>().health);
            Assert.Equal(1, ScoreManager.scoreList[1].GetFriendlyFire());
            Assert.Equal(0, ScoreManager.scoreList[1].GetFriendlyKills());

            other.GetComponent<Player>().health = 1;
            // Health 1 and invincibility cleared, so the next hit is a kill and is not blocked.
            other.GetComponent<Player>().invincible = false;
            Play.Type(game, "press DS4_Shoot1", "wait 0.5");
            Assert.Equal(2, ScoreManager.scoreList[1].GetFriendlyFire());
            Assert.Equal(1, ScoreManager.scoreList[1].GetFriendlyKills());
        }

        [Fact]
        public void ABulletStopsAtWallsAndShieldsAndBlowsUpBarrelsInAChain()
        {
            var game = Holding("Rifle");
            var shield = new GameObject("Shield") { tag = "Shield" };
            shield.AddComponent<BoxCollider>().size = new Vector3(4, 2, 0.5f);
            // A wide collider one unit up and 3 ahead, tagged "Shield", placed between the gun and
            // anything further out.
            shield.transform.position = Play.Player().transform.position + new Vector3(0, 1, 3);
            Play.Type(game, "press DS4_Shoot1", "wait 0.3");
            Assert.Equal(0, Count("Bullet(Clone)"));
            // Unity's bool conversion shows that the shield survived the hit.
            Assert.True(shield);
            Assert.Equal(1, Count("BulletWallImpact(Clone)"));
            Object.Destroy(shield);

            GameObject first = Object.Instantiate(Host.Prefabs.Barrel, Play.Player().transform.position + new Vector3(0, 0, 5), Quaternion.identity);
            // Offset 3 sideways, so the shot cannot hit this barrel. It can only go off from the
            // first barrel's explosion.
            GameObject second = Object.Instantiate(Host.Prefabs.Barrel, Play.Player().transform.position + new Vector3(3, 0, 6), Quaternion.identity);
            // Destroy is deferred to the end of the frame, so the first wait lets the shield
            // disappear before the next shot.
            Play.Type(game, "wait 0.3", "press DS4_Shoot1", "wait 0.5");
            Assert.False(first);
            Assert.False(second);
            Assert.Equal(2, Count("Explosion(Clone)"));
        }

        [Fact]
        public void BouncingShotsReflectOffWallsUpToFourTimes()
        {
            var game = Holding("Rifle");
            foreach (float z in new[] { 10f, 16f })
            {
                var wall = new GameObject("Wall") { tag = "Wall" };
                wall.AddComponent<BoxCollider>().size = new Vector3(10, 4, 1);
                wall.transform.position = new Vector3(Play.Player().transform.position.x, 1, z);
            }
            // Spawned between walls at z 10 and 16 with identity rotation, so it starts moving
            // toward the far wall.
            Projectile rail = Object.Instantiate(Host.Prefabs.RailShot, new Vector3(Play.Player().transform.position.x, 1, 13), Quaternion.identity).GetComponent<Projectile>();
            Play.Type(game, "wait 0.15");
            // After 0.15 s, a negative z velocity shows that it has reflected off the wall at 16.
            Assert.True(rail.GetComponent<Rigidbody>().velocity.z < 0);
            Play.Type(game, "wait 1.5");
            // After the bounces run out, the bounce component and the projectile itself are gone.
            Assert.Null(rail.GetComponentInChildren<ProjectileBounce2>());
            Assert.False(rail);

            PlasmaBall ball = Object.Instantiate(Host.Prefabs.PlasmaBall, new Vector3(Play.Player().transform.position.x, 1, 13), Quaternion.identity).GetComponent<PlasmaBall>();
            Play.Type(game, "wait 0.4");
            Assert.True(ball);
            Assert.True(ball.GetComponent<Rigidbody>().velocity.z < 0);
            Play.Type(game, "wait 3");
            Assert.False(ball);

            // Passing close by a wall without touching it, the ball still hurts what it meets after.
            Play.Player().transform.position += new Vector3(20, 0, 0);
            Vector3 start = Play.Player().transform.position + new Vector3(0, 1, 2);
            var side = new GameObject("Wall") { tag = "Wall" };
            side.AddComponent<BoxCollider>().size = new Vector3(0.4f, 4, 2);
            // The wall spans x offsets 0.4 to 0.8 from the ball's path, close to the path but not
            // touching it.
            side.transform.position = start + new Vector3(0.6f, 0, 3);
            EnemyController enemy = EnemyAhead(10);
            int health = enemy.health;
            // shooterID 1 credits the damage to player 1.
            Object.Instantiate(Host.Prefabs.PlasmaBall, start, Quaternion.identity).GetComponent<Projectile>().shooterID = 1;
            Play.Type(game, "wait 1");
            Assert.True(enemy.health < health);
        }

        [Fact]
        public void AGrenadeExplodesOnContactAndHurtsPushesAndShakes()
        {
            var game = Holding("GrenadeLauncher");
            EnemyController enemy = EnemyAhead(6);
            // The camera's parent is the rig that shakes. Its local position is compared with its
            // resting value.
            Transform rig = Camera.main.transform.parent;
            Vector3 rest = rig.localPosition;
            Play.Type(game, "press DS4_Shoot1", "wait 0.6");
            Assert.IsType<EnemyDeathState>(enemy.CurrentState);
            Assert.Equal(1, ScoreManager.scoreList[1].GetKills());
            Assert.NotEqual(rest, rig.localPosition);
            // Shaken, but by less than half a unit, and back at rest by 1.1 s.
            Assert.True(Vector3.Distance(rest, rig.localPosition) < 0.5f);
            Play.Type(game, "wait 0.5");
            Assert.Equal(rest, rig.localPosition);

            Play.Type(game, "give 1 ClusterLauncher", "wait 0.2");
            EnemyAhead(6);
            // The second enemy is nudged 0.6 sideways, beside the first.
            EnemyAhead(6).transform.position += new Vector3(0.6f, 0, 0);
            Play.Type(game, "press DS4_Shoot1", "wait 0.6");
            // The three small grenades are only counted, not tracked individually.
            Assert.Equal(3, Count("SmallGrenade(Clone)"));
        }

        [Fact]
        public void TheFlamethrowerBurnsAfterHalfASecondAndTheWaterGunSpraysWhileHeld()
        {
            var game = Holding("FlameThrower");
            EnemyController enemy = EnemyAhead(2.5f);
            Play.Type(game, "hold DS4_Shoot1", "wait 0.3");
            // After 0.3 s the fire effect is present but health has not yet dropped. Between 0.3
            // and 0.7 s it drops by one.
            Assert.Equal(3, enemy.health);
            Assert.Equal(1, Count("OnFire(Clone)"));
            Play.Type(game, "wait 0.4", "release DS4_Shoot1");
            Assert.Equal(2, enemy.health);

            Play.Type(game, "give 1 Watergun", "hold DS4_Shoot1");
            // The water gun's spray is the ParticleSystem on the currently held weapon object.
            ParticleSystem water = Play.Player().GetComponent<Player>().currentWeapon.GetComponent<ParticleSystem>();
            Assert.True(water.isPlaying);
            Play.Type(game, "release DS4_Shoot1");
            Assert.False(water.isPlaying);
        }

        [Fact]
        public void TheTimeBombExplodesAfterItsFuse()
        {
            var game = Holding("TimeBomb");
            GameObject bomb = Play.Player().GetComponent<Player>().currentWeapon;
            Play.Type(game, "press DS4_Shoot1", "wait 2.5");
            // At 2.5 s the bomb still exists but has been detached from the player.
            Assert.True(bomb);
            Assert.Null(bomb.transform.parent);
            Play.Type(game, "wait 0.7");
            // Gone by 3.2 s, leaving an explosion behind.
            Assert.False(bomb);
            Assert.True(Count("Explosion(Clone)") >= 1);
        }

        [Fact]
        public void TheSelfDestructBombFliesToAnotherPlayerAndSticks()
        {
            var game = Play.StartTwo("PlayArcade", "0.2");
            SpawnManager.instance.enabled = false;
            Play.Type(game, "give 1 SelfDestructBomb", "wait 0.5");
            GameObject bomb = Play.Player(0).GetComponent<Player>().currentWeapon;
            Play.Type(game, "press DS4_Shoot1", "wait 2");
            // Index 1 is the second player, who now holds the same bomb object.
            Assert.Equal(bomb, Play.Player(1).GetComponent<Player>().currentWeapon);
            Play.Type(game, "wait 0.5", "press DS4_Shoot2", "wait 2");
            Assert.Equal(bomb, Play.Player().GetComponent<Player>().currentWeapon);
            // Re-parented to the holder's weapon spawn point, so it moves with that player.
            Assert.Same(Play.Player().GetComponent<Player>().weaponSpawnPoint, bomb.transform.parent);
            Play.Type(game, "wait 8");
            Assert.False(bomb);
            // The bomb explodes while held, leaving the holder at health 7.
            Assert.Equal(7, Play.Player().GetComponent<Player>().health);
        }

        [Fact]
        public void ATimedWeaponIsGoneAfterThePickupDuration()
        {
            var game = Holding("Railgun");
            // The HUD text from game.Screen shows the timed weapon's icon.
            Assert.Contains("WeaponIcon: [RailgunIcon]", game.Screen());
            string after = Play.Type(game, "wait 10.1", "show");
            // After the 10.1 s wait, the icon and the active weapon revert to the start weapon.
            Assert.Contains("WeaponIcon: [RifleIcon]", after);
            Assert.True(Play.Player().GetComponent<Player>().StartWeapon.activeSelf);
        }
    }
}
