/*
 * Enemy state that backs away at double speed without turning, then returns to patrol once within
 * 0.5 of the retreat point.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "Enemy/States/Retreat")]
public class RetreatState : State
{
    EnemyController _controller;

    Vector3 retreatPosition;

    float angularSpeed;

    public float RetreatDistance = 5f;

    #region State Methods

    public override void Initialize(Controller owner)
    {
        _controller = (EnemyController)owner;
    }



    public override void FixedUpdate()
    {
        Retreat();
    }

    void Retreat()
    {
        if (_controller.agent.remainingDistance <= 0.5f)
            _controller.TransitionTo<HunterPatrolState>();
    }

    public override void Enter()
    {
        angularSpeed = _controller.agent.angularSpeed;
        _controller.agent.angularSpeed = 0;
        // The point is RetreatDistance behind the enemy's facing, measured from the agent's
        // current destination rather than from its position.
        retreatPosition = _controller.agent.destination + -_controller.transform.forward * RetreatDistance;

        // If no path can be set, the state leaves at once; Exit still restores angular speed and
        // speed.
        if (!_controller.agent.SetDestination(retreatPosition))
        {
            _controller.TransitionTo<HunterPatrolState>();
            return;
        }

        _controller.agent.speed = _controller.speed * 2;
    }


    public override void Exit()
    {
        _controller.agent.angularSpeed = angularSpeed;
        _controller.agent.speed = _controller.speed;
    }
    #endregion
}
