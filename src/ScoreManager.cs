using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Static dictionaries outlive the scene and the instance; a player key must be in scoreList before
/// any Add call counts.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    public static ScoreManager instance;

    // Holds the players and their scores
    [Header("Arcade")] public static Dictionary<int, Score> scoreList = new Dictionary<int, Score>();

    // Holds the players stocks
    [Header("PVP")] public static Dictionary<int, int> playerStocks = new Dictionary<int, int>();
    public static Dictionary<int, int> timeModeScore = new Dictionary<int, int>();

    // Only for game optimization
    private int changeCounter;

    private void Awake()
    {
        // The last instance to wake replaces any earlier one.
        instance = this;
    }

    /// <summary>
    /// Every scored event bumps changeCounter, whichever mode handles it.
    /// </summary>
    private void AddScoreToPlayer(int player, int score)
    {
        switch (GameManager.instance.GetGameMode())
        {
            case GameManager.GameMode.Arcade:
                AddScoreToPlayerArcade(player, score);
                break;
            case GameManager.GameMode.PVP:
                AddScoreToPlayerPVP(player);
                break;
        }
        AddToChangeCounter();
    }

    private void AddScoreToPlayerArcade(int player, int score)
    {
        if (scoreList.ContainsKey(player))
        {
            // An active kill streak doubles the delta, including penalties, so -1 becomes -2.
            if (CheckIfPlayerHasKillstreak(player))
            {
                score = score * 2;
            }
            scoreList[player].SetTotalScore(score);
            UIManager.instance.ChangeTextInPlayerSlot("Score", scoreList[player].GetTotalScore(), player);
        }
    }

    //Calculate the amount of stocks left on every player and overwrite your current amount
    private void AddScoreToPlayerPVP(int player)
    {
        switch (GameManager.instance.rules)
        {
            case GameManager.RoundRules.Stock:
                // Remaining stocks are recomputed from total deaths each time, not decremented, so
                // repeated calls give the same result.
                int stocks = GameManager_PVP.stocks - scoreList[player].GetDeaths();
                playerStocks[player] = stocks;
                UIManager.instance.SetPlayerStocks("Stocks", stocks, player);
                // The entry was just written above, so this check is always true.
                if (playerStocks.ContainsKey(player))
                {
                    playerStocks[player] = stocks;
                }
                break;
            case GameManager.RoundRules.Time:
                // Time rules store the friendly-kills-minus-deaths score; scoreList[player] must
                // exist or this throws.
                timeModeScore[player] = scoreList[player].GetPvpScore();
                break;
        }

    }

    // Add to the kill amount of a player
    public void AddKillToPlayer(int player)
    {

        if (scoreList.ContainsKey(player))
        {
            scoreList[player].AddKills();
            AddToChangeCounter();
        }

    }

    // Add to the death amount of a player
    public void AddDeathToPlayer(int player)
    {
        if (scoreList.ContainsKey(player))
        {
            scoreList[player].AddDeath();
            // In versus the -1 is ignored; the death already counted drives stocks or time score.
            AddScoreToPlayer(player, -1);
        }
    }

    // Add to the revive amount of a player
    public void AddReviveToPlayer(int player)
    {
        if (scoreList.ContainsKey(player))
        {
            scoreList[player].AddRevives();
            AddScoreToPlayer(player, 1);
        }
    }

    // Add to the friendlyfire amount of a player
    public void AddFriendlyFire(int player)
    {
        if (scoreList.ContainsKey(player))
        {
            scoreList[player].AddFriendlyFire();
            AddToChangeCounter();
        }
    }

    // Add to the friendlykills amount of a player
    public void AddFriendyKillToPlayer(int player)
    {
        if (scoreList.ContainsKey(player))
        {
            scoreList[player].AddFriendlyKills();
            AddScoreToPlayer(player, -1);
        }
    }

    // Add to the pickup amount of a player
    public void AddPickupToPlayer(int player)
    {
        if (scoreList.ContainsKey(player))
        {
            scoreList[player].AddPickup();
            AddScoreToPlayer(player, 1);
        }
    }

    // Add to the enemyhits amount of a player
    public void AddHitToEnemy(int player)
    {
        if (scoreList.ContainsKey(player))
        {
            scoreList[player].AddEnemyHits();
            AddScoreToPlayer(player, 1);
        }
    }

    // Add to the shotsfired amount of a player
    public void AddShotsFired(int player)
    {
        if (scoreList.ContainsKey(player))
        {
            scoreList[player].AddShotsFired();
            AddToChangeCounter();
        }
    }

    // Sorts all registrated players dependent on their ID numbers
    public int[] GetPlayers()
    {
        List<int> sortedPlayers = new List<int>();

        foreach (var item in scoreList)
        {
            sortedPlayers.Add(item.Key);
        }
        // Keys are sorted ascending so callers get a stable player order, e.g. {3,1,2} becomes
        // [1,2,3].
        sortedPlayers.Sort();

        return sortedPlayers.ToArray();
    }

    // Used for optimzation to old UI methods
    public int GetChangeCounter()
    {
        return changeCounter;
    }

    public Dictionary<int, int> GetTimeModeScore()
    {
        return timeModeScore;
    }

    private bool CheckIfPlayerHasKillstreak(int player)
    {
        bool hasKS = false;

        // A player without a live GameObject never gets the streak bonus.
        GameObject curPlayer = GameManager.instance.GetPlayerBasedOnPlayerNumber(player);

        if (curPlayer != null)
        {
            // Throws if the player object lacks KillStreakScript.
            if (curPlayer.gameObject.GetComponent<KillStreakScript>().GetKillStreak())
            {
                hasKS = true;
            }
        }

        return hasKS;
    }

    private void AddToChangeCounter()
    {
        changeCounter++;
    }
}
