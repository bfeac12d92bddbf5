/*
 * Runs player-versus-player matches under either Time or Stock rules. Before a round, a countdown
 * locks input and then unlocks it. Under Time rules a round timer runs and ends the match when it
 * expires. Under Stock rules the match ends when one player is left in play. Dead players are
 * respawned by a per-player coroutine after a delay, and under Stock rules only while stocks
 * remain. On entering the play scene the players are placed, given PVP health and speed, and their
 * UI is set up for the chosen rules.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager_PVP : GameManager
{

    //Handles the rounds
    [Header("Rounds")]
    public int totalRounds = 2;
    public int round;
    public bool matchOver = false;
    /// <summary>
    /// Starts true so the first pass through either rule set runs the countdown; cleared once that
    /// countdown ends.
    /// </summary>
    bool newRound = true;

    /// <summary>
    /// Lowered by Time.deltaTime during a countdown; it equals originalGetReadyTime only on the
    /// countdown's first frame.
    /// </summary>
    float getReadyTimer;

    //Handles the stocks
    [Header("PVP - Stocks")]
    [Range(1, 5)]
    public int setStocks;
    /// <summary>
    /// Static, so one stock count is shared; Start sets it from setStocks, or to 2 when setStocks
    /// is 0.
    /// </summary>
    public static int stocks;

    //Handles the time
    [Header("PVP - Time")]
    public float roundTime = 15;
    public float getReadyTime = 3;
    /// <summary>
    /// Copy of getReadyTime taken in InitializePVPMode, used to spot the first countdown frame
    /// because CountDownTimer lowers getReadyTime itself.
    /// </summary>
    float originalGetReadyTime;
    float roundTimer;
    public Timer timer;

    //Handles respawn
    public float nextRoundDelay = 3;
    public float respawnDelay = 5;

    //Handling Health and Speed
    public int PVP_MaxHealth = 2;
    public int pvp_Speed = 10;

    IEnumerator NextRoundIEnumerator;
    IEnumerator GetReadyIEnumerator;
    /// <summary>
    /// One slot per player index, sized in InitializePVPMode.
    /// </summary>
    IEnumerator[] RespawnIEnumerator;
    /// <summary>
    /// Keyed by index in players, not by playerNumber; true while that player's respawn coroutine
    /// runs.
    /// </summary>
    public Dictionary<int, bool> isRespawning = new Dictionary<int, bool>();

    /// <summary>
    /// Set when a countdown ends; under Time rules it is cleared again one frame later, once the
    /// round timer starts.
    /// </summary>
    bool started = false;

    void Start()
    {
        // ToggleRules is added here and invoked at the end of Start, so rules flips once on start:
        // Time set in the inspector becomes Stock, and Stock becomes Time.
        extraMethod += ToggleRules;

        activePlayers = new List<GameObject>();
        // Dictionary.Add throws on an existing key, so InitializePVPMode needs this to start
        // empty.
        isRespawning = new Dictionary<int, bool>();

        if (loadSceneCounter == 0)
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        if (setStocks == 0)
        {
            stocks = 2;
        }
        else
        {
            stocks = setStocks;
        }

        loadSceneCounter++;

        if (StartWithOutLobby) {
            activePlayers.Add(players[0]);
        }

        extraMethod();
    }

    // Update is called once per frame
    void Update()
    {
        // The round loop and active tracking are skipped in the Lobby_PVP scene; respawns, restart
        // and pause are checked in every scene.
        if(SceneManager.GetActiveScene().name != "Lobby_PVP")
        {
            AddAndRemoveActivePlayers();
            PVPGameLoop();
        }

        CheckRestart();
        CheckPause();

        HandlePlayerRespawns();

        // GameOver is called every frame once matchOver is set, and acts only while isRunning is
        // true.
        if (matchOver)
        {
            GameOver();
        }
    }

    protected override void Initialize()
    {
        base.Initialize();
        gameMode = GameMode.PVP;
    }

    public void InitializePVPMode()
    {
        getReadyTimer = getReadyTime;
        originalGetReadyTime = getReadyTime;
        roundTimer = roundTime;
        // Arrays and dictionary keys are built from players.Count, so the roster must be final by
        // now.
        RespawnIEnumerator = new IEnumerator[players.Count];

        for (int i = 0; i < players.Count; i++)
        {
            isRespawning.Add(i, false);
            players[i].GetComponent<Player>().maxHealth = PVP_MaxHealth;
            players[i].GetComponent<UnityEngine.AI.NavMeshAgent>().speed = pvp_Speed;

            if (rules == RoundRules.Stock)
            {
                // Stock entries are keyed i + 1 but read back by playerNumber, so they match when
                // players are numbered from 1 in list order.
                ScoreManager.playerStocks.Add(i + 1, stocks);
            }
        }
    }

    public void PVPGameLoop()
    {
        switch (rules)
        {
            case RoundRules.Time:
                RunTimeModeRules();
                break;
            case RoundRules.Stock:
                RunStockModeRules();
                break;
            default:
                break;
        }
    }

    //Logic for running Time Modes rules

    private void RunTimeModeRules()
    {
        // Three phases, one step per call. The countdown runs while newRound is true. One frame
        // starts the round timer once started is set. After that the timer is polled until it
        // reports done, which ends the match.
        if (newRound == true)
        {
            LockPlayersInput();

            StartNewRoundCountDown();
        }
        else if (started)
        {
            StartNewTimeGame();
        }
        else if (timer.CheckTimer()) {
            matchOver = true;
        }
    }

    private void StartNewTimeGame()
    {       
        timer.SetTimer((int) roundTime);
        timer.StartTimer();
        // Cleared so the timer starts only once; later calls fall through to CheckTimer.
        started = false;

        UIManager.instance.TogglePanel("PVPTime");
    }

    private void CheckHighestScore()
    {
        // Needs an entry for player 1, which seeds the best score. Any entry strictly above the
        // running best goes to the front and the rest go to the back; the front entry is
        // announced. Example: {1:4, 2:7} appends 4 (not above 4), then inserts 7 first, so Player2
        // wins with 7. On a tie no entry moves forward, so the first one enumerated is shown.
        List<PlayerScore> scores = new List<PlayerScore>();
        Dictionary<int, int> timeModeScore = ScoreManager.instance.GetTimeModeScore();
        
        int currentScore = timeModeScore[1]; 

        foreach (KeyValuePair<int, int> pair in timeModeScore)
        {
            int player = pair.Key;
            int score = pair.Value;
            PlayerScore currentValue = new PlayerScore(player, score);

            if (score > currentScore){
                currentScore = score;
                scores.Insert(0, currentValue);
            }
            else
            {
                scores.Add(currentValue);
            }       
        }

        string endGameText = "Player" + scores[0].player + " wins! Final score: " + scores[0].score;
        UIManager.instance.ChangeTextInPanel("GameOver", endGameText);
    }

    //Logic for running Stock Modes rules
    private void RunStockModeRules()
    {
        // After the countdown, Stock rules check for a last player on every frame.
        if (started == false)
        {
            LockPlayersInput();

            StartNewRoundCountDown();
        }
        else
        {
            CheckPlayersLeft();
        }
    }

    //Locks the players input in order to prepare for the next round
    void LockPlayersInput()
    {
        for (int i = 0; i < players.Count; i++)
        {
            players[i].GetComponent<PlayerController>().lockedInput = true;
            // Zeroes the stored movement input as well as locking it.
            players[i].GetComponent<PlayerController>()._inputs = Vector3.zero;
        }
    }

    //Unlocks the players input
    void UnlockPlayersInput()
    {
        for (int i = 0; i < players.Count; i ++) {
            players[i].GetComponent<PlayerController>().lockedInput = false;
        }
    }

    void HandlePlayerRespawns() {
        for (int i = 0; i < players.Count; i ++) {
            // isRespawning keeps a player who still reads as DeathState from starting a second
            // respawn while one is pending.
            if (players[i].GetComponent<PlayerController>().CurrentState is DeathState && isRespawning[i] == false) {
                CheckIfRespawnIsPossible(players[i].GetComponent<Player>().playerNumber, i);
            }   
        }
    }

    //Checks if players are able to reswpawn
    void CheckIfRespawnIsPossible(int player, int index) {

        // Time rules always respawn; Stock rules respawn only while the player, looked up by
        // playerNumber, has stocks left. The return and the break end the switch the same way.
        switch (rules) {
            case RoundRules.Time:
                RespawnPlayer(index);
                break;
            case RoundRules.Stock:

                if (CheckPlayersStocks(player, index) == false) {
                    return;
                }
                else {
                    RespawnPlayer(index);
                    break;
                }
            default:
                break;
        }
    }

    bool CheckPlayersStocks(int player, int index) {
        bool value = false;

        // A missing entry counts the same as zero stocks.
        if (ScoreManager.playerStocks.ContainsKey(player)){
            if (ScoreManager.playerStocks[player] > 0){
                value = true;
            }
        }

        return value;
    }

    //Respawns a player back to life
    void RespawnPlayer(int index)
    {
        if(isRespawning[index] == false){

            isRespawning[index] = true;
            RespawnIEnumerator[index] = WaitUntilReSpawnPlayer(index);
            // The coroutine is kept per index in RespawnIEnumerator.
            StartCoroutine(RespawnIEnumerator[index]);
        }
    }

    void InitializeRespawn(int index) {

        GameObject currentPlayer = players[index];
        currentPlayer.GetComponent<Player>().health = currentPlayer.GetComponent<Player>().maxHealth;
        // Warp moves the NavMeshAgent straight to the spawn point with the same index, so
        // playerSpawnPoints must already be filled by ActivatePlayers.
        currentPlayer.GetComponent<PlayerController>().agent.Warp(playerSpawnPoints[index].transform.position);   
    }

    //This Coroutine waits for a certain time before respawning the player
    IEnumerator WaitUntilReSpawnPlayer(int index) {
        // WaitForSeconds uses scaled time. With respawnDelay 5, the effect plays at 5 s and health
        // is restored at 6 s.
        yield return new WaitForSeconds(respawnDelay);

        TriggerSpawnEffect(index);

        yield return new WaitForSeconds(1f);

        InitializeRespawn(index);
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();

        // Cleared two physics steps after the reset; if the player still reads as DeathState then,
        // HandlePlayerRespawns starts another respawn.
        isRespawning[index] = false;
    }

    void TriggerSpawnEffect(int index)
    {
        GameObject spawnEffect = playerSpawnPoints[index].gameObject;

        // The effect appears at the spawn point the player is about to be warped to.
        ParticleEffectsManager.instance.InstantiateParticleSystem((int) ParticleEffectsManager.ParticleEffect.playerSpawn, spawnEffect.transform.position,
                                                    spawnEffect.transform.rotation);
    }

    //Starts a new round and begins the countdown to gain control
    void StartNewRoundCountDown()
    {
        // True only on the first frame of a countdown, since getReadyTimer is lowered right after;
        // that frame shows the timer panel and starts CountDownTimer.
        if (getReadyTimer == originalGetReadyTime)
        {
            UIManager.instance.TogglePanel("TimerPanel");
            GetReadyIEnumerator = CountDownTimer();
            StartCoroutine(GetReadyIEnumerator);
        }

        getReadyTimer -= Time.deltaTime;

        // Shows getReadyTime, which CountDownTimer lowers once a second, not getReadyTimer.
        UIManager.instance.SetTimerPanelText((int)getReadyTime);

        if (getReadyTimer <= 0)
        {

            // The fight banner only follows a countdown that began with newRound set.
            if (newRound)
            {
                GetReadyIEnumerator = UIManager.instance.CountDownTimerShowFight((int)getReadyTime);
                StartCoroutine(GetReadyIEnumerator);
            }
            // Set together with newRound below, this moves Time rules to the timer-start phase and
            // Stock rules to CheckPlayersLeft.
            started = true;
            newRound = false;
            getReadyTimer = getReadyTime;
            UnlockPlayersInput();
        }
    }

    //Checks the amount of players left in game, if only one remains, it activates the endgame
    //Used mainly in Stock
    void CheckPlayersLeft()
    {
        // Exactly one active player ends the match; with none left it does not.
        if (activePlayers.Count == 1)
        {
            matchOver = true;
            string endGameText = "Player " + activePlayers[0].GetComponent<Player>().playerNumber + " wins!";
            UIManager.instance.ChangeTextInPanel("GameOver", endGameText);
        }
    }


    //Adds and removes players if they are active
    protected override void AddAndRemoveActivePlayers()
    {
        // A player joins activePlayers in NormalState and leaves when CheckPlayersStocks finds no
        // stocks left; one removal per call.
        GameObject playerToRemove = null;

        for (int i = 0; i < players.Count; i++) {

            if(activePlayers.Contains(players[i]) == false) {

                if (players[i].GetComponent<PlayerController>().CurrentState is NormalState) {
                    activePlayers.Add(players[i]);
                }
            }

            if (activePlayers.Contains(players[i])){

                if (CheckPlayersStocks(players[i].GetComponent<Player>().playerNumber, i) == false) {
                    playerToRemove = players[i];
                }                
            }
        }

        if (playerToRemove != null) {
            activePlayers.Remove(playerToRemove);
        }
    }

    public IEnumerator CountDownTimer() {

        // Lowers getReadyTime itself, by one per second of scaled time, while it is above 0.
        while (getReadyTime > 0)
        {
            yield return new WaitForSeconds(1);
            getReadyTime--;                     
        }
    }

    public void ToggleRules() {

        // Flips the rules and highlights the chosen label at full alpha, dimming the other to 0.3.
        if (rules == RoundRules.Stock)
        {
            rules = RoundRules.Time;
            UIManager.instance.SetTextColorAndAlphaInPanel("Time", 1f);
            UIManager.instance.SetTextColorAndAlphaInPanel("Stock", .3f);
        }
        else {
            rules = RoundRules.Stock;
            UIManager.instance.SetTextColorAndAlphaInPanel("Stock", 1f);
            UIManager.instance.SetTextColorAndAlphaInPanel("Time", .3f);
        }  
    }

    protected override void DeselectSpawnPoints()
    {
        GameObject[] pickupSpawns = GameObject.FindGameObjectsWithTag("PickUpSpawnPoint");
        ForLoopDeselect(pickupSpawns);

        GameObject[] enemySpawns = GameObject.FindGameObjectsWithTag("ObjectSpawnPoint");
        ForLoopDeselect(enemySpawns);
    }

    protected override void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (SceneManager.GetActiveScene().name == SceneNames[1])
        {
            // ActivatePlayers fills playerSpawnPoints before InitializePVPMode, and later respawns
            // warp players to those same points.
            ActivatePlayers();
            InitializePVPMode();
        }

        isRunning = true;

        if (SceneManager.GetActiveScene().name == SceneNames[1])
        {
            for (int i = 0; i < players.Count; i++)
            {
                int currentPlayer = players[i].GetComponent<Player>().playerNumber;
                UIManager.instance.TogglePanel("PlayerUI-" + currentPlayer);
                TogglePanelBasedOnRules(currentPlayer);
            }

            if(SceneManager.GetActiveScene().name == SceneNames[1])
            {
                UIManager.instance.GetPanel("Lobby").SetActive(false);
            }
        }
    }

    private void TogglePanelBasedOnRules(int playerId) {
        // Time rules show the player's score label and value. Stock rules fill the stock dots with
        // the static stocks count and toggle the stock text and dot panel.
        switch (rules) {
            case RoundRules.Time:
                GameObject scorePanel = UIManager.instance.FindSpecificPanel("Score", "Panel", playerId);
                scorePanel.transform.Find("Score-Text").gameObject.SetActive(true);
                scorePanel.transform.Find("Score").gameObject.SetActive(true);
                break;

            case RoundRules.Stock:
                UIManager.instance.SetPlayerStocks("Stocks", stocks, playerId);
                GameObject stockText = UIManager.instance.FindSpecificPanel("Stocks-", "Text", playerId);
                GameObject dotPanel = UIManager.instance.FindSpecificPanel("Stocks", "Panel", playerId);
                UIManager.instance.TogglePanel(stockText);
                UIManager.instance.TogglePanel(dotPanel);
                break;

            default:
                break;
        }
    }

    protected override void GameOver()
    {
        if (isRunning == true)
        {
            Time.timeScale = 0f;
            UIManager.instance.TogglePanel("ScoreBoardPanelPVP");
            UIManager.instance.TogglePanel("GameOver");

            // Only Time rules announce a winner here; under Stock rules CheckPlayersLeft already
            // wrote the winner text.
            if (rules == RoundRules.Time) {
                CheckHighestScore();
            }

            isRunning = false;
        }
    }

    protected override void UpdateLevelInfoUI()
    {
    }

    //Getters
    public RoundRules GetRoundRules() {
        return rules;
    }
}
