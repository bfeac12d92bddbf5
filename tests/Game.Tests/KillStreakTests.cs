/*
 * Checks that five kills in a row start a kill streak, shown as floating text with a voice sound,
 * and that the streak ends between 9.5 and 10.5 seconds after the last kill.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class KillStreakTests
    {
        [Fact]
        public void KillStreakCoroutineClearsTheStreakAfterItsResetTime()
        {
            var game = Play.StartLevel();
            SpawnManager.instance.enabled = false;
            var streak = GameManager.instance.players[0].GetComponent<KillStreakScript>();
            for (int i = 0; i < 5; i++) streak.AddKillInRow();
            string shown = Play.Type(game, "wait 0.1", "show");
            Assert.True(streak.GetKillStreak());
            Assert.Contains("FloatingText(Clone): KILLSTREAK!", shown);
            Assert.Contains("sound: KillStreakVoice", shown);

            // A kill at 9.1 seconds restarts the reset time, so the streak still holds 9.5 seconds
            // later and is cleared within one more second.
            Play.Type(game, "wait 9");
            streak.AddKillInRow();
            Play.Type(game, "wait 9.5");
            Assert.True(streak.GetKillStreak());
            Play.Type(game, "wait 1");
            Assert.False(streak.GetKillStreak());
        }
    }
}
