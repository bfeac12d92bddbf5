/*
 * Exercises pickups in arcade and versus. Walking into a dropped box gives an item from
 * PickUpManager's current tier, and the tier follows the level number. Timed items and auras undo
 * themselves after their duration, and ultimate drops fill a bar that unlocks a single use of the
 * ultimate. Most tests start from Play.Quiet, place a drop 3 units along x from player 1 and walk
 * into it with the stick held right for half a second. They then read the player's components, the
 * score list and the screen dump with its sound lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PickupTests
    {


        /// <summary>
        /// The drop lands 3 units along +x, so holding the left stick right for half a second walks
        /// the player into it.
        /// </summary>
        static void DropAt(GameObject prefab, GameObject player)
        {
            Object.Instantiate(prefab, player.transform.position + new Vector3(3, 0, 0), Quaternion.identity);
        }

        [Fact]
        public void WalkingIntoADropGivesATierItemNeverTheOneJustGiven()
        {
            var game = Play.Quiet(Play.StartLevel());
            DropAt(SpawnManager.instance.PickUp, Play.Player());
            string first = Play.Type(game, "axis J_DS4_LeftHorizontal1 1", "wait 0.5", "axis J_DS4_LeftHorizontal1 0", "show");
            GameObject given = Play.Player().GetComponent<Player>().currentPickUp;
            string name = given.GetComponent<Item>().GetItemType();
            Assert.Contains("FloatingText(Clone): " + name, first);
            // The given item is a clone of the tier's first entry, so its name contains that
            // prefab's name; one pickup is scored for player 1.
            Assert.Contains(PickUpManager.instance.CurrentPickUpList[0].name, given.name);
            Assert.Equal(1, ScoreManager.scoreList[1].GetPickups());
            Assert.Contains("sound: PickupWeapon", first);

            // tier is the same array as CurrentPickUpList, so it sees each reorder; five pickups
            // in a row each change the first entry, the one just given never staying in front.
            GameObject[] tier = PickUpManager.instance.CurrentPickUpList;
            for (int i = 0; i < 5; i++)
            {
                GameObject before = tier[0];
                PickUpManager.instance.OnPickUp(Play.Player());
                Assert.NotEqual(before, tier[0]);
            }
        }

        [Fact]
        public void TiersFollowTheLevelAndVersusAlwaysHasTierFour()
        {
            Play.StartLevel();
            Assert.Equal(Host.Prefabs.Tiers[0], PickUpManager.instance.CurrentPickUpList);
            // The sampled levels 2, 3, 6 and 10 give tiers 0, 1, 2 and 3.
            foreach (var (level, tier) in new[] { (2, 0), (3, 1), (6, 2), (10, 3) })
            {
                GameManager.instance.Level = level;
                PickUpManager.instance.ChangePickupTier();
                Assert.Equal(Host.Prefabs.Tiers[tier], PickUpManager.instance.CurrentPickUpList);
            }

            // A versus game is at tier 3, the fourth tier, from its start.
            Play.StartTwo("PlayDeathmatch", "0.2");
            Assert.Equal(Host.Prefabs.Tiers[3], PickUpManager.instance.CurrentPickUpList);
        }

        [Fact]
        public void SpeedShieldAndInvertedControlsAreUndoneAfterTheDuration()
        {
            var game = Play.Quiet(Play.StartLevel());
            var player = Play.Player().GetComponent<Player>();
            var agent = Play.Player().GetComponent<UnityEngine.AI.NavMeshAgent>();
            // DoubleSpeed raises the agent's speed from 5 to 10 and cuts the fire interval from
            // 0.2 to 0.1; both are restored 10 seconds later.
            Play.Type(game, "give 1 DoubleSpeed", "wait 0.1");
            Assert.Equal(10f, agent.speed);
            Assert.Equal(0.1f, player.GetRateOfFire(), 3);
            Play.Type(game, "wait 10");
            Assert.Equal(5f, agent.speed);
            Assert.Equal(0.2f, player.GetRateOfFire(), 3);

            Play.Type(game, "give 1 Shield", "wait 0.1");
            Assert.True(player.invincible);
            // While shielded, DamagePlayer returns true yet health stays at 10; after the shield,
            // timeToBeInvincible is 1.
            Assert.True(player.DamagePlayer(5));
            Assert.Equal(10, player.health);
            Play.Type(game, "wait 10");
            Assert.False(player.invincible);
            Assert.Equal(1f, player.timeToBeInvincible);

            // InvertedController inverts player 1's movement for 10 seconds.
            Play.Type(game, "give 1 InvertedController", "wait 0.1");
            Assert.True(Play.Player().GetComponent<PlayerController>().invertedMovement);
            Play.Type(game, "wait 10");
            Assert.False(Play.Player().GetComponent<PlayerController>().invertedMovement);
        }

        [Fact]
        public void AurasHealTheTeamSlowAndBurnOthersCreditedToTheOwner()
        {
            var game = Play.Quiet(Play.StartTwo("PlayArcade", "0.2"));
            Play.Player(0).GetComponent<Player>().health = 5;
            Play.Player(1).GetComponent<Player>().health = 5;
            // GainLife given to player 1 heals both players from 5 to 7 within 1.5 seconds; 9
            // seconds later the aura child is gone and player 1 is at the full 10.
            Play.Type(game, "give 1 GainLife", "wait 1.5");
            Assert.Equal(7, Play.Player(0).GetComponent<Player>().health);
            Assert.Equal(7, Play.Player(1).GetComponent<Player>().health);
            Play.Type(game, "wait 9");
            Assert.Null(Play.Player(0).GetComponentInChildren<GainLife>());
            Assert.Equal(10, Play.Player(0).GetComponent<Player>().health);

            Play.Player(0).GetComponent<Player>().health = 1000;
            GameObject enemy = Object.Instantiate(SpawnManager.instance.enemies[0], Play.Player(0).transform.position + new Vector3(0, 0, 2), Quaternion.identity);
            var controller = enemy.GetComponent<EnemyController>();
            // FreezeAura cuts the nearby enemy's speed from 3 to 0.75 and player 2's from 5 to 1,
            // so a second of stick moves player 2 about one unit; all speeds are back after the
            // further 12.5 seconds.
            Play.Type(game, "give 1 FreezeAura", "wait 0.2");
            Assert.Equal(0.75f, controller.speed);
            Assert.Equal(1, Play.Player(1).GetComponent<Player>().speed);
            float z = Play.Player(1).transform.position.z;
            Play.Type(game, "axis J_DS4_LeftVertical2 -1", "wait 1", "axis J_DS4_LeftVertical2 0");
            Assert.InRange(z - Play.Player(1).transform.position.z, 0.9f, 1.2f);
            Play.Type(game, "wait 12.5");
            Assert.Equal(3f, controller.speed);
            Assert.Equal(5, Play.Player(1).GetComponent<Player>().speed);
            Assert.Equal(5f, Play.Player(1).GetComponent<UnityEngine.AI.NavMeshAgent>().speed);

            enemy.transform.position = Play.Player(0).transform.position + new Vector3(0, 0, 2);
            // FireAura burns the enemy 2 units from player 1 down to health 2 within 1.3 seconds;
            // player 1's score gets one enemy hit and one friendly-fire entry.
            Play.Type(game, "give 1 FireAura", "wait 1.3");
            Assert.Equal(2, controller.health);
            Assert.Equal(1, ScoreManager.scoreList[1].GetEnemyHits());
            Assert.Equal(1, ScoreManager.scoreList[1].GetFriendlyFire());
        }

        [Fact]
        public void AHealingAuraPassesOverADeadTeammateAndHealsTheNextOne()
        {
            // Three players join; players 2 and 3 step left and right so each holds a different
            // character, all three ready, and player 1 starts.
            var game = Play.Quiet(Play.Start("call MainMenu.PlayArcade", "press DS4_Interact1", "press DS4_Interact2", "press DS4_Interact3",
                "axis J_DS4_LeftHorizontal2 -1", "axis J_DS4_LeftHorizontal2 0", "axis J_DS4_LeftHorizontal3 1", "axis J_DS4_LeftHorizontal3 0",
                "press DS4_Interact1", "press DS4_Interact2", "press DS4_Interact3", "press DS4_Interact1", "wait 0.2"));
            Play.Player(1).GetComponent<Player>().health = 0;
            Play.Player(2).GetComponent<Player>().health = 5;
            Play.Type(game, "give 1 GainLife", "wait 0.1");
            Play.Player(2).transform.position = Play.Player(0).transform.position + new Vector3(0, 0, 2);
            Play.Type(game, "wait 1.5");
            // Player 2 stays dead in DeathState, while player 3, moved next to player 1, is healed
            // from 5 to 7.
            Assert.IsType<DeathState>(Play.Player(1).GetComponent<PlayerController>().CurrentState);
            Assert.Equal(7, Play.Player(2).GetComponent<Player>().health);
        }

        [Fact]
        public void DropsFillTheUltimateThatIsUsedOnceAndEmptiesAfterTheDuration()
        {
            var game = Play.Quiet(Play.StartLevel());
            var player = Play.Player().GetComponent<Player>();
            // Starting at 8, one drop makes 9, shown as a fill of 0.9, so the bar is full at 10.
            player.UltimateResource = 8;
            DropAt(SpawnManager.instance.UltimateResource, Play.Player());
            Play.Type(game, "axis J_DS4_LeftHorizontal1 1", "wait 0.5", "axis J_DS4_LeftHorizontal1 0");
            Assert.Equal(9, player.UltimateResource);
            Assert.Contains("PlayerPanel1/Ult:  fill 0.9", game.Screen());

            DropAt(SpawnManager.instance.UltimateResource, Play.Player());
            // A second drop fills the bar and shows ULTIMATE READY both as floating text and on
            // the panel.
            string ready = Play.Type(game, "axis J_DS4_LeftHorizontal1 1", "wait 0.5", "axis J_DS4_LeftHorizontal1 0", "show");
            Assert.Contains("FloatingText(Clone): ULTIMATE READY", ready);
            Assert.Contains("PlayerPanel1/Ulti-Text: ULTIMATE READY", ready);

            // Holding the ultimate button uses it: the music switches, player 1 gets one FireAura
            // child, and the current pickup is tagged UltimateAttack.
            string used = Play.Type(game, "hold DS4_Ultimate1", "wait 0.2", "release DS4_Ultimate1", "show");
            Assert.Contains("FloatingText(Clone): ULTIMATE USED", used);
            Assert.Contains("sound: UltimateMusic", used);
            Assert.DoesNotContain("sound: ArcadeMusic", used);
            Assert.Single(Play.Player().GetComponentsInChildren<FireAura>());
            Assert.Equal("UltimateAttack", player.currentPickUp.tag);

            DropAt(SpawnManager.instance.UltimateResource, Play.Player());
            // A drop collected while the ultimate runs does not bring the ready text back.
            string gained = Play.Type(game, "axis J_DS4_LeftHorizontal1 1", "wait 0.5", "axis J_DS4_LeftHorizontal1 0", "show");
            Assert.DoesNotContain("Ulti-Text", gained);

            // After the 10-second duration the resource is 0, the bar is empty and the arcade
            // music plays again.
            string after = Play.Type(game, "wait 10", "show");
            Assert.Equal(0, player.UltimateResource);
            Assert.Contains("PlayerPanel1/Ult:  fill 0", after);
            Assert.Contains("sound: ArcadeMusic", after);
            Assert.DoesNotContain("sound: UltimateMusic", after);
        }

        [Fact]
        public void ADropOnAKillStreakGivesTwoPoints()
        {
            var game = Play.Quiet(Play.StartLevel());
            // During a kill streak one drop adds 2 instead of 1, so UltimateResource ends at 2.
            for (int i = 0; i < 5; i++) Play.Player().GetComponent<KillStreakScript>().AddKillInRow();
            DropAt(SpawnManager.instance.UltimateResource, Play.Player());
            Play.Type(game, "axis J_DS4_LeftHorizontal1 1", "wait 0.5", "axis J_DS4_LeftHorizontal1 0");
            Assert.Equal(2, Play.Player().GetComponent<Player>().UltimateResource);
        }
    }
}
