using UnityEngine;
using TMPro;

public class HighScore : MonoBehaviour
{
    public GameObject arcadePlayerScoreEntryPrefab;
    public GameObject pvpPlayerScoreEntryPrefab;
    private ScoreManager scoreManager;
    private int lastChangeCounter;

    /// <summary>
    /// Player numbers start at 1, so player N uses index N minus 1. This only supports players 1 to
    /// 4.
    /// </summary>
    private Color[] playerColors = new Color[] { Color.red, Color.blue, Color.green, Color.yellow };

    private void Start()
    {
        scoreManager = ScoreManager.instance;
        lastChangeCounter = 0; // Sets the starting count to 0 so the scoreboard doesnt changed when no changes is made.
    }

    public void Update()
    {
        if (scoreManager == null)
        {
            Debug.Log("There is no ScoreManager in scene");
            return;
        }

        // The board is rebuilt only when ScoreManager's change counter moves.
        if (scoreManager.GetChangeCounter() == lastChangeCounter) // Checks if changes has occured in scoremanager. Fixes problem with duplicate entries being added. 
        {
            return;
        }
        else
        {
            lastChangeCounter = scoreManager.GetChangeCounter(); // Sets new count for next check
        }

        // Finds the children of the scoreboard so it can be destroyed and rebuild with the new player scores.
        while (transform.childCount > 0)
        {
            Transform child = transform.GetChild(0);
            child.SetParent(null);
            Destroy(child.gameObject);
        }



        // Any mode other than Arcade or PVP leaves the board empty.
        switch (GameManager.instance.GetGameMode())
        {
            case GameManager.GameMode.Arcade:
                CreateArcadeScoreboard();
                break;
            case GameManager.GameMode.PVP:
                CreatePVPScoreboard();
                break;
        }
    }

    private void CreatePVPScoreboard()
    {
        int[] players = scoreManager.GetPlayers(); // Loads the players from Score manager.

        foreach (int player in players) // Loops through the list for each player.
        {
            GameObject newPlayerEntry = Instantiate(pvpPlayerScoreEntryPrefab); // Creates an empty entry for the specific player.

            // Passing false keeps the prefab's layout values rather than its world position under
            // the UI parent.
            newPlayerEntry.transform.SetParent(transform, false); // defines the entry in the prefab.

            TextMeshProUGUI playerNumber = newPlayerEntry.transform.Find("Player").GetComponent<TextMeshProUGUI>(); // Finds player colume and sets the player number.
            playerNumber.text = "P" + player;
            playerNumber.color = playerColors[player - 1]; // The color is set the same as the player color.

            // scoreList is indexed by player number, not by array position.
            newPlayerEntry.transform.Find("Score").GetComponent<TextMeshProUGUI>().text = ScoreManager.scoreList[player].GetPvpScore().ToString(); // Displaying the specific colume information.
            newPlayerEntry.transform.Find("Kills").GetComponent<TextMeshProUGUI>().text = ScoreManager.scoreList[player].GetFriendlyKills().ToString();
            newPlayerEntry.transform.Find("Deaths").GetComponent<TextMeshProUGUI>().text = ScoreManager.scoreList[player].GetDeaths().ToString();
            // The kill-to-death ratio is shown with one decimal place.
            newPlayerEntry.transform.Find("KD").GetComponent<TextMeshProUGUI>().text = ScoreManager.scoreList[player].GetPvpKD().ToString("F1");
            newPlayerEntry.transform.Find("Shots").GetComponent<TextMeshProUGUI>().text = ScoreManager.scoreList[player].GetShotsFired().ToString();
            newPlayerEntry.transform.Find("Accuracy").GetComponent<TextMeshProUGUI>().text = ScoreManager.scoreList[player].GetShotAccuracy().ToString() + " %";
       
            
        }
    }

    private void CreateArcadeScoreboard()
    {
        int[] players = scoreManager.GetPlayers();

        foreach (int player in players)
        {
            GameObject newPlayerEntry = Instantiate(arcadePlayerScoreEntryPrefab);
            newPlayerEntry.transform.SetParent(transform, false);

            TextMeshProUGUI playerNumber = newPlayerEntry.transform.Find("Player").GetComponent<TextMeshProUGUI>();
            playerNumber.text = "P" + player;
            playerNumber.color = playerColors[player - 1];

            newPlayerEntry.transform.Find("Score").GetComponent<TextMeshProUGUI>().text = ScoreManager.scoreList[player].GetTotalScore().ToString();
            newPlayerEntry.transform.Find("Kills").GetComponent<TextMeshProUGUI>().text = ScoreManager.scoreList[player].GetKills().ToString();
            newPlayerEntry.transform.Find("Deaths").GetComponent<TextMeshProUGUI>().text = ScoreManager.scoreList[player].GetDeaths().ToString();
            newPlayerEntry.transform.Find("Revives").GetComponent<TextMeshProUGUI>().text = ScoreManager.scoreList[player].GetRevives().ToString();
            newPlayerEntry.transform.Find("Shots").GetComponent<TextMeshProUGUI>().text = ScoreManager.scoreList[player].GetShotsFired().ToString();
            newPlayerEntry.transform.Find("Accuracy").GetComponent<TextMeshProUGUI>().text = ScoreManager.scoreList[player].GetShotAccuracy().ToString() + " %";
            newPlayerEntry.transform.Find("Friendlykills").GetComponent<TextMeshProUGUI>().text = ScoreManager.scoreList[player].GetFriendlyKills().ToString();
        }
    }
}
