using UnityEngine;
using TMPro;

/// <summary>
/// Normal state for the players
/// </summary>
[CreateAssetMenu(menuName = "Player/States/Normal")]
 public class NormalState : State
{
    private PlayerController _controller;
    private int _playerNumber;
    private int _playerHealth;
    private bool _canRevive;

    //Used for pushing moveable objects
    GameObject pushableObject;
    bool isPushing = false;
    /// <summary>
    /// Length in world units of the forward ray used to find pushable objects.
    /// </summary>
    float distance = 2f;


    public override void Initialize(Controller owner)
    {
        _controller = (PlayerController)owner;
    }


    //Runs when the player enters the normal state
    public override void Enter()
    {
        //Fetch variables
        _playerNumber = _controller.GetComponent<Player>().playerNumber;
        // Cached on entry; CheckPlayerHealth reads health again every frame.
        _playerHealth = _controller.GetComponent<Player>().health;
    }

    //Runs while the player is in normal state
    public override void Update()
    {
        //Sends the inputs to the controller
        _controller.CheckInputs();

        //Checks the players health and triggers certain methods
        CheckPlayerHealth();

        //Checks if the player can be revived and triggers certain methods
        CheckRevive();

        //Checks if the player can push moveable objects and triggers certain methods
        PushObject();
    }

    //Checks the players health and changes state if the players health is zero
    private void CheckPlayerHealth()
    {
        _playerHealth = _controller.GetComponent<Player>().health;
        // DamagePlayer can drive health below zero, so any value under 1 counts as dead.
        if (_playerHealth < 1)
        {
            _controller.TransitionTo<DeathState>();
        }
    }

    /// <summary>
    /// canRevive is set outside this state; holding Interact on this player's own gamepad starts
    /// the revive.
    /// </summary>
    private void CheckRevive()
    {
        //Fetches the bool from the playerController
        _canRevive = _controller.canRevive;

        //If the player can be revived then you hold the button to revive and changes state
        if (_canRevive && Input.GetButton("DS4_Interact" + _controller._gamepadNumber))
        {
            _controller.TransitionTo<ReviveState>();
        }
    }


    //Checks if the player hits a moveable object and starts or stops pushing
    private void PushObject()
    {
        //Raycasts forward from the player to find an object in front of it
        RaycastHit hit;
        // The ray starts at the player's pivot and follows its facing, so pushing needs the player
        // to aim at the object.
        if (Physics.Raycast(_controller.gameObject.transform.position, _controller.gameObject.transform.TransformDirection(Vector3.forward), out hit, distance) && hit.collider.gameObject.CompareTag("Pushable"))
        {
            //Check if the hit object has tag pushable
            if(hit.collider.gameObject.CompareTag("Pushable"))
            {
                //Informing the player that they can push the object, and keeping a reference to the object
                _controller._interactText.text = "Hold (X) to Push";
                pushableObject = hit.collider.gameObject;

                //Check if player holds the button
                if (Input.GetButton("DS4_Interact" + _controller._gamepadNumber))
                {
                    //Player is already pushing an object, nothing happens
                    if(isPushing)
                    {
                        // While the button stays held, beingPushed is not written again every
                        // frame.
                        return;
                    }

                    //Player starts pushing the object
                    pushableObject.GetComponent<Moveable>().beingPushed = true;
                    isPushing = true;
                }
                else
                {
                    //Is pushing, stop pushing
                    pushableObject.GetComponent<Moveable>().beingPushed = false;
                    // Releasing the button while facing the object stops the push.
                    isPushing = false;
                }
            }
        }
        else
        {
            // The last pushed object is still referenced here, so it is released even after it
            // leaves the ray.
            _controller._interactText.text = string.Empty;
            //Stop pushing
            if (pushableObject != null)
            {
                pushableObject.GetComponent<Moveable>().beingPushed = false;
                isPushing = false;
            }
        }
    }
}
