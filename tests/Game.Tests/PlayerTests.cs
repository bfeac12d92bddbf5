/*
 * Drives a two-player arcade game through typed commands and checks health, revival, movement,
 * aiming and crate pushing by asserting on components, score records and the screen text that
 * "show" returns. Every test begins through StartTwoPlayers, and Play.Start clears the static
 * score tables first, so all counts start at zero.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlayerTests
    {
        /// <summary>
        /// Two players, 0.2 seconds of play, then the spawner is switched off so only the objects
        /// placed by a test take part.
        /// </summary>
        static Host.Game StartTwoPlayers()
        {
            var game = Play.StartTwo("PlayArcade", "0.2");
            SpawnManager.instance.enabled = false;
            return game;
        }


        [Fact]
        public void ADownedPlayerIsRevivedByATeammateHoldingInteract()
        {
            var game = StartTwoPlayers();
            // A 10-point hit downs player 2, and player 1 is put 1.5 units away, close enough for
            // the revive prompt to appear.
            Play.Player(1).GetComponent<Player>().DamagePlayer(10);
            Play.Player(0).transform.position = Play.Player(1).transform.position + new Vector3(1.5f, 0, 0);
            string down = Play.Type(game, "wait 0.1", "show");
            Assert.IsType<DeathState>(Play.Player(1).GetComponent<PlayerController>().CurrentState);
            Assert.Contains("Medic(Clone)/InteractText: Hold (X) to Revive", down);
            // Score records are keyed by player number, so index 2 is player 2.
            Assert.Equal(1, ScoreManager.scoreList[2].GetDeaths());

            // A one-second hold is too short, so player 2 is still down and the helper stays in
            // NormalState.
            Play.Type(game, "hold DS4_Interact1", "wait 1", "release DS4_Interact1", "wait 0.1");
            Assert.IsType<DeathState>(Play.Player(1).GetComponent<PlayerController>().CurrentState);
            Assert.IsType<NormalState>(Play.Player(0).GetComponent<PlayerController>().CurrentState);

            // A 2.2-second hold revives player 2 with 10 health and credits player 1 with the
            // revive.
            string revived = Play.Type(game, "hold DS4_Interact1", "wait 2.2", "release DS4_Interact1", "wait 0.1", "show");
            Assert.IsType<NormalState>(Play.Player(1).GetComponent<PlayerController>().CurrentState);
            Assert.Equal(10, Play.Player(1).GetComponent<Player>().health);
            Assert.Equal(1, ScoreManager.scoreList[1].GetRevives());
            Assert.DoesNotContain("Medic(Clone)/HealthBar", revived);
        }

        [Fact]
        public void AHitHurtsOnceWhileInvincibleAndZeroOrBelowIsDeath()
        {
            var game = StartTwoPlayers();
            var player = Play.Player(0).GetComponent<Player>();
            // Both hits return true, yet health ends at 7, not 4, because the second lands during
            // the invincibility the first one starts; 7 of 10 shows as fill 0.7.
            Assert.True(player.DamagePlayer(3));
            Assert.True(player.DamagePlayer(3));
            string hurt = Play.Type(game, "wait 0.05", "show");
            Assert.Equal(7, player.health);
            Assert.Contains("Canvas/PlayerPanel1/HP:  fill 0.7", hurt);
            Assert.Equal(Host.Build.Material("SoldierTransparent"), player.skinnedMeshRenderer.material);

            // After 1.1 seconds the normal material is back, so a 9-point hit lands: 7 - 9 = -2,
            // the call returns false and the player enters DeathState.
            Play.Type(game, "wait 1.05");
            Assert.Equal(Host.Build.Material("Soldier"), player.skinnedMeshRenderer.material);
            Assert.False(player.DamagePlayer(9));
            Assert.Equal(-2, player.health);
            Play.Type(game, "wait 0.1");
            Assert.IsType<DeathState>(Play.Player(0).GetComponent<PlayerController>().CurrentState);
            Assert.False(Play.Player(0).transform.Find("SpawnPoint/CrossHair").gameObject.activeSelf);
        }

        [Fact]
        public void TheStickMovesThePlayerAtTheAgentSpeedAndInvertedMovementReversesIt()
        {
            var game = StartTwoPlayers();
            float x = Play.Player(0).transform.position.x;
            // Full stick for one second moves about 5 units, matching the speed of 5 checked
            // below.
            Play.Type(game, "axis J_DS4_LeftHorizontal1 1", "wait 1", "axis J_DS4_LeftHorizontal1 0");
            Assert.InRange(Play.Player(0).transform.position.x - x, 4.8f, 5.3f);

            Play.Player(0).GetComponent<PlayerController>().invertedMovement = true;
            x = Play.Player(0).transform.position.x;
            Play.Type(game, "axis J_DS4_LeftHorizontal1 1", "wait 1", "axis J_DS4_LeftHorizontal1 0");
            Assert.InRange(x - Play.Player(0).transform.position.x, 4.8f, 5.3f);

            // A right-stick value of 0.2 does not turn the player, while full right for one second
            // turns it to 90 degrees.
            Play.Type(game, "axis J_DS4_RightHorizontal1 0.2", "wait 0.5");
            Assert.InRange(Play.Player(0).transform.eulerAngles.y, -0.5f, 0.5f);
            Play.Type(game, "axis J_DS4_RightHorizontal1 1", "wait 1", "axis J_DS4_RightHorizontal1 0");
            Assert.InRange(Play.Player(0).transform.eulerAngles.y, 89f, 91f);

            var player = Play.Player(0).GetComponent<Player>();
            // Slow drops speed from 5 to 4 for about two seconds.
            player.Slow();
            Assert.Equal(4, player.speed);
            Play.Type(game, "wait 2.1");
            Assert.Equal(5, player.speed);
        }

        [Fact]
        public void FacingACrateOffersAPushAndHoldingInteractPushesIt()
        {
            var game = StartTwoPlayers();
            // objectsToSpawn[0] is the crate, placed 1.8 units ahead of player 1 along z.
            GameObject crate = Object.Instantiate(SpawnManager.instance.objectsToSpawn[0], Play.Player(0).transform.position + new Vector3(0, 0, 1.8f), Quaternion.identity);
            string offered = Play.Type(game, "wait 0.1", "show");
            Assert.Contains("Soldier(Clone)/InteractText: Hold (X) to Push", offered);

            Play.Type(game, "hold DS4_Interact1", "wait 0.1");
            Assert.True(crate.GetComponent<Moveable>().beingPushed);
            Assert.False(crate.GetComponent<Rigidbody>().isKinematic);
            float z = crate.transform.position.z;
            // One second of forward push moves the crate 4 to 5.5 units, and it stays at least 1.5
            // units ahead of the player.
            Play.Type(game, "axis J_DS4_LeftVertical1 1", "wait 1");
            Assert.InRange(crate.transform.position.z - z, 4f, 5.5f);
            Assert.True(crate.transform.position.z - Play.Player(0).transform.position.z >= 1.5f);

            // Turning toward a wall placed 1.5 units to the right ends the push and removes the
            // prompt, even though interact is still held.
            var wall = new GameObject("Wall") { tag = "Wall" };
            wall.AddComponent<BoxCollider>().size = new Vector3(0.5f, 4, 4);
            wall.transform.position = Play.Player(0).transform.position + new Vector3(1.5f, 1, 0);
            string turned = Play.Type(game, "axis J_DS4_LeftVertical1 0", "axis J_DS4_RightHorizontal1 1", "wait 1", "axis J_DS4_RightHorizontal1 0", "show");
            Assert.False(crate.GetComponent<Moveable>().beingPushed);
            Assert.DoesNotContain("Hold (X) to Push", turned);

            // On release the crate turns kinematic again and no longer moves.
            Play.Type(game, "release DS4_Interact1", "wait 0.1");
            Assert.False(crate.GetComponent<Moveable>().beingPushed);
            Assert.True(crate.GetComponent<Rigidbody>().isKinematic);
            z = crate.transform.position.z;
            Play.Type(game, "wait 1");
            Assert.Equal(z, crate.transform.position.z);
        }
    }
}
