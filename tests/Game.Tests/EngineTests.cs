using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The stand-in engine's frames, coroutines and triggers, seen through the scripts.</summary>
    public class EngineTests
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

            Play.Type(game, "wait 9");
            streak.AddKillInRow();
            Play.Type(game, "wait 9.5");
            Assert.True(streak.GetKillStreak());
            Play.Type(game, "wait 1");
            Assert.False(streak.GetKillStreak());
        }

        [Fact]
        public void WalkingIntoAPickupHandsThePlayerAnItem()
        {
            var game = Play.StartLevel();
            GameObject player = GameManager.instance.players[0];
            Object.Instantiate(SpawnManager.instance.PickUp, player.transform.position + new Vector3(3, 0, 0), Quaternion.identity);
            Play.Type(game, "axis J_DS4_LeftHorizontal1 1", "wait 0.5", "axis J_DS4_LeftHorizontal1 0");
            Assert.NotNull(player.GetComponent<Player>().currentPickUp);
            Assert.Equal(1, ScoreManager.scoreList[1].GetPickups());
            Assert.Empty(GameObject.FindGameObjectsWithTag("Pickup"));
        }

        [Fact]
        public void DestroyedObjectsCompareNullAndInstantiateRemapsInnerReferences()
        {
            Play.StartLevel();
            GameObject player = GameManager.instance.players[0];
            Assert.Equal(player.transform.Find("InteractText").gameObject,
                player.GetComponentInChildren<ReviveAreaScript>().interactText);
            Assert.NotEqual(Host.Prefabs.Players[0].GetComponent<Player>().StartWeapon, player.GetComponent<Player>().StartWeapon);

            Object.Destroy(player);
            Assert.True(player);
            Play.Type(Play.Start(), "wait 0.1");
            Assert.True(player == null);
        }
    }
}
