/*
 * Enemy state that stands still and fires at the closest player. Enter stops the agent and caches
 * that player and its position. Each FixedUpdate leaves for patrol or idle if no target remains,
 * and for search if line of sight to the cached position fails. Otherwise it shoots while the
 * target is close enough. Exit restores turnDuration and lets the agent move again.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Enemy/States/Shoot")]
public class ShootState : State
{
    public float turnDuration = 0;

    float originalDuration;

    EnemyController _controller;


    float distanceLeft;

    #region States
    public override void Initialize(Controller owner)
    {
        _controller = (EnemyController)owner;
    }

    public override void Enter()
    {
        originalDuration = turnDuration;

        _controller.agent.isStopped = true;
        _controller.targetPlayerPosition = _controller.GetClosestPlayerPosition(_controller.transform);
        _controller.targetPlayer = _controller.GetClosestPlayer(_controller.transform);
    }


    public override void FixedUpdate()
    {
        if (!GameManager.instance.activePlayers.Contains(_controller.targetPlayer))
        {
            _controller.TransitionTo<HunterPatrolState>();
            return;
        }

        if (_controller.GetClosestPlayerPosition(_controller.transform) == Vector3.zero)
        {
            _controller.TransitionTo<IdleState>();
            return;
        }

        float distance = Vector3.Distance(_controller.transform.position, _controller.targetPlayer.transform.position);

        //If line of sight is false
        if (!_controller.CheckLineofSight(_controller.targetPlayerPosition))
        {
            _controller.TransitionTo<SearchState>();
            return;
        }

        DecideAction(distance);
    }

    void DecideAction(float distance)
    {
        //Attack if close 
        if (distance >= _controller.attackDistance + 5f)
        {
            _controller.TransitionTo<HunterPatrolState>();
        }
        else
        {
            Shoot();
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

        // The enemy turns to face the closest player only after a shot is fired; with no weapon it
        // does not turn.
        _controller.transform.LookAt(_controller.GetClosestPlayerPosition(_controller.transform));
    }



    void Turn()
    {
        _controller.UpdateDirection(_controller);
        Quaternion rot = Quaternion.LookRotation(_controller.destination);
        _controller.transform.rotation = Quaternion.Slerp(_controller.transform.rotation, rot, Time.deltaTime * 50);
    }

    public override void Exit()
    {
        turnDuration = originalDuration;
        _controller.agent.isStopped = false;
        _controller.UpdateTargetTimer = 0;
    }

    #endregion

}
