/*
 * An EnemyController state that steers toward the nearest active player on every physics step.
 * Once within attackDistance, and with CheckLineofSight reporting a player, it switches to the
 * attack state picked by EnemyName. With no active players it goes idle. StateTimer is cleared on
 * both entry and exit.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/States/HunterPatrol")]
public class HunterPatrolState : State
{

    EnemyController _controller;
    float distanceLeft;



    public override void Initialize(Controller owner)
    {
        _controller = (EnemyController)owner;
    }

    public override void FixedUpdate()
    {
        _controller.UpdateDirection(_controller);

        if (_controller.GetClosestPlayerPosition(_controller.transform) == Vector3.zero)
        {
            _controller.TransitionTo<IdleState>();
            return;
        }
        float distance = Vector3.Distance(_controller.transform.position, _controller.GetClosestPlayerPosition(_controller.transform));

        // At exactly attackDistance this test passes, and so does ChangeAimState's test for
        // returning here.
        if (distance <= _controller.attackDistance)
        {
            if (_controller.CheckLineofSight(_controller.GetClosestPlayerPosition(_controller.transform)))
            {
                _controller.TransitionToEnemySpecificAttackState();
            }
        }
    }

    public override void Enter()
    {
        _controller.StateTimer = 0;
    }
    public override void Exit()
    {
        _controller.StateTimer = 0;
    }

}
