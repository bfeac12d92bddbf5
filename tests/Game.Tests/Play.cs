using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts the example afresh, as a player starts the program, and types into it.</summary>
    public static class Play
    {
        public static Host.Game Start(params string[] lines)
        {
            Engine.Reset();
            Random.InitState(7);
            ScoreManager.scoreList.Clear();
            ScoreManager.playerStocks.Clear();
            ScoreManager.timeModeScore.Clear();
            var game = new Host.Game();
            Type(game, lines);
            return game;
        }

        /// <summary>One player joins the arcade lobby, gets ready and starts the first level.</summary>
        public static Host.Game StartLevel()
        {
            return Start("call MainMenu.PlayArcade", "press DS4_Interact1", "press DS4_Interact1", "press DS4_Interact1", "wait 0.2");
        }

        public static string Type(Host.Game game, params string[] lines)
        {
            string output = "";
            foreach (string line in lines) output += game.Run(line);
            return output;
        }
    }
}
