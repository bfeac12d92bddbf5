/*
 * Runs arcade mode. Each frame the manager updates who is in play, checks whether the kill count
 * has reached the level's enemy total, and watches for game over, restart and pause. Finishing a
 * level opens the current room's door, spawns the next rooms and props through SpawnManager,
 * raises Level and the pickup tier, and refills dead players' health. InitiateNextLevel then
 * resets the kill count and, two seconds later, lets enemies spawn again. The game ends once no
 * player is left active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager_Arcade : GameManager
{
    /*----------------------------------------------------------------------------------------------INITIALIZE THE MODE AND CHARACTERS(S)----------------------------------------------------------------------------------------------*/

    void Start()
    {
        activePlayers = new List<GameObject>();

        if (loadSceneCounter == 0)
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        loadSceneCounter++;

        if (StartWithOutLobby)
        {
            activePlayers.Add(players[0]);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SceneManager.GetActiveScene().name != "Lobby")
        {
            AddAndRemoveActivePlayers();
        }

        CheckLevelCompletion();
        CheckIfPlayersIsAlive(0);
        CheckRestart();
        CheckPause();
    }

    //Initializes the gamemode
    protected override void Initialize()
    {
        //Alla saker under denna raden, kommer endast köras en gång, sen kommer alla andra instanser av samma gameobject förstöras.
        base.Initialize();
        gameMode = GameMode.Arcade;
    }

    /// <summary>
    /// Same lookup as the base class's private GetPlayerPrefab: the last prefab whose playerSprite
    /// equals the sprite, or null.
    /// </summary>
    GameObject GetPlayerPrefab(Sprite sprite)
    {
        GameObject playerToReturn = null;

        for (int i = 0; i < playerPrefab.Length; i++)
        {
            if (sprite == playerPrefab[i].GetComponent<Player>().playerSprite)
            {
                playerToReturn = playerPrefab[i];
            }
        }
        return playerToReturn;
    }

    protected override void AddAndRemoveActivePlayers()
    {
        // A player joins activePlayers when in NormalState and leaves when in DeathState. Only the
        // last dead player found is removed per call, so two deaths on one frame take two frames
        // to clear.
        GameObject playerToRemove = null;

        for (int i = 0; i < players.Count; i++)
        {
            if (activePlayers.Contains(players[i]) == false)
            {
                if(players[i].GetComponent<PlayerController>().CurrentState is NormalState)
                {
                    activePlayers.Add(players[i]);
                }
            }

            if (activePlayers.Contains(players[i]))
            {
                foreach (GameObject g in activePlayers)
                {
                    if (g == players[i])
                    {
                        if (g.GetComponent<PlayerController>().CurrentState is DeathState)
                        {
                            playerToRemove = g;
                        }
                    }
                }
            }
        }

        if (playerToRemove != null)
        {
            activePlayers.Remove(playerToRemove);
        }
    }

    public void CheckLevelCompletion()
    {
        if (SpawnManager.instance != null)
        {
            // While no enemy of this level has been killed, the level panel is redrawn every
            // frame.
            if (numberofKilledEnemies == 0)
            {
                UpdateLevelInfoUI();
            }

            // Kills are shown only up to the total, so the panel never reads above it.
            if (numberofKilledEnemies <= SpawnManager.instance.numberOfEnemies)
            {
                UIManager.instance.SetKillsOnLevelPanel(numberofKilledEnemies);
            }

            // Runs on every frame where kills are at or above the total, until InitiateNextLevel
            // sets kills back to 0 or the total changes. Example: with a total of 5 and 5 kills,
            // both this and the check above pass, so the panel shows 5 and the level completes.
            if (numberofKilledEnemies >= SpawnManager.instance.numberOfEnemies)
            {
                // Child 0 of the current level is the door: its Animator opens it, and its
                // DoorScript.child says which rooms SpawnManager builds next.
                SpawnManager.instance.CurrentLevel.transform.GetChild(0).GetComponent<Animator>().SetBool("Open", true);
                SpawnManager.instance.SpawnRooms(SpawnManager.instance.CurrentLevel.transform.GetChild(0).GetComponent<DoorScript>().child);

                SoundManager.instance.PlayOneShot(SoundManager.OneShots.WinRoom);
                SoundManager.instance.PlayOneShot(SoundManager.OneShots.AudianceSound, .1f);

                // Runs before the spawn calls below, so Level and the pickup tier are already
                // raised for them.
                NextLevel();

                SpawnManager.instance.LevelComplete = true;
                ReviveDeadPlayers();
                SpawnManager.instance.SpawnObjects();
                SpawnManager.instance.SpawnTurrets();
                UIManager.instance.TogglePanel("LevelComplete", 3f);
                // The navmesh is rebuilt last, after the new rooms and objects exist.
                SpawnManager.instance.BuildNavmesh();
            }
        }
    }

    public void NextLevel()
    {
        Level++;
        PickUpManager.instance.ChangePickupTier();
        SpawnManager.instance.NextLevel();
    }

    public override void InitiateNextLevel()
    {
        numberofKilledEnemies = 0;
        UpdateLevelInfoUI();
        // Invoke finds the method by its name string, so ActivateEnemySpawns must keep that name.
        Invoke("ActivateEnemySpawns", 2f);
    }

    public void ActivateEnemySpawns()
    {
        SpawnManager.instance.LevelIsActive = true;
    }

    protected override void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {      
        // isRunning is set on every load, but players and panels are only set up in the play
        // scene.
        if(SceneManager.GetActiveScene().name == SceneNames[1])
        {
            ActivatePlayers();
        }

        isRunning = true;

        if (SceneManager.GetActiveScene().name == SceneNames[1])
        {
            for (int i = 0; i < players.Count; i++)
            {
                int currentPlayer = players[i].GetComponent<Player>().playerNumber;
                // Each player's UI panel is named by playerNumber, as in PlayerUI-2.
                UIManager.instance.TogglePanel("PlayerUI-" + currentPlayer);
            }

            UIManager.instance.GetPanel("Lobby").SetActive(false);

            if (UIManager.instance != null)
            {
                UIManager.instance.TogglePanel("LevelPanel");
            }                        
        }
    }
    protected override void GameOver()
    {
        // Update reaches this every frame once no one is active; isRunning makes it act once, and
        // the frozen timeScale is what CheckRestart waits for.
        if (isRunning == true)
        {
            Time.timeScale = 0f;
            UIManager.instance.TogglePanel("ScoreBoardPanel");
            UIManager.instance.TogglePanel("GameOver");
            isRunning = false;
        }
    }

    protected override void UpdateLevelInfoUI()
    {
        UIManager.instance.SetLevelOnLevelPanel(Level);
        UIManager.instance.SetKillsOnLevelPanel(0);
        UIManager.instance.SetTotalEnemiesOnLevelPanel(SpawnManager.instance.numberOfEnemies);
    }
}
