using UnityEngine;

[CreateAssetMenu(menuName = "Player/States/Revive")]
public class ReviveState : State
{
    private PlayerController _controller;
    private int _playerNumber;

    private float reviveTimer;
    /// <summary>
    /// Seconds Interact must be held to revive.
    /// </summary>
    private float reviveCastTime = 2;


    public override void Initialize(Controller owner)
    {
        _controller = (PlayerController)owner;
    }

    public override void Enter()
    {
        // Reset on every entry, so letting go restarts the revive from zero.
        reviveTimer = 0;
        _controller._inputs = Vector3.zero;
        _playerNumber = _controller.GetComponent<Player>().playerNumber;
        Debug.Log("REVIVESTATE");
    }

    public override void Update()
    {
        //Count down timer and update UI
        reviveTimer += Time.deltaTime;
        if (reviveTimer <= reviveCastTime)
        { 
            // The teammate's health bar doubles as progress: 1 of 2 seconds shows half full.
            UIManager.instance.SetUIHealth(_controller.otherPlayerController.GetComponent<Player>().playerNumber, reviveTimer, reviveCastTime);
        }

        //Check if the timer has ended while you are still holding the button and not updated the player status ie. if you have exited the revive state or not
        if (reviveTimer >= reviveCastTime && _controller.canRevive)
        {
            //Revive the player
            _controller.otherPlayerController.GetComponent<Player>().health = 10;

            //Update UI and reset variables
            UIManager.instance.SetUIHealth(_controller.otherPlayerController.GetComponent<Player>().playerNumber, _controller.otherPlayerController.GetComponent<Player>().health, _controller.otherPlayerController.GetComponent<Player>().maxHealth);
            // Health is set to a flat 10, not maxHealth; the teammate's DeathState sees it at 1 or
            // above and leaves. Clearing canRevive makes the revive happen once and triggers the
            // exit below.
            reviveTimer = 0;
            _controller.canRevive = false;

            ScoreManager.instance.AddReviveToPlayer(_playerNumber);
        }

        //If you let go of the button - back to normal state
        if (!Input.GetButton("DS4_Interact" + _controller._gamepadNumber) || _controller.canRevive == false)
        {
            // Restores the teammate's real health display when leaving, whether the revive
            // finished or was cancelled.
            UIManager.instance.SetUIHealth(_controller.otherPlayerController.GetComponent<Player>().playerNumber, _controller.otherPlayerController.GetComponent<Player>().health, _controller.otherPlayerController.GetComponent<Player>().maxHealth);
            _controller.TransitionTo<NormalState>(); 
        }
    }
}
