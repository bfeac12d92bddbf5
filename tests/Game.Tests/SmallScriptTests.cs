/*
 * Checks small behaviour scripts, from the lobby prompt, frame-rate label, drone, pickups, muzzle
 * flash and beams to the sentry, water gun and the ExtentionMethods helpers, by starting arcade
 * games and inspecting objects and the screen. Play.Logged captures console output for the sentry
 * test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SmallScriptTests
    {

        [Fact]
        public void TheLobbyPromptFlashesAndTheLevelShowsItsFrameRate()
        {
            // Joining and getting ready without starting leaves the lobby prompt up, and its alpha
            // follows sin(2 × Time.time).
            var game = Play.Start("call MainMenu.PlayArcade", "press DS4_Interact1", "press DS4_Interact1", "wait 0.3");
            var prompt = UIManager.instance.GetPanel("Info").GetComponent<TMPro.TextMeshProUGUI>();
            float alpha = prompt.alpha;
            Play.Type(game, "wait 0.2");
            Assert.NotEqual(alpha, prompt.alpha);
            Assert.Equal((float)Math.Sin(Time.time * 2), prompt.alpha, 3);

            string level = Play.Type(game, "press DS4_Interact1", "wait 2", "show");
            // Once the level runs, the label reads 16.7 ms (60 fps), player 1 is tagged P1 and its
            // sprite is red.
            Assert.Contains("label: 16.7 ms (60 fps)", level);
            Assert.Contains("Soldier(Clone)/PlayerTag: P1", level);
            Assert.Equal(Color.red, Play.Player().GetComponentInChildren<SpriteRenderer>().color);
        }

        [Fact]
        public void AClickMovesTheDroneAndMarksThePoint()
        {
            var game = Play.StartLevel();
            SpawnManager.instance.enabled = false;
            // The expected point comes from the same screen position through ScreenPointToRay; the
            // click leaves a BulletWallImpact marker, and the drone arrives within 0.5 units in 3
            // seconds.
            Vector3 target = Camera.main.ScreenPointToRay(new Vector3(960 + 100, 540 + 50, 0)).origin;
            Play.Type(game, "mouse 1060 590");
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name == "BulletWallImpact(Clone)");
            Play.Type(game, "wait 3");
            Transform drone = GameObject.Find("Drone").transform;
            Assert.InRange(drone.position.x - target.x, -0.5f, 0.5f);
            Assert.InRange(drone.position.z - target.z, -0.5f, 0.5f);
        }

        [Fact]
        public void DecorationsSpinFlashAndDrawWhatTheyFollow()
        {
            var game = Play.StartLevel();
            SpawnManager.instance.enabled = false;
            GameObject drop = SpawnManager.instance.Spawn(SpawnManager.instance.PickUp);
            Play.Type(game, "hold DS4_Shoot1", "wait 0.5");
            // In half a second the pickup turns 3 to 7 degrees, and shooting leaves a muzzle flash
            // and a LineRenderer on a default-named object.
            Assert.InRange(drop.transform.eulerAngles.y, 3f, 7f);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name == "MuzzleFlash(Clone)");
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<LineRenderer>(), l => l.name == "New Game Object");
            Play.Type(game, "release DS4_Shoot1", "wait 1.2");
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name == "MuzzleFlash(Clone)");

            Transform beam = GameObject.Find("IceBeam").transform;
            Assert.Equal(2, beam.childCount);
            // IceBeam's second child is scaled to 19 along x.
            Assert.Equal(20f - 1f, beam.GetChild(1).localScale.x);
        }

        [Fact]
        public void TheSentryLogsWhatItSees()
        {
            var game = Play.StartLevel();
            SpawnManager.instance.enabled = false;
            Transform sentry = GameObject.Find("Sentry").transform;
            // The crate sits 6 units from the sentry, 30 degrees off its forward direction, and
            // its name appears in the console log.
            var crate = UnityEngine.Object.Instantiate(SpawnManager.instance.objectsToSpawn[0],
                sentry.position + Quaternion.Euler(0, 30, 0) * sentry.forward * 6, Quaternion.identity);
            Assert.Contains("Crate(Clone)", Play.Logged(game, "wait 0.1"));
        }

        [Fact]
        public void TheWaterSprayStartsAndStopsAndRandomPositionsStayInRange()
        {
            var game = Play.StartLevel();
            Play.Type(game, "give 1 Watergun");
            var water = Play.Player().GetComponent<Player>().currentWeapon.GetComponent<WaterScript>();
            water.ShootWater();
            Assert.True(water.GetComponent<ParticleSystem>().isPlaying);
            water.StopWater();
            Assert.False(water.GetComponent<ParticleSystem>().isPlaying);

            for (int i = 0; i < 20; i++)
            {
                // RandomPosition stays within 2 units of the centre on x and z and sets y to 0.
                Vector3 p = ExtentionMethods.RandomPosition(new Vector3(10, 5, -4), 2);
                Assert.InRange(p.x, 8, 12);
                Assert.InRange(p.z, -6, -2);
                Assert.Equal(0f, p.y);
            }
            Transform t = Play.Player().transform;
            // LerpObject turns the player part of the way toward +x, ending between 0 and 90
            // degrees.
            t.LerpObject(Vector3.right);
            Assert.True(t.eulerAngles.y > 0 && t.eulerAngles.y < 90);
        }
    }
}
