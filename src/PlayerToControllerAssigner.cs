/*
 * Runs the lobby. Controllers join by pressing interact and take the lowest free of four player
 * slots, then ready up or leave with cancel. Once every player is ready, an interact press loads
 * the next scene. State lives in collections keyed by controller number (assignedControllers,
 * isReady, playerControllerandNumber) plus the four-entry pickedPlayerNumbers slot list, and every
 * join or leave updates them together. Ready players are also registered with GameManager, which
 * removal consults first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Script to assign playercharacters to controllers depending on how many are connected.
/// Can run in any scene and will work as long as all UI infortmation is correctly stored in UIManager
/// </summary>
public class PlayerToControllerAssigner : MonoBehaviour
{
    private List<int> assignedControllers;
    private Dictionary<int, bool> isReady;
    private Dictionary<int, int> playerControllerandNumber = new Dictionary<int, int>();
    private List<Sprite> pickedCharacters;
    private List<int> pickedPlayerNumbers;

    private void Start()
    {
        assignedControllers = new List<int>();
        isReady = new Dictionary<int, bool>();
        pickedCharacters = new List<Sprite>();
        pickedPlayerNumbers = new List<int>();

        // Each entry is a player slot: 0 means free, otherwise it holds that slot's player number,
        // so at most four players can join.
        for (int i = 0; i < 4; i++)
        {
            pickedPlayerNumbers.Add(0);
        }
    }

    private void Update()
    {
        // StartGame runs before PlayerReady, and both run before the join scan. The press that
        // joins a controller cannot also ready it in that frame, and the press that readies the
        // last player cannot start the game.
        StartGame();
        PlayerReady();
        CheckBack();

        RemovePlayerToController();

        TogglePVPRules();

        //Look for buttons pressed, loops 5 times, five being the max number of controllers connected to Unity.
        for (int i = 1; i <= 5; i++)
        {
            // Controllers 1 to 5 are scanned. Assigned ones are skipped, so their interact press
            // only counts as ready or start.
            if (assignedControllers.Contains(i))
            {
                continue;
            }

            if (Input.GetButtonDown("DS4_Interact" + i))
            {
                AddPlayerController(i);
                // At most one controller joins per frame.
                break;
            }

            
        }
    }

    /// <summary>
    /// Added a player to a certain controller
    /// </summary>
    public void AddPlayerController(int controller)
    { 
        //Take the first free player number
        int _playerNumber = 0;
        // Takes the lowest free slot: with slots [1,0,3,0], index 1 is free and the player becomes
        // number 2.
        for (int i = 0; i < pickedPlayerNumbers.Count; i++)
        {
            if (pickedPlayerNumbers[i] == 0)
            {
                _playerNumber = i + 1;
                pickedPlayerNumbers[i] = _playerNumber;
                break;
            }
        }

        //No free player slot left
        if (_playerNumber == 0)
        {
            // With all four slots taken, the controller is not recorded, so it can try again on a
            // later press.
            return;
        }

        //Hide the info panel
        GameObject _infoPanel = UIManager.instance.GetPanel("Info");
        if (_infoPanel != null)
        {
            _infoPanel.SetActive(false);
        }

        SoundManager.instance.PlayOneShot(SoundManager.OneShots.Select);

        //Assigns playercharacter to controller
        playerControllerandNumber.Add(controller, _playerNumber);
        Debug.Log("Player Id: " + _playerNumber + " with controller " + controller + " added");
        AddSpecificPlayerLobbyUI(_playerNumber);

        //Add to list of assigned controllers and then to isReady dictionary
        assignedControllers.Add(controller);

        //Set gamepad number in the selector script
        UIManager.instance.slots[_playerNumber - 1].transform.Find("Input").GetComponent<PlayerCharacterBrowser>().gamepadNumber = controller;

        // AllPlayerReady indexes isReady for every assigned controller, so both collections must
        // gain and lose entries together.
        isReady.Add(controller, false);
    }

    private void AddSpecificPlayerLobbyUI(int playerNumber)
    {
        //Changes UI to show that you have selected your character
        UIManager.instance.AssignPlayerImage(playerNumber);
        UIManager.instance.AddCharacterSpritesToPlayer(playerNumber);
        UIManager.instance.UpdatePlayerSelectionSprite(playerNumber);
        UIManager.instance.TogglePanel("Arrows" + playerNumber);
        UIManager.instance.ChangeTextInLobbySlot("Player", "Ready? Press X", playerNumber);
    }

    /// <summary>
    /// Remove the player bound to a certain controller
    /// </summary>
    private void RemovePlayerToController()
    {
        // A controller of 0 marks that no removal is pending.
        IdAndController _PlayerControllerCouple = new IdAndController(0,0,0);

        for (int i = 0; i < assignedControllers.Count; i++)
        {
            if (Input.GetButtonDown("DS4_Cancel" + assignedControllers[i]))
            {
                // Ready players are looked up in GameManager. If it returns controller 0, the pair
                // is built from local data instead. When several pads cancel in one frame the last
                // one wins, so only one player leaves per frame.
                _PlayerControllerCouple = GameManager.instance.GetPlayerNumberAndController(assignedControllers[i]);
                if(_PlayerControllerCouple.controller == 0)
                {
                    _PlayerControllerCouple.index = assignedControllers[i] - 1;
                    _PlayerControllerCouple.id = playerControllerandNumber[assignedControllers[i]];
                    _PlayerControllerCouple.controller = assignedControllers[i];
                }
                
            }
        }

        if(_PlayerControllerCouple.controller != 0)
        {
            Debug.Log("Removed player " + _PlayerControllerCouple.id + " with controller " + _PlayerControllerCouple.controller);
            // isReady is read before its entry is removed, so the slot UI can tell a ready player
            // from one still choosing.
            UIManager.instance.RemovePlayerFromSlot(_PlayerControllerCouple.index, _PlayerControllerCouple.id, isReady[_PlayerControllerCouple.controller]);
            assignedControllers.Remove(_PlayerControllerCouple.controller); 
            playerControllerandNumber.Remove(_PlayerControllerCouple.controller);
            isReady.Remove(_PlayerControllerCouple.controller);

            //Free the player number again
            for (int i = 0; i < pickedPlayerNumbers.Count; i++)
            {
                // Freeing the slot lets AddPlayerController hand out the same number again.
                if (pickedPlayerNumbers[i] == _PlayerControllerCouple.id)
                {
                    pickedPlayerNumbers[i] = 0;
                }
            }
        }
}

    private void CheckBack()
    {
        if (CheckIfBackIsPossible() && Input.GetButtonDown("DS4_Cancel_All"))
        {
            GameManager.instance.LoadNewScene(2);
        }
    }

    private bool CheckIfBackIsPossible()
    {
        bool _backIsPossible = false;

        // BackPanel is shown when the lobby is empty and hidden once anyone joins. Going back is
        // allowed whenever no controller is assigned.
        if (assignedControllers.Count == 0 && !UIManager.instance.GetPanelisActive("BackPanel"))
        {
            _backIsPossible = true;
            UIManager.instance.TogglePanel("BackPanel");
        }

        if (assignedControllers.Count >= 1 && UIManager.instance.GetPanelisActive("BackPanel"))
        {
            _backIsPossible = false;
            UIManager.instance.TogglePanel("BackPanel");
        }

        if (assignedControllers.Count == 0)
        {
            _backIsPossible = true;
        }

        return _backIsPossible;
    }

    private void PlayerReady()
    {
        if (assignedControllers.Count == 0)
        {
            return;
        }

        for (int i = 0; i < assignedControllers.Count; i++)
        {
            //Check if button is pressed
            if (isReady.ContainsKey(assignedControllers[i]) && Input.GetButtonDown("DS4_Interact" + assignedControllers[i]) && UIManager.instance.CheckIfCharacterIsTaken(playerControllerandNumber[assignedControllers[i]]))
            {
                // Readying needs the interact press and a true result from CheckIfCharacterIsTaken
                // for this player number. GameManager then records the controller and number, and
                // its returned index and id drive the slot UI.
                isReady[assignedControllers[i]] = true;
                SoundManager.instance.PlayOneShot(SoundManager.OneShots.Select);
                GameManager.instance.AddPlayer(assignedControllers[i], playerControllerandNumber[assignedControllers[i]]);
                IdAndController _playerAndController = GameManager.instance.GetPlayerNumberAndController(assignedControllers[i]);
                UpdateSpecificReadyPlayerUI(_playerAndController.index, _playerAndController.id);
            }
                
            // In Lobby_PVP the need-more-players panel is refreshed once per assigned controller
            // each frame.
            if (GameManager.instance.SceneNames[0] == "Lobby_PVP") //if we are in lobby pvp
            {
                TogglePlayerRequiredPanel();
            }
        }
    }

    private void UpdateSpecificReadyPlayerUI(int index, int playerNumber)
    {
        UIManager.instance.ChangeTextInLobbySlot("Player", "Ready!", playerNumber);
        // The slot comes from the player's character browser, not from the player number.
        int _slotIndex = UIManager.instance.GetPlayerCharacterBrowser(playerNumber).slotIndex;
        UIManager.instance.slots[_slotIndex].transform.Find("Input").GetComponent<PlayerCharacterBrowser>().playerReady = true;
        UIManager.instance.ChangePlayerSelectionSprite(_slotIndex);
        UIManager.instance.TogglePanel("Arrows" + playerNumber);
    }

    private bool AllPlayerReady()
    {
    
        bool _allReady = true;
        // An empty lobby never counts as all ready.
        if(assignedControllers.Count == 0)
        {
            return false;
        }

        if (isReady.Count != 0)
        {
            for (int i = 0; i < assignedControllers.Count; i++)
            {
                // One unready controller is enough to make the result false.
                if (!isReady[assignedControllers[i]])
                {
                    _allReady = false;
                }
            }
        }
        else
        {
            _allReady = false;
        }

        return _allReady;
    }

    private void StartGame()
    {
        if (AllPlayerReady())
        {
            bool _StartNextScene = false;
            // The info panel appears once everyone is ready, if the scene and player count allow
            // it.
            if(UIManager.instance.GetPanelisActive("Info") == false && CheckIfPanelShouldBeToggled())
            {
                UIManager.instance.TogglePanel("Info");
            }
            

            // An interact press from any ready controller starts the game.
            foreach (int item in isReady.Keys)
            {
                if (Input.GetButtonDown("DS4_Interact" + item))
                {
                    _StartNextScene = true;
                }
            }

            if (_StartNextScene)
            {
                DecideActionBasedOnGameMode();
            }
        }
    }

    private void DecideActionBasedOnGameMode()
    {
        switch (GameManager.instance.SceneNames[0])
        {
            case "Bootstrap":
                GameManager.instance.LoadNewScene(1);
                break;
            case "Lobby_PVP":
                TogglePlayerRequiredPanel();
                // Lobby_PVP needs at least two controllers. With one, the start press only shows
                // the need-more-players panel.
                if(assignedControllers.Count > 1)
                {
                    GameManager.instance.LoadNewScene(1);
                }
                break;
            default: //load map scene
                GameManager.instance.LoadNewScene(1);
                break;
        }
    }

    private bool CheckIfPanelShouldBeToggled()
    {
        bool shouldBeToggled = false;
        // Other scene names never show the info panel, yet DecideActionBasedOnGameMode still loads
        // scene 1 for them.
        if (GameManager.instance.SceneNames[0] == "Lobby_PVP" && assignedControllers.Count > 1)
        {
            shouldBeToggled = true;
        }else if (GameManager.instance.SceneNames[0] == "Bootstrap")
        {
            shouldBeToggled = true;
        }

        return shouldBeToggled;
    }

    //show informationPanel in Lobby_PVP scene when more players are needed
    private void TogglePlayerRequiredPanel()
    {
        // The panel is shown with exactly one controller and hidden with two or more. With none it
        // stays as it is.
        if(assignedControllers.Count == 1 && !UIManager.instance.GetPanelisActive("NeedMorePlayers"))
        {
            UIManager.instance.TogglePanel("NeedMorePlayers");
        }

        if(assignedControllers.Count > 1 && UIManager.instance.GetPanelisActive("NeedMorePlayers"))
        {
            UIManager.instance.TogglePanel("NeedMorePlayers");
        }
    }

    //In lobby_pvp, press triamgle to toggle PVP rules
    private void TogglePVPRules()
    {
        // The triangle press reaches GameManager.extraMethod only in PVP mode.
        if(GameManager.instance.GetGameMode() == GameManager.GameMode.PVP && Input.GetButtonDown("DS4_Triangle_All"))
        {
            GameManager.instance.extraMethod.Invoke();
        }
    }

}
