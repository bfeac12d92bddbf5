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

        public static string Type(Host.Game game, params string[] lines)
        {
            string output = "";
            foreach (string line in lines) output += game.Run(line);
            return output;
        }
    }
}
