/*
 * Drives the arcade and versus lobbies with controller input, where the number ending an input
 * name picks the player's pad. The tests read each slot's heading, prompt and character label from
 * the screen dump. They also check that GameManager.players and ScoreManager.scoreList gain and
 * lose a player only on ready and leave.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LobbyTests
    {
        [Fact]
        public void JoinBrowseReadyLeaveAndBack()
        {
            var game = Play.Start("call MainMenu.PlayArcade", "wait 0.1");
            Assert.Contains("Canvas/Lobby/BackPanel: Press O to go back", game.Screen());

            // Interact on pads 1 and 2 joins them to slots 1 and 2, both showing Soldier, and
            // hides the back prompt.
            string joined = Play.Type(game, "press DS4_Interact1", "press DS4_Interact2", "show");
            Assert.Contains("Slot1/Heading: Player1", joined);
            Assert.Contains("Slot1/Text: Ready? Press X", joined);
            Assert.Contains("Slot1/Player: [Soldier]", joined);
            Assert.Contains("Slot2/Player: [Soldier]", joined);
            Assert.DoesNotContain("BackPanel", joined);

            // One push of the stick to the right and back to 0 moves player 1 from Soldier to
            // Scout.
            string turned = Play.Type(game, "axis J_DS4_LeftHorizontal1 1", "axis J_DS4_LeftHorizontal1 0", "show");
            Assert.Contains("Slot1/Player: [Scout]", turned);

            // Player 1 readies on Scout, which locks it; player 2 moving left, right and right
            // again lands on Scout, shown as ScoutLocked.
            string ready = Play.Type(game, "press DS4_Interact1", "axis J_DS4_LeftHorizontal2 -1", "axis J_DS4_LeftHorizontal2 0",
                "axis J_DS4_LeftHorizontal2 1", "axis J_DS4_LeftHorizontal2 0", "axis J_DS4_LeftHorizontal2 1", "show");
            Assert.Contains("Slot1/Text: Ready!", ready);
            Assert.Contains("Slot2/Player: [ScoutLocked]", ready);
            // Readying adds player 1 to the score list and to players; player 2, joined but not
            // ready, is in neither.
            Assert.True(ScoreManager.scoreList.ContainsKey(1));
            Assert.Single(GameManager.instance.players);

            // Player 2 cannot ready on the locked character, so players still holds one entry.
            Play.Type(game, "press DS4_Interact2");
            Assert.Single(GameManager.instance.players);

            // Cancel from the ready player empties the slot and removes the player from players
            // and the score list.
            string left = Play.Type(game, "press DS4_Cancel1", "show");
            Assert.Contains("Slot1/Heading: No player", left);
            Assert.Contains("Slot1/Text: Press x to join", left);
            Assert.Empty(GameManager.instance.players);
            Assert.False(ScoreManager.scoreList.ContainsKey(1));

            // Player 2 leaves too; with the lobby empty, cancel on any pad returns to the main
            // menu.
            string back = Play.Type(game, "press DS4_Cancel2", "wait 0.1", "press DS4_Cancel_All", "show");
            Assert.StartsWith("== MainMenu ==", back);

            // Three presses by one pad join, ready and start: a single ready player is enough to
            // start arcade at level 1.
            string again = Play.Type(game, "call MainMenu.PlayArcade", "press DS4_Interact1", "press DS4_Interact1", "press DS4_Interact1", "wait 0.2", "show");
            Assert.StartsWith("== Level ==", again);
            Assert.Contains("LevelPanel/LevelInfo/Number: 1", again);
        }

        [Fact]
        public void APlayerWhoLeavesBeforeReadyDoesNotFreeACharacterAnotherHolds()
        {
            // Player 1 and player 2 join, player 1 readies on Soldier and player 2 leaves; on
            // rejoining, player 2 gets Medic because Soldier is still held.
            var game = Play.Start("call MainMenu.PlayArcade", "press DS4_Interact1", "press DS4_Interact2", "press DS4_Interact1", "press DS4_Cancel2");
            string rejoined = Play.Type(game, "press DS4_Interact2", "show");
            Assert.Contains("Slot1/Player: [Soldier]", rejoined);
            Assert.Contains("Slot2/Player: [Medic]", rejoined);
        }

        [Fact]
        public void VersusLobbyTogglesRulesAndNeedsTwoPlayers()
        {
            var game = Play.Start("call MainMenu.PlayDeathmatch", "wait 0.1");
            // Versus starts with Stock rules and the Time label dimmed to alpha 0.3; Triangle on
            // any pad swaps the rules and the dimming.
            Assert.Contains("Lobby/Time: Time (alpha 0.3)", game.Screen());
            Assert.Equal(GameManager.RoundRules.Stock, GameManager.instance.rules);

            string toggled = Play.Type(game, "press DS4_Triangle_All", "show");
            Assert.Contains("Lobby/Stock: Stock (alpha 0.3)", toggled);
            Assert.Equal(GameManager.RoundRules.Time, GameManager.instance.rules);

            // A lone player's third press asks for more players and stays in Lobby_PVP; once
            // player 2 joins and readies, the lobby reports all ready.
            string alone = Play.Type(game, "press DS4_Interact1", "press DS4_Interact1", "press DS4_Interact1", "show");
            Assert.Contains("NeedMorePlayers: Two players are needed", alone);
            Assert.StartsWith("== Lobby_PVP ==", alone);

            string two = Play.Type(game, "press DS4_Interact2", "press DS4_Interact2", "show");
            Assert.DoesNotContain("NeedMorePlayers", two);
            Assert.Contains("Lobby/Info: All ready! Press X to start", two);
        }
    }
}
