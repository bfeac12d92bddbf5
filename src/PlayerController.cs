/*
 * Reads one gamepad's sticks and buttons into movement, aiming, firing and ultimate use, and moves
 * the NavMeshAgent from them on physics steps. The active state calls CheckInputs each frame,
 * which fills _inputs and turns the transform only in NormalState. FixedUpdate then applies
 * _inputs through Move, also only in NormalState. States that zero _inputs on entry, such as death
 * and revive, stop any leftover movement this way.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using TMPro;

public class PlayerController : Controller
{
    private float movementSpeed;
    [Header("Movement & Rotation")]
    public float deadzone = 0.25f;
    public float rotationSpeed = 10;
    public Vector3 _inputs = Vector3.zero;
    public Vector3 _rotationInput;
    public bool invertedMovement;
    public bool lockedInput;

    private int playerNumber;
    private int _health;
    [HideInInspector] public int _gamepadNumber;

    public bool canRevive;
    public PlayerController otherPlayerController;
    public bool isDead;

    Vector3 oldPosition;

    [HideInInspector]public NavMeshAgent agent;

    public TextMeshPro _interactText;

    // Called before the first frame update
    void Start()
    {
        // Gamepad and player numbers are copied from the Player on the same object, and the player
        // number is reused as id. _interactText is taken from the second child, so child order
        // matters.
        _gamepadNumber = GetComponent<Player>().gamepadNumber;
        playerNumber = GetComponent<Player>().playerNumber;
        id = playerNumber;
        agent = GetComponent<NavMeshAgent>();
        _interactText = this.gameObject.transform.GetChild(1).GetComponent<TextMeshPro>();
    }

    // Called once every fixed-interval per second, the interval depends on how many frames are being made per second
    private void FixedUpdate()
    {
        Move();
    }

    /// Check my controller inputs to see if i should move
    public void CheckInputs()
    {
        if (CurrentState is NormalState && _gamepadNumber != 0 && !lockedInput)
        {
            CheckMoveInputs();
            CheckRotationInputs();
            FireWeapon();
            CheckForButtonInput();
            UseUltimate();
        }
    }

    private void CheckMoveInputs()
    {
        //Movement input, up down and left right
        _inputs = Vector3.zero;
        // Axis names append the gamepad number, e.g. gamepad 2 reads J_DS4_LeftHorizontal2, so
        // each pad needs its own set of axes.
        _inputs.x = Input.GetAxis("J_DS4_LeftHorizontal" + _gamepadNumber);
        _inputs.z = Input.GetAxis("J_DS4_LeftVertical" + _gamepadNumber);

        //Swaps direction
        if (invertedMovement)
        {
            _inputs.x *= -1;
            _inputs.z *= -1;
        }
    }

    private void CheckRotationInputs()
    {
        //Rotation input
        _rotationInput = new Vector3(Input.GetAxis("J_DS4_RightHorizontal" + _gamepadNumber), 0f, Input.GetAxis("J_DS4_RightVertical" + _gamepadNumber));
        // A stick deflection at or below deadzone keeps the current facing. Otherwise Slerp covers
        // deltaTime * rotationSpeed of the remaining angle, e.g. 0.016 s * 10 = 0.16.
        if (_rotationInput.magnitude > deadzone)
        {
            Quaternion newRotation = Quaternion.LookRotation(_rotationInput, Vector3.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime * rotationSpeed);
        }
    }

    private void FireWeapon()
    {
        if (GetComponent<Player>().currentWeapon != null)
        {
            //Fires weapon when hitting the shoot button
            if (Input.GetButton("DS4_Shoot" + _gamepadNumber))
            {
                // GetButton is true on every held frame, so Shoot is called each frame the button
                // is down.
                Weapon _weapon = GetComponent<Player>().currentWeapon.GetComponent<Weapon>();
                _weapon.Shoot(playerNumber);
            }

            //If you have weapon with on button up, it shoots when this button is relealesd.
            if (Input.GetButtonUp("DS4_Shoot" + _gamepadNumber))
            {
                GetComponent<Player>().currentWeapon.GetComponent<Weapon>().OnShootButtonUp();
            }
        }
    }

    private void UseUltimate()
    {
        // Acts only with a full resource. While held, Player.UseUltimateResource does nothing
        // again until its reset coroutine has run.
        if (Input.GetButton("DS4_Ultimate" + _gamepadNumber) && GetComponent<Player>().UltimateResource == GetComponent<Player>().MaxUltimateResource)
            {
                GetComponent<Player>().UseUltimateResource();
            }
    }

    private void CheckForButtonInput()
    {
        if (Input.GetButtonUp("DS4_Square" + _gamepadNumber))
        {
            XmasMode.instance.Toggle();
        }

    }

    // Deals with player translation
    private void Move()
    {
        if (CurrentState is NormalState)
        {
            // Each step moves input * agent speed * fixedDeltaTime, e.g. full stick, speed 5 and a
            // 0.02 s step give 0.1 units.
            agent.Move(_inputs * agent.speed * Time.fixedDeltaTime);
        }
    }

    public Vector3 GetInputVector()
    {
        return _inputs;
    }
}
