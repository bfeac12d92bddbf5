/*
 * Runs two-player versus matches under time rules and under stock rules, checking the countdown,
 * respawns, stock counts, the winner text and the PVP timer. StartMatch is the shared setup, and
 * everything else happens through typed input and waits.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class VersusTests
    {
        /// <summary>Two players join the versus lobby, take the given rules and start.</summary>
        static Host.Game StartMatch(bool timeRules)
        {
            var game = Play.JoinTwo("PlayDeathmatch");
            // Triangle selects time rules; without it the match uses stocks.
            if (timeRules) Play.Type(game, "press DS4_Triangle_All");
            Play.Type(game, "press DS4_Interact1", "wait 0.5");
            return game;
        }


        [Fact]
        public void TimeRulesCountDownThenTheTopScorerWinsWhenTheTimerRunsOut()
        {
            var game = StartMatch(true);
            // A 3-second countdown locks input; after it, 15 seconds of play remain and input is
            // free.
            Assert.Contains("Canvas/TimerPanel: 3", game.Screen());
            Assert.True(Play.Player(0).GetComponent<PlayerController>().lockedInput);

            string fight = Play.Type(game, "wait 3", "show");
            Assert.Contains("Canvas/PVPTime: 15", fight);
            Assert.False(Play.Player(0).GetComponent<PlayerController>().lockedInput);
            Assert.DoesNotContain("TimerPanel", Play.Type(game, "wait 1", "show"));

            Vector3 spawn = Play.Player(1).transform.position;
            Play.Player(1).transform.position += new Vector3(0, 0, 3);
            // Player 2 is moved 3 units ahead, then player 1 aims with the right stick and fires
            // for 2 seconds, downing it.
            Play.Type(game, "axis J_DS4_RightHorizontal1 0.5", "axis J_DS4_RightVertical1 0.75", "wait 0.5",
                "axis J_DS4_RightHorizontal1 0", "axis J_DS4_RightVertical1 0", "hold DS4_Shoot1", "wait 2", "release DS4_Shoot1");
            Assert.IsType<DeathState>(Play.Player(1).GetComponent<PlayerController>().CurrentState);

            // After 6.2 seconds player 2 respawns at the position it had before the move.
            Play.Type(game, "wait 6.2");
            Assert.IsType<NormalState>(Play.Player(1).GetComponent<PlayerController>().CurrentState);
            Assert.Equal(spawn, Play.Player(1).transform.position);

            // Five more seconds run out the clock: player 1 wins with 1 point and a K/D of 1.0,
            // and timeScale 0 freezes play.
            string over = Play.Type(game, "wait 5", "show");
            Assert.Contains("Canvas/GameOver: Player1 wins! Final score: 1", over);
            Assert.Contains("VersusRow(Clone)/KD: 1.0", over);
            Assert.Equal(0f, Time.timeScale);
        }

        [Fact]
        public void StockRulesTakeAStockPerDeathAndTheLastPlayerStandingWins()
        {
            var game = StartMatch(false);
            string start = Play.Type(game, "wait 3", "show");
            // Each player starts with three stocks.
            Assert.Contains("PlayerUI-2/StocksPanel/Stock3: [Stock]", start);

            // A 2-point hit costs player 2 a stock, from 3 to 2.
            Play.Player(1).GetComponent<Player>().DamagePlayer(2);
            string first = Play.Type(game, "wait 0.1", "show");
            Assert.Equal(2, ScoreManager.playerStocks[2]);
            Assert.DoesNotContain("PlayerUI-2/StocksPanel/Stock3", first);
            Assert.Contains("PlayerUI-2/StocksPanel/Stock2", first);

            for (int death = 2; death <= 3; death++)
            {
                Play.Type(game, "wait 6.2");
                Assert.IsType<NormalState>(Play.Player(1).GetComponent<PlayerController>().CurrentState);
                // Respawn brings invincibility, so it is cleared before each hit; deaths two and
                // three take the last stocks.
                Play.Player(1).GetComponent<Player>().invincible = false;
                Play.Player(1).GetComponent<Player>().DamagePlayer(2);
                Play.Type(game, "wait 0.1");
            }
            Assert.Equal(0, ScoreManager.playerStocks[2]);
            string over = Play.Type(game, "wait 0.2", "show");
            Assert.Contains("Canvas/GameOver: Player 1 wins!", over);

            // With time running again, player 2 is still dead after 7 seconds, as no stocks
            // remain.
            Time.timeScale = 1;
            Play.Type(game, "wait 7");
            Assert.IsType<DeathState>(Play.Player(1).GetComponent<PlayerController>().CurrentState);
        }

        [Fact]
        public void TheTimerShowsTheSecondsLeftAndRunsOut()
        {
            var game = StartMatch(false);
            var timer = ((GameManager_PVP)GameManager.instance).timer;
            timer.gameObject.SetActive(true);
            // A 2-second timer is not done at the start or at 1.5 seconds, when it shows 1, but it
            // is done by 2.1 seconds.
            timer.SetTimer(2);
            timer.StartTimer();
            Assert.False(timer.CheckTimer());
            Play.Type(game, "wait 1.5");
            Assert.Equal("1", timer.GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.False(timer.CheckTimer());
            Play.Type(game, "wait 0.6");
            Assert.True(timer.CheckTimer());
        }
    }
}
