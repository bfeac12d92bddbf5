using UnityEngine;

/// <summary>
/// Death state for the players
/// </summary>
[CreateAssetMenu(menuName = "Player/States/Death")]
 public class DeathState : State
{
    /// <summary>
    /// Initialize casts the owner, so this state only works on a PlayerController; any other
    /// Controller throws InvalidCastException.
    /// </summary>
    private PlayerController _controller;
    private int _playerHealth;

    public override void Initialize(Controller owner)
    {
        _controller = (PlayerController)owner;
    }

    //Runs when the player enters the death state
    public override void Enter()
    {
        //Reset variables
        _controller._inputs = Vector3.zero;
        // Cleared so a stale stick value is not used by Move on the first physics step after
        // returning to NormalState.
        _controller._rotationInput = Vector3.zero;
        
        //Play sound
        SoundManager.instance.PlayOneShot(SoundManager.OneShots.PlayerDeath, transform.position);

        //Add to the kill score of the opponent
        ScoreManager.instance.AddDeathToPlayer(_controller.id);
       
        //Tell the controller that the player is dead
        _controller.isDead = true;

        //Disable some variables
        _controller.GetComponent<Player>().ToggleCrossHair();
        // Exit turns the agent back on and toggles the crosshair again, so Enter and Exit must
        // stay paired.
        _controller.agent.enabled = false;

        //Do interactions with the current pickup
        if (_controller.gameObject.GetComponent<Player>().currentPickUp != null)
        {
            // Passive pickups run their own teardown instead of being destroyed outright.
            if (_controller.gameObject.GetComponent<Player>().currentPickUp.CompareTag("Passive"))
            {
                _controller.gameObject.GetComponent<Player>().currentPickUp.GetComponent<Passive>().OnDestruction();
            }
            else
            {
                Destroy(_controller.gameObject.GetComponent<Player>().currentPickUp);
            }
        }
    }

    //Runs while the player is in the death state
    public override void Update()
    {
        _playerHealth = _controller.GetComponent<Player>().health; 
        // Revival is detected only by polling health, which another player's ReviveState raises to
        // 1 or above.
        if (_playerHealth >= 1)
        {
            _controller.TransitionTo<NormalState>();
            _controller.isDead = false;
        }
    }

    //Runs when the player transitions to another state
    public override void Exit()
    {
        //Update UI
        UIManager.instance.SetUIHealth(_controller.GetComponent<Player>().playerNumber,
                                       _controller.GetComponent<Player>().health,
                                       _controller.GetComponent<Player>().maxHealth);

        //Toggle some variables
        _controller.GetComponent<Player>().ToggleCrossHair(); 
        // Refreshed after the revive so the bar shows the restored health.
        _controller.GetComponent<Player>().UpdatePlayerHealthbar();
        _controller.agent.enabled = true;
    }
}
