/*
 * Per-player statistics. The Add methods raise counters one at a time and getters read them back,
 * with a running total floored at zero and PVP figures derived from friendly kills and deaths.
 * Shot accuracy depends on GameManager's current mode.
 */
using UnityEngine;

public class Score
{
    private int totalScore;
    private int enemyHits;
    private int friendlyFire;
    private int kills;
    private int deaths;
    private int revives;
    private int friendlyKills;
    private int pickups;
    private int shotsFired;
    private int pvpScore;

    private float shotAccuracy;
    private float kd;

    public Score()
    {
    }

    public int GetTotalScore()
    {
        return totalScore;
    }

    public int GetEnemyHits()
    {
        return enemyHits;
    }

    public int GetFriendlyFire()
    {
        return friendlyFire;
    }
    public int GetKills()
    {
        return kills;
    }

    public int GetDeaths()
    {
        return deaths;
    }

    public int GetRevives()
    {
        return revives;
    }

    public int GetFriendlyKills()
    {
        return friendlyKills;
    }

    public int GetPickups()
    {
        return pickups;
    }

    public int GetShotsFired()
    {
        return shotsFired;
    }

    /// <summary>
    /// Example: 5 friendly kills and 2 deaths give 3. The result can be negative.
    /// </summary>
    public int GetPvpScore()
    {
        return friendlyKills - deaths;
    }

    public float GetPvpKD()
    {
        // Zero deaths returns the kill count itself instead of dividing: 3 kills and 0 deaths give
        // 3, while 3 and 2 give 1.5.
        return deaths == 0 ? friendlyKills : (float)friendlyKills / deaths;
    }

    public float GetShotAccuracy()
    {
        float accuracy = 0;
        if (shotsFired == 0)
        {
            accuracy = 0;
        }
        else
        {
            // Pressent accuracy in a procentage depending on the Gamemode Arcade or PVP 
            switch (GameManager.instance.GetGameMode())
            {
                case GameManager.GameMode.Arcade:
                    // Arcade counts enemy hits and PVP counts friendly fire; 7 of 9 shots gives
                    // 77.8, rounded to 78. Any other mode leaves the value at 0.
                    accuracy = Mathf.Round(((float)enemyHits / shotsFired) * 100);
                    break;
                case GameManager.GameMode.PVP:
                    accuracy = Mathf.Round(((float)friendlyFire / shotsFired) * 100);
                    break;
            }

        }

        // Also stores the result in shotAccuracy.
        return shotAccuracy = accuracy;
    }

    /// <summary>
    /// Adds to the total rather than replacing it, and floors it at zero: 2 plus -5 gives 0, not
    /// -3.
    /// </summary>
    public void SetTotalScore(int score)
    {
        totalScore += score;
        if (totalScore < 0)
        {
            totalScore = 0;
        }
    }

    public void AddEnemyHits()
    {
        enemyHits++;
    }

    public void AddFriendlyFire()
    {
        friendlyFire++;
    }

    public void AddFriendlyKills()
    {
        friendlyKills++;
    }
    public void AddKills()
    {
        kills++;
    }

    public void AddDeath()
    {
        deaths++;
    }

    public void AddRevives()
    {
        revives++;
    }

    public void AddPickup()
    {
        pickups++;
    }

    public void AddShotsFired()
    {
        shotsFired++;
    }

    public override string ToString()
    {

        // Calls GetShotAccuracy, so it reads GameManager whenever any shot has been fired.
        return "Score :" + totalScore + "\nKills :" + kills + "\nEnemyhits: " + enemyHits + "\nFriendlyFire: " + friendlyFire + "\nFriendlykills: " + friendlyKills + "\nDeaths: " + deaths + "\nRevives: " + revives + "\nPickups: " + pickups + "\nShotsfired: " + shotsFired + "\nShotaccuracy: " + GetShotAccuracy() + " %";
    }
}
