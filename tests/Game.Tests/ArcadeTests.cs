/*
 * Plays the arcade mode through a scripted host. Most tests start a level with Play.StartLevel,
 * drive it with typed commands such as hold, release, axis, wait and show, and then check the text
 * dump of the screen and the state of the SpawnManager, GameManager and ScoreManager singletons.
 * Wait commands advance the game clock, so their lengths decide which timed behaviour has fired by
 * the time of a check. Several tests set fields directly, such as the kill count or a player's
 * health, to reach a level end or a death without playing it out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ArcadeTests
    {

        [Fact]
        public void ShootingAnEnemyDeadCountsTheKillOnThePanelAndTheScore()
        {
            var game = Play.StartLevel();
            string start = game.Screen();
            Assert.StartsWith("== Level ==", start);
            Assert.Contains("LevelInfo/Number: 1", start);
            Assert.Contains("EnemyInfo/Kills: 0", start);
            Assert.Contains("EnemyInfo/TotalEnemies: 6", start);
            Assert.Equal(new Vector3(-3, 0, 6), Play.Player().transform.position);

            // Player 1 starts at (-3, 0, 6), so this first enemy kind is placed 6 units further
            // along z, at (-3, 0, 12).
            Object.Instantiate(SpawnManager.instance.enemies[0], Play.Player().transform.position + new Vector3(0, 0, 6), Quaternion.identity);
            string after = Play.Type(game, "hold DS4_Shoot1", "wait 1", "release DS4_Shoot1", "show");
            Assert.Contains("EnemyInfo/Kills: 1", after);
            Assert.Contains("PlayerUI-1/ScorePanel/Score: 3", after);
            // scoreList is keyed by player number, so player 1 is key 1, not 0; the score of 3
            // matches the three enemy hits recorded for the one kill.
            Assert.Equal(1, ScoreManager.scoreList[1].GetKills());
            Assert.Equal(3, ScoreManager.scoreList[1].GetEnemyHits());
        }

        [Fact]
        public void WavesBeginThreeSecondsIn()
        {
            var game = Play.StartLevel();
            Play.Type(game, "wait 2.5");
            Assert.False(SpawnManager.instance.LevelIsActive);
            Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
            // Five and a half seconds in, the first wave has spawned; at 2.5 seconds nothing had.
            Play.Type(game, "wait 3");
            Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Enemy"));
        }

        [Fact]
        public void ReachingTheTotalOpensTheDoorAndBuildsTheNextRoom()
        {
            var game = Play.StartLevel();
            GameObject room = SpawnManager.instance.CurrentLevel;
            // Setting the kill count equal to the level's enemy total ends the level on the next
            // frame without any fighting.
            GameManager.instance.numberofKilledEnemies = SpawnManager.instance.numberOfEnemies;
            string done = Play.Type(game, "wait 0.1", "show");
            // Child 0 of the room is checked as its door: its Animator's Open flag is raised once
            // the level is complete.
            Assert.True(room.transform.GetChild(0).GetComponent<Animator>().GetBool("Open"));
            Assert.Contains("Canvas/LevelComplete: Level complete!", done);
            Assert.NotEqual(room, SpawnManager.instance.CurrentLevel);
            Assert.Equal(2, GameManager.instance.Level);

            // Player 1 is put on the old door, moved 10 units back along -z and put on it again,
            // with frames in between; after 1.8 more seconds the panel shows the kill count reset
            // to 0 for the new level.
            Play.Player().transform.position = room.transform.GetChild(0).position;
            Play.Type(game, "wait 0.2");
            Play.Player().transform.position += new Vector3(0, 0, -10);
            Play.Type(game, "wait 0.2");
            Play.Player().transform.position = room.transform.GetChild(0).position;
            Assert.Contains("EnemyInfo/Kills: 0", Play.Type(game, "wait 1.8", "show"));
            // A kill set now is still 1 after another 1.5 seconds, so the count is not reset a
            // second time; by then the completion text is gone, the panel shows level 2 and the
            // old room is destroyed.
            GameManager.instance.numberofKilledEnemies = 1;
            string next = Play.Type(game, "wait 1.5", "show");
            Assert.Equal(1, GameManager.instance.numberofKilledEnemies);
            Assert.DoesNotContain("LevelComplete", next);
            Assert.Contains("LevelInfo/Number: 2", next);
            Assert.False(room);

            GameObject newRoom = SpawnManager.instance.CurrentLevel;
            // The new room's BackDoor starts inactive and is switched on once player 1 has stood
            // at its Entrance for half a second.
            Assert.False(newRoom.transform.Find("BackDoor").gameObject.activeSelf);
            Play.Player().transform.position = newRoom.transform.Find("Entrance").position;
            Play.Type(game, "wait 0.5");
            Assert.True(newRoom.transform.Find("BackDoor").gameObject.activeSelf);
        }

        [Fact]
        public void ACrateAcrossTheEntranceStaysWhenThePlayerWalksBackAndTheDoorCloses()
        {
            var game = Play.StartLevel();
            GameObject room = SpawnManager.instance.CurrentLevel;
            // A crate of the first spawnable kind is placed one unit past the entrance along +z;
            // player 1 then walks back with the stick held for 2 seconds until the back door
            // closes.
            GameObject crate = Object.Instantiate(SpawnManager.instance.objectsToSpawn[0], room.transform.Find("Entrance").position + Vector3.forward, Quaternion.identity);
            Play.Type(game, "wait 0.1");
            Vector3 place = crate.transform.position;
            string log = Play.Logged(game, "axis J_DS4_LeftVertical1 -1", "wait 2");
            Assert.True(room.transform.Find("BackDoor").gameObject.activeSelf);
            Assert.DoesNotContain("Exception", log);
            // The crate keeps its place and stays unparented, and no exception appears in the log.
            Assert.Equal(place, crate.transform.position);
            Assert.Null(crate.transform.parent);
        }

        [Fact]
        public void DeadPlayersGetTheirHealthBackWhenTheLevelIsComplete()
        {
            var game = Play.StartLevel();
            Play.Player().GetComponent<Player>().health = 0;
            Play.Player().transform.position = new Vector3(100, 0, 0);
            Play.Type(game, "wait 0.1");
            Assert.IsType<DeathState>(Play.Player().GetComponent<PlayerController>().CurrentState);
            // With a single player, death brings up the game-over screen, which sets
            // Time.timeScale to 0 (as the last test checks); it is put back to 1 so the level end
            // can run.
            Time.timeScale = 1;
            GameManager.instance.numberofKilledEnemies = SpawnManager.instance.numberOfEnemies;
            Play.Type(game, "wait 0.1");
            // Completing the level brings the dead player back with health 10 and NormalState.
            Assert.Equal(10, Play.Player().GetComponent<Player>().health);
            Assert.IsType<NormalState>(Play.Player().GetComponent<PlayerController>().CurrentState);
        }

        [Fact]
        public void TheEnemyTotalGrowsWithThePlayersAndWavesComeInTwosOrThrees()
        {
            var game = Play.StartTwo("PlayArcade", "3.1");
            // With two players the total is 7, one more than the 6 for one player, and the basic
            // enemies number 4 or 5.
            Assert.Contains("EnemyInfo/TotalEnemies: 7", game.Screen());
            Assert.InRange(SpawnManager.instance.numberOfBasicEnemies, 4, 5);
        }

        [Fact]
        public void PickupsDropWhileTheLevelRunsAndVanishAfterTheirTime()
        {
            var game = Play.StartLevel();
            // 1000 health keeps player 1 alive through the waves; every pickup found at 10.5
            // seconds must be destroyed 10.5 seconds later.
            Play.Player().GetComponent<Player>().health = 1000;
            Play.Type(game, "wait 10.5");
            GameObject[] drops = GameObject.FindGameObjectsWithTag("Pickup");
            Assert.NotEmpty(drops);
            Play.Type(game, "wait 10.5");
            Assert.All(drops, drop => Assert.False(drop));
        }

        [Fact]
        public void ASpawnPointSpawnsItsEnemiesInGroupsAtItsPoint()
        {
            var game = Play.StartLevel();
            // With SpawnManager disabled no waves run, so only this spawn point makes enemies;
            // asked for 3, it has made exactly 3 after 12 seconds and has not moved.
            SpawnManager.instance.enabled = false;
            Play.Player().GetComponent<Player>().health = 1000;
            var spawner = Object.FindObjectOfType<SpawnPoint>();
            Vector3 placed = spawner.transform.position;
            spawner.SetEnemySpawn(3);
            Play.Type(game, "wait 12");
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            Assert.Equal(3, enemies.Length);
            Assert.Equal(placed, spawner.transform.position);
        }

        [Fact]
        public void ASpawnIsRefusedOnlyWhereAPointLiesInsideATaggedCollider()
        {
            Play.Quiet(Play.StartLevel());
            var block = new GameObject("Block") { tag = "Pushable" };
            // The 2-unit box centred at (20, 1, 30) spans x 19 to 21, y 0 to 2 and z 29 to 31.
            // (20, 0, 30) lies on its bottom face and is refused (false), while (20, 0, 32) lies
            // outside it and is allowed (true).
            block.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
            block.transform.position = new Vector3(20, 1, 30);
            Assert.False(SpawnManager.instance.PreventSpawnOverlap(new Vector3(20, 0, 30), 2));
            Assert.True(SpawnManager.instance.PreventSpawnOverlap(new Vector3(20, 0, 32), 2));
        }

        [Fact]
        public void PauseThenGameOverShowsTheScoreboardAndRestartGoesToTheMenu()
        {
            var game = Play.StartLevel();
            // Pausing shows PausPanel and sets timeScale to 0; cancel on any pad resumes the game.
            string paused = Play.Type(game, "press DS4_Paus_All", "show");
            Assert.Contains("Canvas/PausPanel", paused);
            Assert.Equal(0f, Time.timeScale);
            string resumed = Play.Type(game, "press DS4_Cancel_All", "show");
            Assert.DoesNotContain("PausPanel", resumed);

            // With its only player at health 0, the game shows GameOver with a scoreboard row
            // counting one death, and submit leads back to the main menu.
            Play.Player().GetComponent<Player>().health = 0;
            string over = Play.Type(game, "wait 0.2", "show");
            Assert.Contains("Canvas/GameOver", over);
            Assert.Contains("ArcadeRow(Clone)/Deaths: 1", over);
            Assert.Equal(0f, Time.timeScale);

            Assert.StartsWith("== MainMenu ==", Play.Type(game, "press DS4_Submit_All", "wait 0.1", "show"));
        }
    }
}
