/*
 * Keeps one persistent game manager per run that owns the roster of player objects, their lookups,
 * and the scene, pause and restart flow shared by the arcade and PVP modes. Players are built from
 * prefabs in AddPlayer and kept inactive across scene loads. ActivatePlayers then places and shows
 * them once the play scene is up. Each frame the subclasses poll CheckPause, CheckRestart and the
 * alive check, which drive PausGame, RestartGame and the mode's GameOver. SceneNames is read by
 * position: entry 0 turns pause and the alive check off, entry 1 is the play scene, and entry 2 is
 * loaded after every active object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public abstract class GameManager : MonoBehaviour {

    //Instansiates the instance
    public static GameManager instance = null;

    [Header("Level")]
    //The level you are on
    public int Level;
    /// <summary>
    /// Compared against SpawnManager's enemy total to finish an arcade level, and reset to 0 by the
    /// arcade InitiateNextLevel.
    /// </summary>
    public int numberofKilledEnemies = 0;

    [Header("Players")]
    //playerprefabs
    public GameObject[] playerPrefab;
    /// <summary>
    /// Every joined player object, in join order; ActivatePlayers pairs entry i with spawn point i.
    /// </summary>
    public List<GameObject> players;

    protected GameObject[] playerSpawnPoints;
    /// <summary>
    /// Players counted as in play, filled and pruned by the mode's AddAndRemoveActivePlayers; the
    /// alive and last-player checks read its count.
    /// </summary>
    public List<GameObject> activePlayers;

    [HideInInspector] public bool StartWithOutLobby = false;


    public int numberOfPlayers = 2;

    protected GameMode gameMode;

    public RoundRules rules;

    public List<string> SceneNames;

    protected bool isRunning;
    protected bool paused;
    /// <summary>
    /// Subclasses subscribe OnSceneLoaded only while this is 0, then increment it in Start.
    /// </summary>
    protected int loadSceneCounter = 0;

    /// <summary>
    /// PVP adds ToggleRules to this and invokes it from Start.
    /// </summary>
    public AddGameModeSpecificMethod extraMethod;

    public ParticleSystem spawnEffect;

    /// <summary>
    /// Only the first manager claims the singleton. A later copy skips the setup and is destroyed.
    /// </summary>
    protected virtual void Initialize()
    {
        //Checks if there is some instansiate, if not, it makes an instance of itself
        if (instance == null)
        {
            //the timescale is always keep at 1
            Time.timeScale = 1;

            // Set before DontDestroyOnLoad, so any later manager sees the claim in its own Awake
            // and destroys itself.
            instance = this;

            //removes the need to return to the lobby before playing again.
            DontDestroyOnLoad(this);

            //Checks what level we are on, if it is the first run it sets the level to 1
            if (Level == 0)
            {
                // Any nonzero Level is kept as it is; only 0 is raised to 1.
                Level = 1;
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    protected abstract void OnSceneLoaded(Scene scene, LoadSceneMode mode);

    public void Awake()
    {
        Initialize();
    }

    public enum GameMode { Arcade, PVP };

    /// <summary>
    /// The sprite in the player's UI slot picks the prefab, by matching it against each prefab's
    /// playerSprite. The new player starts inactive and survives scene loads, so it waits until
    /// ActivatePlayers positions and shows it. A score entry keyed by playerNumber is made at the
    /// same time.
    /// </summary>
    public void AddPlayer(int controller, int playerNumber)
    {

        Sprite current = UIManager.instance.GetSpriteInSlot(playerNumber);
        UIManager.instance.ChangePlayerSprite(playerNumber, current);

        GameObject prefab = GetPlayerPrefab(current);

        if (prefab != null) {
            GameObject player = Instantiate(prefab);
            player.GetComponent<Player>().gamepadNumber = controller;
            player.GetComponent<Player>().playerNumber = playerNumber;
            players.Add(player);
        
            player.SetActive(false);

            ScoreManager.scoreList.Add(playerNumber, new Score());
            UIManager.instance.AssignSpriteToPlayerStocks(playerNumber, current);

            DontDestroyOnLoad(player);
        }
        else
        {
            Debug.Log("Object you want to instantiate is null. Probably the sprite that is wrong");
        }
    }

    public void RemovePlayer(int index, int id)
    {
        // Looks the player up by playerNumber (id); index only appears in this log. The player
        // leaves both lists, is destroyed, and its score entry under the same id is dropped.
        Debug.Log("Destroyed" + index + " , " + id);

        GameObject playerToRemove = null;
        for (int i = 0; i < players.Count; i ++) {
            if (id == players[i].GetComponent<Player>().playerNumber) {
                playerToRemove = players[i];
            }
        }

        if (playerToRemove != null)
        {
            activePlayers.Remove(playerToRemove);
            players.Remove(playerToRemove);
            Destroy(playerToRemove);

            ScoreManager.scoreList.Remove(id);
        }
        else {
            Debug.Log("Could not find player, something i wrong with the id you are passing");
        }
      
    }

    public GameObject GetPlayerBasedOnPlayerNumber(int playerNumber) {
        // Scans every player without stopping early, so if two share a number the last one in the
        // list is returned; null when none match.
        GameObject playerToReturn = null;

        for (int i = 0; i < players.Count; i ++) {
            if (players[i].GetComponent<Player>().playerNumber == playerNumber)
            {
                playerToReturn = players[i];
            }
        }

        return playerToReturn;
    }

    public GameObject GetPlayerBasedOnControllerNumber(int controller)
    {
        // Same scan by gamepadNumber: the last match wins, and null is returned when none match.
        GameObject playerToReturn = null;

        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].GetComponent<Player>().gamepadNumber == controller)
            {
                playerToReturn = players[i];
            }
        }

        return playerToReturn;
    }

    public IdAndController GetPlayerNumberAndController(int controller) {
        // When no player uses the controller, the fields keep the values new
        // IdAndController(0,0,0) gave them. index is the player's position in players.
        IdAndController idAndController = new IdAndController(0,0,0);

        for (int i = 0; i < players.Count; i++)
        {
            if (controller == players[i].GetComponent<Player>().gamepadNumber)
            {
                idAndController.id = players[i].GetComponent<Player>().playerNumber;
                idAndController.controller = players[i].GetComponent<Player>().gamepadNumber;
                idAndController.index = i;
            }
        }

        return idAndController;
    }

    //This methoed find the playerprefab based on the played sprite
    GameObject GetPlayerPrefab(Sprite sprite)
    {
        GameObject playerToReturn = null;

        // Returns the last prefab whose playerSprite equals the sprite, or null, which AddPlayer
        // logs and skips.
        for (int i = 0; i < playerPrefab.Length; i++)
        {
            if (sprite == playerPrefab[i].GetComponent<Player>().playerSprite)
            {
                playerToReturn = playerPrefab[i];
            }
        }
        return playerToReturn;
    }


    protected virtual void AddAndRemoveActivePlayers() { }

    protected virtual void DeselectSpawnPoints() { }

    protected void ReviveDeadPlayers() {
        for (int i = 0; i < players.Count; i++)
        {
            GameObject currentPlayer = players[i];

            // Only refills health for players in DeathState; their state is not set here.
            if (currentPlayer.GetComponent<PlayerController>().CurrentState is DeathState)
            {
                currentPlayer.GetComponent<Player>().health = currentPlayer.GetComponent<Player>().maxHealth;
            }
        }
    }

    protected void ActivatePlayers()
    {
        // Needs at least as many PlayerSpawnPoint-tagged objects as players, or indexing spawn
        // point i throws. PVP respawns reuse this stored array.
        playerSpawnPoints = GameObject.FindGameObjectsWithTag("PlayerSpawnPoint");

        for (int i = 0; i < players.Count; i++)
        {
            players[i].transform.position = playerSpawnPoints[i].transform.position;
            players[i].SetActive(true);
            // Child 1 of the player object is switched on along with the player.
            players[i].transform.GetChild(1).gameObject.SetActive(true);
        }
    }

    protected void CheckIfPlayersIsAlive(int playerCount)
    {
        // Ends the game when the active count reaches playerCount; arcade passes 0, so game over
        // comes once no player is active. Skipped in SceneNames[0].
        if (SceneManager.GetActiveScene().name != SceneNames[0])
        {
            if (activePlayers.Count == playerCount)
            { 
                GameOver();
            }
        }
    }

    /// <summary>
    /// Scene index 2 in SceneNames gets a full wipe of all objects before loading, and the
    /// sceneLoaded handler is removed, the same as in RestartGame.
    /// </summary>
    public void LoadNewScene(int sceneID) {

        if (sceneID == 2) {
            // DeleteAll also destroys this manager, so the handler is removed before the load
            // fires sceneLoaded.
            DeleteAll();
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        SceneManager.LoadScene(SceneNames[sceneID]);
    }


    protected void CheckRestart()
    {
        // Only in the play scene, after GameOver has cleared isRunning and frozen time; submit
        // then restarts.
        if (SceneManager.GetActiveScene().name == SceneNames[1] && isRunning == false)
        {
            if (Input.GetButtonDown("DS4_Submit_All") && Time.timeScale == 0)
            {
                RestartGame();
            }
        }
    }

    protected void CheckPause()
    {
        if (SceneManager.GetActiveScene().name != SceneNames[0])
        {
            // Pause is entered only when not already paused. While paused, submit restarts and
            // cancel resumes, and both checks also run on the frame pause is pressed.
            if (Input.GetButtonDown("DS4_Paus_All") && paused == false)
            {
               PausGame();
            }

            if (paused == true)
            {
                if (Input.GetButtonDown("DS4_Submit_All"))
                {
                    RestartGame();
                }

                if (Input.GetButtonDown("DS4_Cancel_All"))
                {
                    UnPausGame();
                }
            }
        }
    }

    protected void RestartGame()
    {
        // Lists and scores are cleared and time is unfrozen so the new scene runs. Then every
        // active object, this manager included, is destroyed before SceneNames[2] loads.
        ClearAll();
        isRunning = true;
        Time.timeScale = 1f;
        DeleteAll();
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.LoadScene(SceneNames[2]);
    }

    protected void PausGame()
    {
        // A timeScale of 0 also stalls scaled-time waits such as WaitForSeconds.
        Time.timeScale = 0;
        UIManager.instance.TogglePanel("PausPanel");
        paused = true;
    }

    protected void UnPausGame()
    {
        Time.timeScale = 1;
        // TogglePanel flips the panel, so PausGame and UnPausGame must alternate to keep it
        // matching paused.
        UIManager.instance.TogglePanel("PausPanel");
        paused = false;
    }

    protected void ClearAll()
    {
        players.Clear();
        ScoreManager.scoreList.Clear();

        // playerStocks may be null, while scoreList is cleared without a check.
        if (ScoreManager.playerStocks != null) {
            ScoreManager.playerStocks.Clear();
        }
    }

    public void DeleteAll()
    {
        // Only active objects are returned, including ones kept with DontDestroyOnLoad.
        GameObject[] list = FindObjectsOfType<GameObject>();

        foreach (GameObject g in list)
        {
            Destroy(g);
        }
    }

    public virtual void InitiateNextLevel() { }
    protected virtual void GameOver() { }
    protected virtual void UpdateLevelInfoUI() { }

    protected void ForLoopDeselect(GameObject[] list)
    {
        for (int j = 0; j < list.Length; j++)
        {
            list[j].SetActive(false);
        }
    }

    public delegate void AddGameModeSpecificMethod();
    public enum RoundRules { Time, Stock}

    //Getters
    public GameMode GetGameMode() { return gameMode; }
}
