/*
 * Enemy state that stands still and sweeps a minigun back and forth while firing every tick. Enter
 * picks the closest player and stops the agent. It also fixes the sweep limits, two edge ray
 * directions and the weapon position from the pose at that moment. Each FixedUpdate checks the
 * target and the edge rays, then DecideAction rotates, shoots and, after minimumShootTime, may
 * hand over to another state. Exit clears flags and timers for the next entry.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/States/Minigun")]
public class MinigunState : State
{
    EnemyController _controller;
    bool isLerping;
    float timeStartedLerping;

    Quaternion from;
    Quaternion to;
    /// <summary>
    /// The yaw at Enter. The sweep runs from it to maxRot, back, to minRot, back, and repeats.
    /// </summary>
    Quaternion center;
    Quaternion maxRot;
    Quaternion minRot;

    int lerpDestCounter;

    Vector3 outOfSightMin;
    Vector3 outOfSightMax;

    public LayerMask layermask;

    Vector3 weaponPosition;

    bool outOfSight;

    public MinMax Spread;
    /// <summary>
    /// One sweep leg lasts this many seconds, so a full four-leg cycle takes four times as long.
    /// </summary>
    public float timeToFinishLerp = .1f; //DO NOT CHANGE
    public float minimumShootTime = 3f;
    public float coolDownTime = 1f;
    public float rotationSpeed = 0.05f;

    #region States

    public override void Initialize(Controller owner)
    {
        _controller = (EnemyController)owner;
    }


    public override void Enter()
    {
        _controller.targetPlayer = _controller.GetClosestPlayer(_controller.transform);

        outOfSight = false;

        _controller.agent.isStopped = true;

        //Lerp rotation
        center = _controller.transform.rotation;
        SetMinMaxRotation(_controller.transform.rotation);
        to = maxRot;
        from = center;

        // The edge rays point 20 degrees either side of the forward direction at Enter and do not
        // follow later rotation.
        outOfSightMin = Quaternion.Euler(0, -20, 0) * _controller.transform.forward.normalized;
        outOfSightMax = Quaternion.Euler(0, 20, 0) * _controller.transform.forward.normalized;
        weaponPosition = _controller.GetComponentInChildren<Weapon>().spawnPoint.transform.position;
    }

    public override void FixedUpdate()
    {
        // Each of these transitions returns, so the checks below do not run in the same tick.
        if (!GameManager.instance.activePlayers.Contains(_controller.targetPlayer))
        {
            _controller.TransitionTo<HunterPatrolState>();
            return;
        }

        // A zero vector from GetClosestPlayerPosition is taken to mean no player, which sends the
        // enemy to idle.
        if (_controller.GetClosestPlayerPosition(_controller.transform) == Vector3.zero)
        {
            _controller.TransitionTo<IdleState>();
            return;
        }
        // Inside FixedUpdate, Time.deltaTime equals the fixed step. With the second increment in
        // DecideAction the timer gains two steps per tick, so a minimumShootTime of 3 is reached
        // after about 1.5 s.
        _controller.StateTimer += Time.deltaTime;

        float distance = Vector3.Distance(_controller.transform.position, _controller.GetClosestPlayerPosition(_controller.transform));

        CheckIfGunCanHit();

        DecideAction(distance);
    }

    void DecideAction(float distance)
    {
        // Once outOfSight is set, the sweep stops but firing continues.
        if (!outOfSight)
        {
            if (!isLerping)
            {
                timeStartedLerping = Time.time;
                isLerping = true;
            }
            RotateMinigunClamped();
        }

        Shoot();
        _controller.StateTimer += Time.fixedDeltaTime;
        // Example with attackDistance 10: at 10 or more the enemy returns to patrol, at 7 or less
        // it changes aim, and between these it keeps firing unless outOfSight is set.
        if (_controller.StateTimer >= minimumShootTime)
        {
            if (outOfSight)
            {
                _controller.TransitionTo<ChangeAimState>();
            }

            if (distance >= _controller.attackDistance)
            {
                _controller.TransitionTo<HunterPatrolState>();
            }

            if (distance <= _controller.attackDistance * 0.7f)
            {
                _controller.TransitionTo<ChangeAimState>();
            }
        }
    }

    void Shoot()
    {
        if (_controller.GetComponentInChildren<Weapon>() != null)
        {
            _controller.GetComponentInChildren<Weapon>().Shoot(-1);
        }
        else
        {
            Debug.Log("No weapon assigned on enemy!");
            return;
        }
    }

    void RotateMinigunClamped()
    {
        if (isLerping)
        {


            float timeSinceStarted = Time.time - timeStartedLerping;
            // Quaternion.Lerp clamps its factor, so any overshoot lands on the leg's end; 0.05 s
            // into a 0.1 s leg the turn is halfway. Each finished leg clears isLerping, and
            // DecideAction restarts the clock for the next leg.
            float percentageComplete = timeSinceStarted / timeToFinishLerp;
            _controller.transform.rotation = Quaternion.Lerp(from, to, percentageComplete);

            if (percentageComplete >= 1.0f)
            {
                switch (lerpDestCounter)
                {
                    case 0:
                        to = center;
                        from = maxRot;
                        lerpDestCounter++;
                        break;
                    case 1:
                        from = center;
                        to = minRot;
                        lerpDestCounter++;
                        break;
                    case 2:
                        from = minRot;
                        to = center;
                        lerpDestCounter++;
                        break;
                    case 3:
                        from = center;
                        to = maxRot;
                        lerpDestCounter = 0;
                        break;
                    default:
                        break;
                }
                isLerping = false;
            }
        }
    }

    void CheckIfGunCanHit()
    {
        Vector3 height = new Vector3(0f, 0.5f, 0f);
        // outOfSight is set when either edge ray's first hit on layermask has a root tagged
        // Player, and it stays set until Exit.
        if (Physics.Raycast(weaponPosition, outOfSightMin, out RaycastHit minHit, _controller.attackDistance, layermask))
        {
            if (minHit.collider.transform.root.tag == "Player")
            {
                outOfSight = true;
            }
        }
        if (Physics.Raycast(weaponPosition, outOfSightMax, out RaycastHit maxHit, _controller.attackDistance, layermask))
        {
            if (maxHit.collider.transform.root.tag == "Player")
            {
                outOfSight = true;
            }
        }


        //DEBUG
        Debug.DrawRay(weaponPosition, outOfSightMin * _controller.attackDistance, Color.yellow);
        Debug.DrawRay(weaponPosition, outOfSightMax * _controller.attackDistance, Color.blue);
    }

    private void SetMinMaxRotation(Quaternion rotation)
    {
        // Example: a yaw of 90 with Spread from -30 to 30 gives limits of 60 and 120 degrees.
        float min = (rotation.eulerAngles.y + Spread.min);
        float max = (rotation.eulerAngles.y + Spread.max);

        minRot.eulerAngles = new Vector3(rotation.eulerAngles.x, min, rotation.eulerAngles.z);
        maxRot.eulerAngles = new Vector3(rotation.eulerAngles.x, max, rotation.eulerAngles.z);
    }

    public override void Exit()
    {
        isLerping = false;
        outOfSight = false;
        _controller.agent.isStopped = false;
        _controller.UpdateTargetTimer = 0;
        _controller.StateTimer = 0;
        coolDownTime = 1;
    }
    #endregion

}
