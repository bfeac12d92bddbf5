/*
 * Checks each enemy kind's behaviour in an arcade level with waves switched off. The helpers place
 * one enemy a set distance along z from player 1, optionally turned by a yaw, deal it damage, or
 * step frames at 60 per second while recording each change of the enemy's state class name. The
 * tests then compare that list of state names, the enemy's position, player 1's health (raised to
 * 1000 so it survives) and GameManager's kill count.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EnemyTests
    {

        /// <summary>An arcade level with no waves and an enemy of the given kind placed ahead of player 1.</summary>
        static EnemyController Place(Host.Game game, GameObject prefab, float distance, float yaw = 0)
        {
            // Disabling SpawnManager stops waves, so the placed enemy is the only one.
            SpawnManager.instance.enabled = false;
            Play.Player().GetComponent<Player>().health = 1000;
            // Quaternion.Euler(0, yaw, 0) turns the enemy about the vertical axis; a yaw of 180
            // makes it face -z, back toward player 1.
            GameObject enemy = Object.Instantiate(prefab, Play.Player().transform.position + new Vector3(0, 0, distance), Quaternion.Euler(0, yaw, 0));
            return enemy.GetComponent<EnemyController>();
        }

        /// <summary>Places an enemy of the given kind 20 units ahead of player 1 and deals it the damage a moment later.</summary>
        static EnemyController PlaceAndHit(Host.Game game, GameObject prefab, int damage, float yaw = 0)
        {
            EnemyController enemy = Place(game, prefab, 20, yaw);
            // A tenth of a second runs before the hit and another after it, so the checks see the
            // enemy once it has reacted.
            Play.Type(game, "wait 0.1");
            enemy.TakeDamage(damage);
            Play.Type(game, "wait 0.1");
            return enemy;
        }

        /// <summary>Runs frames for the given time and lists the states the enemy went through.</summary>
        static List<string> Watch(Host.Game game, EnemyController enemy, float seconds)
        {
            var seen = new List<string>();
            // Runs up to seconds × 60 steps, e.g. 360 steps of 1/60 s for 6 seconds, and stops
            // early once the enemy is destroyed, because a destroyed Unity object converts to
            // false.
            for (int i = 0; i < seconds * 60 && enemy; i++)
            {
                // Invariant culture writes the number with a dot as the decimal sign, whatever the
                // machine's locale.
                Play.Type(game, "wait " + (1f / 60f).ToString(System.Globalization.CultureInfo.InvariantCulture));
                // A name is added only when it differs from the last one, so the list holds the
                // sequence of states rather than one entry per frame; a state that is left and
                // entered again appears again.
                if (enemy && (seen.Count == 0 || seen[seen.Count - 1] != enemy.CurrentState.GetType().Name)) seen.Add(enemy.CurrentState.GetType().Name);
            }
            return seen;
        }

        [Fact]
        public void TheWalkerWalksChargesAndHurtsWhatItTouches()
        {
            var game = Play.StartLevel();
            EnemyController walker = Place(game, Host.Prefabs.Walker, 8);
            List<string> states = Watch(game, walker, 6);
            // Placed 8 units ahead, the walker starts in ZombieWalkState, charges within 6
            // seconds, ends within 2 units of player 1 and has hurt it.
            Assert.Equal("ZombieWalkState", states[0]);
            Assert.Contains("ChargeState", states);
            Assert.True(Vector3.Distance(walker.transform.position, Play.Player().transform.position) < 2);
            Assert.True(Play.Player().GetComponent<Player>().health < 1000);
        }

        [Fact]
        public void TheHunterShootsInSightSearchesWhenItIsLostAndPatrolsAgain()
        {
            var game = Play.StartLevel();
            EnemyController hunter = Place(game, Host.Prefabs.Hunter, 10);
            List<string> states = Watch(game, hunter, 2);
            Assert.Equal(new[] { "HunterPatrolState", "ShootState" }, states.Take(2));
            Assert.True(hunter.agent.isStopped);
            Assert.True(Play.Player().GetComponent<Player>().health < 1000);

            // With its speed zeroed the hunter cannot follow, and player 1 is put 17 units behind
            // it; within 11 seconds it searches and then patrols again.
            hunter.speed = 0;
            hunter.agent.speed = 0;
            Play.Player().transform.position = hunter.transform.position - hunter.transform.forward * 17;
            states = Watch(game, hunter, 11);
            Assert.Equal(new[] { "SearchState", "HunterPatrolState" }, states.Take(2));
        }

        [Fact]
        public void TheHeavySweepsItsMinigunFromItsAttackDistanceAndReaimsWhenThePlayerIsClose()
        {
            var game = Play.StartLevel();
            EnemyController heavy = Place(game, Host.Prefabs.Heavy, 16, 180);
            List<string> states = Watch(game, heavy, 3);
            // Facing player 1 from 16 units, the heavy patrols, then fires its minigun after
            // stopping 14 to 15 units away.
            Assert.Equal(new[] { "HunterPatrolState", "MinigunState" }, states);
            Assert.InRange(Vector3.Distance(heavy.transform.position, Play.Player().transform.position), 14f, 15f);
            Assert.True(Play.Player().GetComponent<Player>().health < 1000);

            // Putting player 1 8 units in front of it makes it change its aim before firing again.
            Play.Player().transform.position = heavy.transform.position + heavy.transform.forward * 8;
            states = Watch(game, heavy, 4);
            Assert.Equal(new[] { "ChangeAimState", "MinigunState" }, states.Take(2));
        }

        [Fact]
        public void TheSelfDestructRobotBlowsUpAtItsTargetOrWhenShotDead()
        {
            var game = Play.StartLevel();
            EnemyController robot = Place(game, Host.Prefabs.SelfDestructRobot, 8, 180);
            Watch(game, robot, 3);
            // The robot reaches player 1 and blows up: it is destroyed, health falls from 1000 to
            // 997, and the blast counts as a kill.
            Assert.False(robot);
            Assert.Equal(997, Play.Player().GetComponent<Player>().health);
            Assert.Equal(1, GameManager.instance.numberofKilledEnemies);

            // A hit of 2 also destroys a second robot and raises the kill count to 2.
            robot = PlaceAndHit(game, Host.Prefabs.SelfDestructRobot, 2, 180);
            Assert.False(robot);
            Assert.Equal(2, GameManager.instance.numberofKilledEnemies);
        }

        [Fact]
        public void TheTurretsLasersHurtInTheirLineThenItTurns()
        {
            var game = Play.StartLevel();
            EnemyController turret = Place(game, Host.Prefabs.Turret, 6, 180);
            Play.Type(game, "wait 0.1");
            // Turned toward player 1, 6 units away, the turret fires at once, costing 1 health;
            // the first beam's end point has a z between 5.5 and 7.5.
            Assert.IsType<LaserState>(turret.CurrentState);
            Assert.Equal(999, Play.Player().GetComponent<Player>().health);
            Assert.InRange(turret.GetComponentsInChildren<LineRenderer>()[0].GetPosition(1).z, 5.5f, 7.5f);
            List<string> states = Watch(game, turret, 6);
            Assert.Equal(new[] { "LaserState", "RotateState", "LaserState" }, states.Take(3));
            // After the lasers it rotates and fires again, ending at a yaw of 225, 45 degrees on
            // from its start of 180.
            Assert.Equal(225f, turret.transform.eulerAngles.y, 1);

            // Out in the open the beams end 100 units out on either side.
            turret.transform.position = new Vector3(200, 0, -200);
            Play.Type(game, "wait 0.1");
            Assert.IsType<LaserState>(turret.CurrentState);
            LineRenderer[] beams = turret.GetComponentsInChildren<LineRenderer>();
            Assert.Equal(100f, Vector3.Distance(beams[0].GetPosition(0), beams[0].GetPosition(1)), 1);
            Assert.Equal(200f, Vector3.Distance(beams[0].GetPosition(1), beams[1].GetPosition(1)), 1);
        }

        [Fact]
        public void ADeadEnemyCountsOnceFallsDropsAndIsGoneTurretsDoNotCount()
        {
            var game = Play.StartLevel();
            // A hit of 8 kills the heavy. It counts one kill, disables its collider, lets its Bone
            // rigidbody fall, loses its Shield child, drops exactly one UltimateResourceDrop and
            // is gone within 10 seconds.
            EnemyController heavy = PlaceAndHit(game, Host.Prefabs.Heavy, 8, 180);
            Assert.IsType<EnemyDeathState>(heavy.CurrentState);
            Assert.Equal(1, GameManager.instance.numberofKilledEnemies);
            Assert.False(heavy.GetComponent<Collider>().enabled);
            Assert.False(heavy.transform.Find("Bone").GetComponent<Rigidbody>().isKinematic);
            Assert.Null(heavy.transform.Find("Shield"));
            Assert.Single(Object.FindObjectsOfType<UltimateResourceDrop>());
            Play.Type(game, "wait 10");
            Assert.False(heavy);

            // A turret killed with 3 is destroyed but leaves the kill count at 1.
            EnemyController turret = PlaceAndHit(game, Host.Prefabs.Turret, 3);
            Assert.False(turret);
            Assert.Equal(1, GameManager.instance.numberofKilledEnemies);
        }

        [Fact]
        public void SlowHalvesTheSpeedForTwoSecondsAndTheClosestPlayerIsChosen()
        {
            var game = Play.StartLevel();
            EnemyController walker = Place(game, Host.Prefabs.Walker, 8);
            Play.Type(game, "wait 0.1");
            // Slow takes the agent's speed from 3 to 1.5, and it is back to 3 by 2.1 seconds
            // later.
            walker.Slow();
            Assert.Equal(1.5f, walker.agent.speed);
            Play.Type(game, "wait 2.1");
            Assert.Equal(3f, walker.agent.speed);

            Assert.Equal(Play.Player().transform.position, walker.GetClosestPlayerPosition(walker.transform));
            // With no active players, GetClosestPlayerPosition gives Vector3.zero and
            // GetClosestPlayer gives null.
            GameManager.instance.activePlayers.Clear();
            Assert.Equal(Vector3.zero, walker.GetClosestPlayerPosition(walker.transform));
            Assert.Null(walker.GetClosestPlayer(walker.transform));
        }
    }
}
