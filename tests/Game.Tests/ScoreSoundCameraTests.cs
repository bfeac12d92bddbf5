/*
 * Checks arcade and versus scoring, the scoreboard, sound playback, music per scene, the following
 * camera and hats by starting games through Play and asserting on ScoreManager records,
 * AudioObject components, camera fields and screen text. Several tests start more than one game in
 * turn. Each Play.Start clears the score tables, which is why one test puts its record back by
 * hand.
 */
using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ScoreSoundCameraTests
    {


        [Fact]
        public void ArcadeScoreDoublesOnAStreakAndNeverDropsBelowZero()
        {
            var game = Play.Quiet(Play.StartLevel());
            ScoreManager.instance.AddHitToEnemy(1);
            ScoreManager.instance.AddDeathToPlayer(1);
            ScoreManager.instance.AddDeathToPlayer(1);
            // One enemy hit followed by two deaths leaves the total at 0 rather than below it.
            Assert.Equal(0, ScoreManager.scoreList[1].GetTotalScore());

            // After five kills in a row the next hit scores 2, double the single point, and the
            // KILLSTREAK! text appears only once.
            for (int i = 0; i < 5; i++) Play.Player().GetComponent<KillStreakScript>().AddKillInRow();
            string streak = Play.Type(game, "wait 0.1", "show");
            ScoreManager.instance.AddHitToEnemy(1);
            Assert.Equal(2, ScoreManager.scoreList[1].GetTotalScore());
            Assert.Contains("PlayerUI-1/ScorePanel/Score: 2", Play.Type(game, "show"));
            Assert.Equal(1, streak.Split('\n').Count(l => l.Contains("KILLSTREAK!")));
            Play.Type(game, "wait 0.5");
            // The streak voice plays once, half a second later.
            Assert.Equal(1, Play.Type(game, "show").Split('\n').Count(l => l.Contains("sound: KillStreakVoice")));
        }

        [Fact]
        public void AccuracyCountsEnemyHitsInArcadeAndPlayerHitsInVersus()
        {
            Play.Quiet(Play.StartLevel());
            var score = ScoreManager.scoreList[1];
            for (int i = 0; i < 4; i++) score.AddShotsFired();
            score.AddEnemyHits();
            // Arcade accuracy counts enemy hits: 1 of 4 shots is 25 percent.
            Assert.Equal(25f, score.GetShotAccuracy());
            score.AddFriendlyFire();
            score.AddFriendlyFire();
            score.AddFriendlyKills();
            score.AddFriendlyKills();
            score.AddFriendlyKills();
            score.AddDeath();
            score.AddDeath();
            // PvP K/D is friendly kills over deaths: 3 / 2 = 1.5.
            Assert.Equal(1.5f, score.GetPvpKD());

            Play.StartTwo("PlayDeathmatch", "0.2");
            // Starting the versus game clears scoreList, so the record is put back; now its 2
            // friendly-fire hits count, giving 2 of 4 = 50 percent, and the PvP score is 3 kills
            // minus 2 deaths.
            ScoreManager.scoreList[1] = score;
            Assert.Equal(50f, score.GetShotAccuracy());
            Assert.Equal(-2 + 3, score.GetPvpScore());
        }

        [Fact]
        public void TheScoreboardRebuildsOnlyWhenAScoreChanged()
        {
            var game = Play.Quiet(Play.StartLevel());
            UIManager.instance.GetPanel("ScoreBoardPanel").SetActive(true);
            ScoreManager.instance.AddShotsFired(1);
            Play.Type(game, "wait 0.1");
            Transform rows = UIManager.instance.GetPanel("ScoreBoardPanel").transform.Find("HighScore");
            // The first row is kept while no score changes, and after a kill it is replaced by a
            // new row, still the only one.
            Transform row = rows.GetChild(0);
            Play.Type(game, "wait 0.5");
            Assert.Same(row, rows.GetChild(0));
            ScoreManager.instance.AddKillToPlayer(1);
            Play.Type(game, "wait 0.1");
            Assert.Equal(1, rows.childCount);
            Assert.NotSame(row, rows.GetChild(0));
            Assert.Contains("ArcadeRow(Clone)/Kills: 1", game.Screen());
        }

        [Fact]
        public void SoundsPlayOnTheirOwnObjectsAndMusicFollowsTheScene()
        {
            var game = Play.Start("call MainMenu.PlayArcade", "wait 0.1");
            Assert.Contains("sound: MenuMusic", game.Screen());
            // A one-shot given a position is fully 3D (spatialBlend 1) and takes the given volume;
            // one without a position is 2D.
            SoundManager.instance.PlayOneShot(SoundManager.OneShots.Explosion, new Vector3(1, 0, 1), 0.5f);
            SoundManager.instance.PlayOneShot(SoundManager.OneShots.Select);
            AudioObject[] objects = UnityEngine.Object.FindObjectsOfType<AudioObject>();
            Assert.Equal(new[] { 1f, 0f }, objects.Select(o => o.source.spatialBlend));
            Assert.Equal(0.5f, objects[0].source.volume);
            // Reload is delayed one second, so it is absent at 0.5 seconds and present at 1.2,
            // when Select has finished and Explosion has not.
            SoundManager.instance.PlayOneShotDelayed(SoundManager.OneShots.Reload, Vector3.zero, 1f);
            GameObject looped = SoundManager.instance.PlayLooped(SoundManager.OneShots.WaterGun, Vector3.zero);
            Play.Type(game, "wait 0.5");
            Assert.DoesNotContain("sound: Reload", game.Screen());
            Play.Type(game, "wait 0.7");
            string later = game.Screen();
            Assert.Contains("sound: Reload", later);
            Assert.Contains("sound: Explosion", later);
            Assert.DoesNotContain("sound: Select", later);
            // At 1.2 seconds Explosion, Reload and the loop remain; one second later only the
            // looped object is left.
            Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<AudioObject>().Length);
            Play.Type(game, "wait 1");
            Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioObject>());
            Assert.True(looped);

            game = Play.StartLevel();
            // At level start the room voice plays with no music, and the arcade music has started
            // by 2.2 seconds.
            string voice = Play.Type(game, "wait 1", "show");
            Assert.Contains("sound: StartRoomVoice", voice);
            Assert.DoesNotContain("Music", voice);
            Assert.Contains("sound: ArcadeMusic", Play.Type(game, "wait 1.2", "show"));

            game = Play.StartTwo("PlayDeathmatch", "2.5");
            Assert.Contains("sound: VersusMusic", game.Screen());
        }

        [Fact]
        public void TheCameraFollowsThePlayersWithinItsClampsAndZoomsWithTheirSpread()
        {
            var game = Play.Quiet(Play.StartLevel());
            Camera camera = Camera.main;
            var follow = camera.GetComponent<CameraFollowPlayers>();
            string before = game.Screen();
            string after = Play.Type(game, "axis J_DS4_LeftHorizontal1 1", "wait 1", "axis J_DS4_LeftHorizontal1 0", "wait 2", "show");
            // X reads the x coordinate from a "name at (x," screen line; the player moves about 5
            // units while the camera follows by 1 to 5.5.
            float X(string screen, string line) => float.Parse(Regex.Match(screen, line + @" at \(([^,]+),").Groups[1].Value, CultureInfo.InvariantCulture);
            Assert.InRange(X(after, "Soldier\\(Clone\\)") - X(before, "Soldier\\(Clone\\)"), 4.8f, 5.3f);
            Assert.InRange(X(after, "camera") - X(before, "camera"), 1f, 5.5f);

            // With the player at (10, 0, 20) the camera settles at x 10 and z 15; with the player
            // at x 60 it stops at x 20, its clamp.
            Play.Player().transform.position = new Vector3(10, 0, 20);
            Play.Type(game, "wait 5");
            Assert.Equal(10f, camera.transform.position.x, 0);
            Assert.Equal(15f, camera.transform.position.z, 0);
            Play.Player().transform.position = new Vector3(60, 0, 20);
            Play.Type(game, "wait 5");
            Assert.Equal(20f, camera.transform.position.x, 0);
            float size = camera.orthographicSize;

            // Spawning rooms extends the depth clamp to 85.
            SpawnManager.instance.SpawnRooms(SpawnManager.instance.CurrentLevel.transform.GetChild(0));
            Assert.Equal(85f, follow.ClampPositionMax.z);

            game = Play.StartTwo("PlayArcade", "0.2");
            Play.Quiet(game);
            // Two players 30 units apart make the camera zoom out past size 20.
            Play.Player(1).transform.position = Play.Player(0).transform.position + new Vector3(30, 0, 0);
            Play.Type(game, "wait 5");
            Assert.True(Camera.main.orthographicSize > 20);
        }

        [Fact]
        public void InVersusTheDepthClampsNarrowWithTheZoom()
        {
            var game = Play.StartTwo("PlayDeathmatch", "0.5");
            var follow = Camera.main.GetComponent<CameraFollowPlayers>();
            float size = Camera.main.orthographicSize;
            // In versus the depth clamps narrow by size / 5 as the camera zooms: for size 10 they
            // would be -3 and 33.
            Assert.InRange(follow.ClampPositionMin.z - (-5f + size / 5f), -0.01f, 0.01f);
            Assert.InRange(follow.ClampPositionMax.z - (35f - size / 5f), -0.01f, 0.01f);
        }

        [Fact]
        public void SquarePutsHatsOnAndTakesThemOff()
        {
            var game = Play.Quiet(Play.StartLevel());
            // Square adds a hat under HatSpot, and a second press removes it.
            Assert.Contains("Soldier(Clone)/HatSpot/Hat(Clone): [Hat]", Play.Type(game, "press DS4_Square1", "show"));
            Assert.DoesNotContain("Hat(Clone)", Play.Type(game, "press DS4_Square1", "show"));
        }
    }
}
