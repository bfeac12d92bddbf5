/*
 * Drives the game's on-screen interface: lobby character-select slots, per-player in-game panels
 * (health, ultimate, weapon timer, stocks, portrait) and named level and timer panels. Named
 * panels are registered once in Start into a string-keyed dictionary, and nearly every setter
 * reaches its target through GetPanel or through a Transform.Find path under a slot or player
 * panel. In the lobby, each joined player gets their own rotating list of character sprites, and a
 * shared sprite-to-bool map records which characters are claimed. Claimed characters are swapped
 * for their locked variants in other players' lists. Start must run before any lobby or panel
 * call, since it builds both lookup tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class UIManager : MonoBehaviour
{
    #region Singleton
    /// <summary>
    /// The single live instance, set by the first Awake. Other scripts reach the UI through it.
    /// </summary>
    public static UIManager instance;

    private void Awake()
    {
        // Only the first instance registers itself and survives scene loads. A later copy is
        // destroyed with its own canvas.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(instance);
            DontDestroyOnLoad(canvas);
        }
        else
        {
            Destroy(canvas);
            Destroy(gameObject);
        }
    }
    #endregion

    #region CharacterVariables
    /// <summary>
    /// Lobby slots, one per player position. Each holds an "Input" child with a
    /// PlayerCharacterBrowser and a "Player" child with the Image showing the chosen character.
    /// </summary>
    public GameObject[] slots;
    public GameObject[] stocks;
    public GameObject PlayerPanelPrefab;
    /// <summary>
    /// In-game player panels, indexed by the slotIndex of the player's PlayerCharacterBrowser
    /// rather than by player id.
    /// </summary>
    public GameObject[] PlayerPanels;
    /// <summary>
    /// Name/panel pairs copied into panelsDictionary in Start.
    /// </summary>
    public UIPanels[] panels;

    [SerializeField] public List<PlayerSprites> playerSprites;
    public List<Sprite> lockedPlayerSprites;
    /// <summary>
    /// Per-player carousel of selectable sprites, keyed by player id. Index 0 is the sprite shown
    /// in that player's slot.
    /// </summary>
    [HideInInspector] public Dictionary<int, List<Sprite>> playerSpecificSprites;
    /// <summary>
    /// Keyed by each playable sprite. The value is true once a player has claimed that character.
    /// </summary>
    [HideInInspector] public Dictionary<Sprite, bool> lockedPlayers;

    public Sprite noPlayerAdded;
    #endregion

    #region UIVariables
    public GameObject canvas;

    //Keep track of panels for easier accesing
    private Dictionary<string, GameObject> panelsDictionary = new Dictionary<string, GameObject>();
    /// <summary>
    /// Indexed by id - 1, so lobby player ids 1 to 4 map to red, blue, green and yellow.
    /// </summary>
    private Color[] playerColors = { Color.red, Color.blue, Color.green, Color.yellow };

    public delegate void WeaponCountDown(int id);
    public WeaponCountDown onWeaponCountDown;
    #endregion

    private bool drainingUltimate;

    private float _timer;

    /// <summary>
    /// Holds the most recently started delayed-toggle coroutine and is overwritten on each call.
    /// </summary>
    private IEnumerator toggleAndWaitCoroutine;

    private void Start()
    {
        // Both tables are rebuilt here. Any lobby method that reads them before Start throws on
        // null.
        playerSpecificSprites = new Dictionary<int, List<Sprite>>();
        lockedPlayers = new Dictionary<Sprite, bool>();

        for (int i = 0; i < playerSprites.Count; i++)
        {
            // Every character starts unclaimed. Dictionary.Add throws if the same sprite appears
            // twice in playerSprites.
            lockedPlayers.Add(playerSprites[i].playerSprite, false);
        }

        for (int i = 0; i < panels.Length; i++)
        {
            // Panel names must be unique, or Add throws and the remaining panels are never
            // registered.
            panelsDictionary.Add(panels[i].name, panels[i].panel);
        }
    }

    #region Text setters
    public void SetLevelOnLevelPanel(int value)
    {
        GameObject levelPanel = GetPanel("LevelPanel");
        // Follows the fixed path LevelPanel/LevelInfo/Number. A missing child makes Find return
        // null and .gameObject throw.
        GameObject levelInfo = levelPanel.transform.Find("LevelInfo").gameObject;
        GameObject textObject = levelInfo.transform.Find("Number").gameObject;
        TextMeshProUGUI textMesh = textObject.GetComponent<TextMeshProUGUI>();
        textMesh.text = value.ToString();
    }
    public void SetKillsOnLevelPanel(int value)
    {
        GameObject levelPanel = GetPanel("LevelPanel");
        GameObject enemyInfo = levelPanel.transform.Find("EnemyInfo").gameObject;
        GameObject textObject = enemyInfo.transform.Find("Kills").gameObject;
        TextMeshProUGUI textMesh = textObject.GetComponent<TextMeshProUGUI>();
        textMesh.text = value.ToString();
    }
    public void SetTotalEnemiesOnLevelPanel(int value)
    {
        GameObject levelPanel = GetPanel("LevelPanel");
        GameObject enemyInfo = levelPanel.transform.Find("EnemyInfo").gameObject;
        GameObject textObject = enemyInfo.transform.Find("TotalEnemies").gameObject;
        TextMeshProUGUI textMesh = textObject.GetComponent<TextMeshProUGUI>();
        textMesh.text = value.ToString();
    }
    public void ChangeTextInLobbySlot(string heading, string text, int id)
    {
        int slotIndex = GetPlayerCharacterBrowser(id).slotIndex;
        var textComponents = slots[slotIndex].GetComponentsInChildren<TextMeshProUGUI>();
        // Only the exact heading "Player" produces a labelled slot. For id 2 that gives "Player2"
        // in blue, while any other heading gives "No player" in black. This relies on the first
        // two TextMeshProUGUI children being the heading and the body.
        textComponents[0].text = (heading == "Player") ? heading + id : "No player";
        textComponents[0].color = (heading == "Player") ? playerColors[id - 1] : Color.black;
        textComponents[1].text = text;
    }

    public void ChangeTextInPlayerSlot(string name, string value, int id)
    {
        // This overload reads the "PlayerPanel<id>" entry and its "Values" child. The int overload
        // below reads "PlayerUI-<id>" instead.
        if (GetPanel("PlayerPanel" + id) != null)
        {
            GameObject panel = GetPanel("PlayerPanel" + id);
            GameObject panelValue = panel.transform.Find("Values").gameObject;
            GameObject playerUIItem = panelValue.transform.Find(name)?.gameObject;
            if (playerUIItem != null)
            {
                TextMeshProUGUI text = playerUIItem.GetComponent<TextMeshProUGUI>();
                text.text = value;
            }
            else
            {
                Debug.Log("No value with that name");
            }
        }
        else
        {
            Debug.Log("No panel with that name");
        }
    }

    public void ChangeTextInPlayerSlot(string name, int value, int id)
    {
        if (GetPanel("PlayerUI-" + id) != null)
        {
            // Resolves the item through "<name>Panel/<name>" when that wrapper exists, otherwise
            // through a direct child named name.
            GameObject panel = FindSpecificPanel(name, id);
            if (panel != null)
            {
                TextMeshProUGUI text = panel.GetComponent<TextMeshProUGUI>();
                text.text = value.ToString();
            }
            else
            {
                Debug.Log("No value with that name");
            }
        }
        else
        {
            Debug.Log("No panel with that name");
        }
    }

    public void SetPlayerStocks(string name, int stocks, int  id)
    {
        if (GetPanel("PlayerUI-" + id) != null)
        {
            GameObject panel = GetPanel("PlayerUI-" + id);
            Transform[] stockPanels = null;

            if (panel != null)
            {
                // GetComponentsInChildren returns the "<name>Panel" transform itself at index 0,
                // followed by its active descendants.
                stockPanels = FindSpecificPanels(name, id);
                
                if (stockPanels != null)
                {
                    // Deactivates from the end down to index stocks + 1. With the panel plus four
                    // icons (length 5) and stocks = 2, indices 4 and 3 are hidden, leaving two
                    // icons. Icons already inactive are not returned, so they are not counted.
                    for (int i = stockPanels.Length - 1; i > stocks; i--)
                    {
                        stockPanels[i].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                Debug.Log("No value with that name");
            }
        }
        else
        {
            Debug.Log("No panel with that name");
        }
    }

    public void AssignSpriteToPlayerStocks(int id, Sprite sprite)
    {
        GameObject playerPanel = GetPanel("PlayerUI-" + id);
        GameObject stockPanel = null;
        Image[] image = null;

        // The name is concatenated, so this looks up the child "StocksPanel" of "PlayerUI-<id>".
        stockPanel = FindSpecificPanel("Stocks", "Panel", id);
        

        if (stockPanel != null)
        {
            // Includes an Image on StocksPanel itself, if it has one, so that Image is reassigned
            // too.
            image = stockPanel.GetComponentsInChildren<Image>();
            for (int i = 0; i < image.Length; i++)
            {
                image[i].sprite = sprite;
            }
        }
    }

    /// <summary>
    /// Used for finding a specific gameobject inside a playerpanel and not specificly a panel
    /// </summary>
    private GameObject FindSpecificPanel(string name, int id)
    {
        GameObject playerPanel = GetPanel("PlayerUI-" + id);
        GameObject playerPanelValue = null;
        GameObject playerUIItem = null;

        // Find on a Transform converts to bool through Unity's null check, so a missing wrapper
        // falls through to a direct child lookup. The result is null if neither exists.
        if (playerPanel.transform.Find(name + "Panel"))
        {
            playerPanelValue = playerPanel.transform.Find(name + "Panel").gameObject;
            playerUIItem = playerPanelValue.transform.Find(name)?.gameObject;
        }
        else
        {
            playerUIItem = playerPanel.transform.Find(name)?.gameObject;
        }
        return playerUIItem;
    }

    public GameObject FindSpecificPanel(string firstName,string secondName, int id)
    {
        GameObject playerPanel = GetPanel("PlayerUI-" + id);
        GameObject playerUIItem = null;

        // Searches only direct children of the player panel for the joined name, such as "Stocks"
        // + "Panel".
        if (playerPanel.transform.Find(firstName + secondName))
        {
            playerUIItem = playerPanel.transform.Find(firstName + secondName).gameObject;
        }
        else
        {
            Debug.Log("No such panel with name " + firstName + secondName);
        }
        return playerUIItem;
    }

    /// <summary>
    /// Used for finding a specific gameobject inside a playerpanel 
    /// </summary>
    private Transform[] FindSpecificPanels(string name, int id)
    {
        GameObject playerPanel = GetPanel("PlayerUI-" + id);
        GameObject playerPanelValue = null;
        Transform[] playerUIItem = null;

        if (playerPanel.transform.Find(name + "Panel"))
        {
            playerPanelValue = playerPanel.transform.Find(name + "Panel").gameObject;
            // Unlike FindSpecificPanel, this returns every active transform under the wrapper, or
            // null when the wrapper is absent.
            playerUIItem = playerPanelValue.GetComponentsInChildren<Transform>();
        }
        return playerUIItem;
    }
    #endregion

    #region Image setters
    public void ChangeSpriteInPanel(int id, float value)
    {
        // GetComponentInChildren checks the object itself first, so this is the slot's own
        // Transform. id is 1-based here.
        Transform slot = slots[id - 1].GetComponentInChildren<Transform>();
        GameObject playerImageObject = slot.Find("Player").gameObject;

        // Rotates the carousel one step. For a negative value, [A,B,C] becomes [B,C,A] and B is
        // shown. For a positive value it becomes [C,A,B] and C is shown. Zero does nothing.
        if (value < 0f)
        {
            Sprite firstSprite = playerSpecificSprites[id][0];
            playerSpecificSprites[id].RemoveAt(0);
            playerSpecificSprites[id].Insert(playerSpecificSprites[id].Count, firstSprite);
            SetSpriteInSlot(playerImageObject, id);
        }
        else if (value > 0f)
        {
            int spriteListCount = playerSpecificSprites[id].Count - 1;

            Sprite lastSprite = playerSpecificSprites[id][spriteListCount];
            playerSpecificSprites[id].RemoveAt(spriteListCount);
            playerSpecificSprites[id].Insert(0, lastSprite);

            SetSpriteInSlot(playerImageObject, id);
        }
    }

    private void SetSpriteInSlot(GameObject imageObject, int id)
    {
        imageObject.GetComponent<Image>().sprite = playerSpecificSprites[id][0];
    }

    public void ChangePlayerSelectionSprite(int id)
    {
        // Here id is 0-based, so id + 1 is the lobby player id whose currently shown sprite has
        // just been chosen.
        Sprite playerSprite = GetSpriteInSlot(id + 1);

        foreach (KeyValuePair<int, List<Sprite>> sprites in playerSpecificSprites)
        {
            // Every other player's list has that sprite replaced in place by its locked variant,
            // so they can no longer land on it. The player's own list is left as it is.
            if ((id + 1) != sprites.Key)
            {
                for (int j = 0; j < sprites.Value.Count; j++)
                {
                    if (playerSprite == sprites.Value[j])
                    {
                        for (int k = 0; k < playerSprites.Count; k++)
                        {
                            if(sprites.Value[j] == playerSprites[k].playerSprite)
                            {
                                sprites.Value[j] = playerSprites[k].lockedSprite;
                            }
                        }
                    }
                }
            }
        }
    }


    public void UpdatePlayerSelectionSprite(int id)
    {
        foreach (KeyValuePair<int, List<Sprite>> sprites in playerSpecificSprites)
        {
            // Applies every existing claim to one player's list, for example a newly joined
            // player. Claimed playable sprites are replaced by their locked variants. Sprites
            // already swapped are not keys of lockedPlayers, so they are skipped.
            if (id == sprites.Key)
            {
                for (int j = 0; j < sprites.Value.Count; j++)
                {
                    for (int k = 0; k < lockedPlayers.Count; k++)
                    {
                        if (lockedPlayers.ContainsKey(sprites.Value[j]) && lockedPlayers[sprites.Value[j]] == true)
                        {
                            for (int i = 0; i < playerSprites.Count; i++)
                            {
                                if (sprites.Value[j] == playerSprites[i].playerSprite)
                                {
                                    sprites.Value[j] = playerSprites[i].lockedSprite;
                                }
                            }
                        }
                    }
                }
            }
        }
    }


    public void AddCharacterSpritesToPlayer(int id)
    {
        List<Sprite> charactersSprites = new List<Sprite>();
        for (int j = 0; j < playerSprites.Count; j++)
        {
            charactersSprites.Add(playerSprites[j].playerSprite);
        }
        // Add throws if this id already has a list. RemovePlayerFromSlot removes the entry, so a
        // player can rejoin.
        playerSpecificSprites.Add(id, charactersSprites);
    }

    public bool CheckIfCharacterIsTaken(int id)
    {
        bool isTaken = false;
        Sprite thisSprite = GetSpriteInSlot(id);
        // Returns true only when this call claims a free character. An already-claimed sprite, a
        // locked variant or a null sprite (no matching slot) leaves the table unchanged and
        // returns false.
        if (lockedPlayers.ContainsKey(thisSprite) && lockedPlayers[thisSprite] == false)
        {
            lockedPlayers[thisSprite] = true;
            isTaken = true;
        }
        return isTaken;
    }


    public Sprite GetSpriteInSlot(int playerId)
    {
        Sprite thisSprite = null;

        int index = -1;
        for (int i = 0; i < slots.Length; i++)
        {
            // Matches by the playerId stored on each slot's browser, not by slot position. Every
            // slot must have an "Input" child with that component.
            int id = slots[i].transform.Find("Input").GetComponent<PlayerCharacterBrowser>().playerId;
            if (id == playerId)
            {
                index = i;
                break;
            }
        }
        // With no match, index stays -1 and null is returned. Callers that dereference the result
        // will throw.
        if (index != -1)
        {
            Transform slot = slots[index].GetComponentInChildren<Transform>();
            GameObject playerImageObject = slot.Find("Player").gameObject;

            thisSprite = playerImageObject.GetComponent<Image>().sprite;
        }
        return thisSprite;
    }

    public PlayerCharacterBrowser GetPlayerCharacterBrowser(int playerId)
    {
        PlayerCharacterBrowser characterBrowser = null;

        int index = -1;
        for (int i = 0; i < slots.Length; i++)
        {
            int id = slots[i].transform.Find("Input").GetComponent<PlayerCharacterBrowser>().playerId;
            if (id == playerId)
            {
                index = i;
                break;
            }
        }
        if (index != -1)
        {
            Transform slot = slots[index].GetComponentInChildren<Transform>();
            GameObject characterBrowserObject = slot.Find("Input").gameObject;

            characterBrowser = characterBrowserObject.GetComponent<PlayerCharacterBrowser>();
        }
        return characterBrowser;
    }

    public void RemovePlayerFromSlot(int index, int id, bool playerWasReady)
    {
        Transform slot = slots[id - 1].GetComponentInChildren<Transform>();
        GameObject playerImageObject = slot.Find("Player").gameObject;
        Sprite playerSprite = playerImageObject.GetComponent<Image>().sprite;
        playerImageObject.GetComponent<Image>().sprite = noPlayerAdded;
        // Removes the player's carousel so that AddCharacterSpritesToPlayer can add a new one when
        // they rejoin.
        playerSpecificSprites.Remove(id);
        // Only a ready player had claimed the character shown, so only then is it freed for others.
        if (playerWasReady)
        {
            // The key is the sprite that was on screen before the reset above, which is why it was
            // read first.
            lockedPlayers[playerSprite] = false;
        }

        PlayerCharacterBrowser characterBrowser = GetPlayerCharacterBrowser(id);
        characterBrowser.playerReady = false;
        characterBrowser.gamepadNumber = 0;

        if (!playerWasReady)
        {
            // A player who has not readied still has the character browse arrows shown. Toggling
            // hides them.
            TogglePanel("Arrows" + id);
        }
        else
        {
            // Only a ready player was registered with GameManager, so only then is it told to drop
            // them.
            GameManager.instance.RemovePlayer(index, id);
            GameObject infoPanel = GetPanel("Info");
            if (infoPanel != null)
            {
                infoPanel.SetActive(false);
            }
        }
        // Score entries are keyed by player id and are cleared either way.
        if (ScoreManager.scoreList.ContainsKey(id))
        {
            ScoreManager.scoreList.Remove(id);
        }
        // An empty heading makes ChangeTextInLobbySlot write "No player" in black. This works
        // because the browser keeps its playerId after the reset above.
        ChangeTextInLobbySlot(String.Empty, "Press x to join", id);
    }

    public void ChangeWeaponSprite(int playerID, Sprite image)
    {
        Transform[] playerPanelValues = GetPlayerPanelChildren(playerID);
        GameObject weapon = null;

        for (int i = 0; i < playerPanelValues.Length; i++)
        {
            // Scans every transform of the player panel and keeps the last one with a direct
            // "WeaponIcon" child. If none exists, weapon stays null and the sprite assignment
            // throws.
            if (playerPanelValues[i].Find("WeaponIcon"))
            {
                weapon = playerPanelValues[i].Find("WeaponIcon").gameObject;
            }
        }

        weapon.GetComponent<Image>().sprite = image;
    }
    #endregion

    #region Panel Toggle
    public void TogglePanel(string name)
    {
        if (panelsDictionary.ContainsKey(name))
        {
            // Flips activeSelf, so calling it twice restores the original state.
            panelsDictionary[name].SetActive(!panelsDictionary[name].activeSelf);
        }
        else
        {
            Debug.Log(name + " dont exist");
        }
    }

    public void TogglePanel(string name, float time)
    {
        // The coroutine runs on this MonoBehaviour, so it stops if this object is disabled or
        // destroyed.
        toggleAndWaitCoroutine = TogglePanelAndWait(name, time);
        StartCoroutine(toggleAndWaitCoroutine);  
    }

    public void TogglePanel(GameObject panel)
    {
        if(panel != null)
        {
            panel.SetActive(!panel.activeSelf);
        }
        else
        {
            Debug.Log(name + " dont exist");
        }
    }

    public bool GetPanelisActive(string key)
    {
        
        if (panelsDictionary.ContainsKey(key))
        {
            // Reads activeSelf, so a panel switched on under an inactive parent still counts as
            // active. Unknown keys give false.
            if(panelsDictionary[key].activeSelf)
            return true;
            else
                return false;
        }
        return false;
    }

    #endregion

    #region Playerpanel Setters

    // Toggle ultimate ready text on or off for certain player
    public void ToggleUltimateUIText(int playerID)
    {
        Transform[] playerPanelValues = GetPlayerPanelChildren(playerID);
        for (int i = 0; i < playerPanelValues.Length; i++)
        {
            if (playerPanelValues[i].Find("Ulti-Text") != null)
            {
                GameObject text = playerPanelValues[i].Find("Ulti-Text").gameObject;
                // Flips based on activeInHierarchy. A text under an inactive parent reads false
                // and is therefore switched on.
                text.SetActive(!text.activeInHierarchy);
            }
        }
    }


    // Change the health image fill amount for a specific player
    public void SetUIHealth(int playerID, int realHealth, int maxHealth)
    {
        // The float cast avoids integer division. For example, 75 / 100 gives 0.75, where integer
        // division would give 0.
        float fillAmount = realHealth / (float)maxHealth;
        Transform[] playerPanelValues = GetPlayerPanelChildren(playerID);
        GameObject healthBar = null;

        for (int i = 0; i < playerPanelValues.Length; i++)
        {
            if (playerPanelValues[i].Find("HP"))
            {
                healthBar = playerPanelValues[i].Find("HP").gameObject;
            }
        }

        healthBar.GetComponent<Image>().fillAmount = fillAmount;
    }

    public void SetUIHealth(int playerID, float timer, float reviveTime)
    {
        // Reused as a revive progress bar. For example, a timer of 1.5 with a reviveTime of 3
        // fills the HP image to 0.5.
        float fillAmount = timer / reviveTime;
        Transform[] playerPanelValues = GetPlayerPanelChildren(playerID);
        GameObject healthBar = null;

        for (int i = 0; i < playerPanelValues.Length; i++)
        {
            if (playerPanelValues[i].Find("HP"))
            {
                healthBar = playerPanelValues[i].Find("HP").gameObject;
            }
        }

        healthBar.GetComponent<Image>().fillAmount = fillAmount;
    }


    // Change the ultimate image fill amount for a specific player
    public void SetUIUltimate(int playerID, int realUlt, int maxUlt)
    {
        float fillAmount = realUlt / (float)maxUlt;
        Transform[] playerPanelValues = GetPlayerPanelChildren(playerID);
        GameObject ultimateBar = null;

        for (int i = 0; i < playerPanelValues.Length; i++)
        {
            if (playerPanelValues[i].Find("Ult"))
            {
                ultimateBar = playerPanelValues[i].Find("Ult").gameObject;
            }
        }

        ultimateBar.GetComponent<Image>().fillAmount = fillAmount;
    }

    // Change the ultimate image fill amount for a specific player with float as a value
    public void SetUIUltimate(int playerID, float timer, float time)
    {
        // Used for timed ultimate progress, such as draining. A timer of 2 with a time of 8 shows
        // 0.25.
        float fillAmount = timer / time;
        Transform[] playerPanelValues = GetPlayerPanelChildren(playerID);
        GameObject ultimateBar = null;

        for (int i = 0; i < playerPanelValues.Length; i++)
        {
            if (playerPanelValues[i].Find("Ult"))
            {
                ultimateBar = playerPanelValues[i].Find("Ult").gameObject;
            }
        }

        ultimateBar.GetComponent<Image>().fillAmount = fillAmount;
    }

    public void SetUIWeponTimer(int playerID, float realTimer, float maxTime)
    {
        // A realTimer of 3 with a maxTime of 10 shows 0.3 of the weapon timer image.
        float fillAmount = realTimer / maxTime;

        Transform[] playerPanelValues = GetPlayerPanelChildren(playerID);
        GameObject weaponTimer = null;

        for (int i = 0; i < playerPanelValues.Length; i++)
        {
            if (playerPanelValues[i].Find("WeaponTimer"))
            {
                weaponTimer = playerPanelValues[i].Find("WeaponTimer").gameObject;
            }
        }

        weaponTimer.GetComponent<Image>().fillAmount = fillAmount;
    }

    public void SetUIWeponTimer(int playerID)
    {
        Transform[] playerPanelValues = GetPlayerPanelChildren(playerID);
        GameObject weaponTimer = null;

        for (int i = 0; i < playerPanelValues.Length; i++)
        {
            if (playerPanelValues[i].Find("WeaponTimer"))
            {
                weaponTimer = playerPanelValues[i].Find("WeaponTimer").gameObject;
            }
        }

        // Resets the weapon timer image to full.
        weaponTimer.GetComponent<Image>().fillAmount = 1f;
    }

    // Get the playerpanels children with the playerID as a search parameter
    private Transform[] GetPlayerPanelChildren(int playerID)
    {
        GameObject playerPanel;
        // The panel is chosen by slot index, so the player must have a matching browser in slots.
        // The result includes the panel itself followed by its active descendants.
        int slotIndex = GetPlayerCharacterBrowser(playerID).slotIndex;
        if (playerID >= 0)
        {
            playerPanel = PlayerPanels[slotIndex];
        }
        else
        {
            playerPanel = PlayerPanels[slotIndex];
        }
        Transform[] thisPanelValues = playerPanel.GetComponentsInChildren<Transform>();
        return thisPanelValues;
    }
    #endregion

    public GameObject GetPanel(string key)
    {
        if (panelsDictionary.ContainsKey(key))
        {
            return panelsDictionary[key];
        }
        // Unknown keys return null instead of throwing. Several callers dereference the result
        // without checking.
        return null;
    }

    public void AssignPlayerImage(int playerID)
    {
        Transform slot = slots[playerID - 1].GetComponentInChildren<Transform>();
        GameObject playerImageObject = slot.Find("Player").gameObject;
        int slotIndex = GetPlayerCharacterBrowser(playerID).slotIndex;
        // The default is the sprite at the player's slot index. It is replaced below if any
        // character is still free.
        playerImageObject.GetComponent<Image>().sprite = playerSprites[slotIndex].playerSprite;
        

        for (int i = 0; i < playerSprites.Count; i++)
        {
            for (int j = 0; j < lockedPlayers.Count; j++)
            {
                // Picks the first unclaimed character in playerSprites order, shows it in the
                // lobby slot and on the player's panel border, then returns. If all are claimed,
                // the slot-index sprite stays and the panel border is unchanged.
                if (!lockedPlayers[playerSprites[i].playerSprite])
                {
                    playerImageObject.GetComponent<Image>().sprite = playerSprites[i].playerSprite;
                    ChangePlayerSprite(playerID, playerSprites[i].playerSprite);
                    return;
                }
            }
        }
    }

    public void ChangePlayerSprite(int playerID, Sprite image)
    {
        Transform[] playerPanelValues = GetPlayerPanelChildren(playerID);
        GameObject playerImage = null;

        for (int i = 0; i < playerPanelValues.Length; i++)
        {
            // Keeps the last transform with a direct "PlayerBorder" child. If none is found, the
            // assignment throws.
            if (playerPanelValues[i].Find("PlayerBorder"))
            {
                playerImage = playerPanelValues[i].Find("PlayerBorder").gameObject;
            }
        }

        playerImage.GetComponent<Image>().sprite = image;
    }

    #region Text setters
    public void SetTimerPanelText(int time)
    {
        GameObject levelPanel = GetPanel("TimerPanel");
        // The TimerPanel object itself carries the TextMeshProUGUI.
        TextMeshProUGUI textMesh = levelPanel.GetComponent<TextMeshProUGUI>();
        // Concatenation with String.Empty turns the int into its decimal text, so 3 becomes "3".
        textMesh.text = String.Empty + time;
    }

    public void SetTimerPanelText(string time)
    {
        GameObject levelPanel = GetPanel("TimerPanel");
        TextMeshProUGUI textMesh = levelPanel.GetComponent<TextMeshProUGUI>();
        textMesh.text = String.Empty + time;
    }

    public void ChangeTextInPanel(string panelName, string text)
    {
        GameObject panel = GetPanel(panelName);

        if (panel == null)
        {
            Debug.Log("No panel with that name!");
            return;
        }

        TextMeshProUGUI thisText = panel.GetComponent<TextMeshProUGUI>();
        thisText.text = text;

    }

    public void SetTextColorAndAlphaInPanel(string name, Color color, float alpha)
    {
        GameObject panel = GetPanel(name);

        if (panel != null)
        {
            panel.GetComponent<TextMeshProUGUI>().color = color;
            // Alpha is set after color, so it overrides the alpha carried by color.
            panel.GetComponent<TextMeshProUGUI>().alpha = alpha;
        }
    }

    public void SetTextColorAndAlphaInPanel(string name, float alpha)
    {
        GameObject panel = GetPanel(name);

        if (panel != null)
        {
            panel.GetComponent<TextMeshProUGUI>().alpha = alpha;
        }
    }
    #endregion

    #region Coroutines
    private IEnumerator TogglePanelAndWait(string panel, float time)
    {
        // Toggles twice around the wait. A hidden panel is shown for time seconds and then hidden
        // again. WaitForSeconds uses scaled time, so it stalls while Time.timeScale is 0.
        TogglePanel(panel);
        yield return new WaitForSeconds(time);
        TogglePanel(panel);
    }


    /// <summary>
    /// Must be started by the caller with StartCoroutine. It shows "Fight!" for time seconds, then
    /// clears the text and toggles TimerPanel, which hides it if it was visible.
    /// </summary>
    public IEnumerator CountDownTimerShowFight(int time)
    {
        SetTimerPanelText("Fight!");

        yield return new WaitForSeconds(time);
        SetTimerPanelText(String.Empty);
        TogglePanel("TimerPanel");
    }

    #endregion
}
