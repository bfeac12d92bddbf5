/*
 * Checks the main menu: moving the selection shows only the selected mode's info panel, the mode
 * buttons load their scenes, and the settings calls reach Screen, QualitySettings and the mixer.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MainMenuTests
    {
        [Fact]
        public void StickSelectsArcadeAndTheInfoPanelsFollowTheSelection()
        {
            var game = Play.Start();
            Assert.DoesNotContain("ArcadeInfo", game.Screen());

            // Pushing the vertical stick selects arcade and shows its info panel alone.
            string arcade = Play.Type(game, "axis J_DS4_Vertical_All 1", "show");
            Assert.Contains("Canvas/ArcadeInfo", arcade);
            Assert.DoesNotContain("DeathmatchInfo", arcade);

            string deathmatch = Play.Type(game, "call EventSystem.SetSelectedGameObject DeathmatchButton", "show");
            Assert.Contains("Canvas/DeathmatchInfo", deathmatch);
            Assert.DoesNotContain("ArcadeInfo", deathmatch);

            // Selecting the quit button shows no info panel at all.
            string none = Play.Type(game, "call EventSystem.SetSelectedGameObject QuitButton", "show");
            Assert.DoesNotContain("Info:", none);
        }

        /// <summary>
        /// Arcade goes through the Bootstrap scene, while versus opens Lobby_PVP directly.
        /// </summary>
        [Theory]
        [InlineData("PlayArcade", "== Bootstrap ==")]
        [InlineData("PlayDeathmatch", "== Lobby_PVP ==")]
        public void ModeButtonsLoadTheirLobby(string button, string scene)
        {
            var game = Play.Start("call MainMenu." + button);
            Assert.StartsWith(scene, game.Screen());
        }

        [Fact]
        public void SettingsListResolutionsAndReachScreenQualityAndMixer()
        {
            var game = Play.Start();
            // The label comes from the current resolution, 1920 X 1080 at 60 hz, the third entry
            // in Screen.resolutions.
            Assert.Contains("Resolution/Label: 1920 X 1080 - 60 hz", game.Screen());

            // SetResolution 0 picks the first listed mode, 1280 wide, and the other calls set
            // fullscreen, quality level 2 and the mixer's volume value to -20.
            Play.Type(game, "call MenuSettings.SetResolution 0", "call MenuSettings.SetFullscreen false",
                "call MenuSettings.SetGraphicsQuality 2", "call MenuSettings.SetVolume -20");
            Assert.Equal(1280, Screen.currentResolution.width);
            Assert.False(Screen.fullScreen);
            Assert.Equal(2, QualitySettings.level);
            Assert.Equal(-20f, Host.Scenes.Mixer.values["volume"]);
        }
    }
}
