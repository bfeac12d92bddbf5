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

        /// <summary>Gamepads 1 and 2 join the lobby behind the main-menu button and get ready on different characters.</summary>
        public static Host.Game JoinTwo(string menuButton)
        {
            return Start("call MainMenu." + menuButton, "press DS4_Interact1", "press DS4_Interact2", "press DS4_Interact1",
                "axis J_DS4_LeftHorizontal2 -1", "axis J_DS4_LeftHorizontal2 0", "press DS4_Interact2");
        }

        /// <summary>Two players join, start the game and it runs for the given seconds.</summary>
        public static Host.Game StartTwo(string menuButton, string seconds)
        {
            Host.Game game = JoinTwo(menuButton);
            Type(game, "press DS4_Interact1", "wait " + seconds);
            return game;
        }

        /// <summary>Player number index + 1.</summary>
        public static GameObject Player(int index = 0) { return GameManager.instance.players[index]; }

        /// <summary>No enemy waves or pickup drops, so a test sees only what it places.</summary>
        public static Host.Game Quiet(Host.Game game)
        {
            SpawnManager.instance.enabled = false;
            return game;
        }

        public static string Type(Host.Game game, params string[] lines)
        {
            string output = "";
            foreach (string line in lines) output += game.Run(line);
            return output;
        }

        /// <summary>Types the lines and returns what the game wrote to the console meanwhile.</summary>
        public static string Logged(Host.Game game, params string[] lines)
        {
            var log = new System.IO.StringWriter();
            System.IO.TextWriter console = System.Console.Out;
            System.Console.SetOut(log);
            try { Type(game, lines); }
            finally { System.Console.SetOut(console); }
            return log.ToString();
        }
    }
}
