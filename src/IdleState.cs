/*
 * Entering stops the EnemyController's NavMeshAgent. This class overrides no update or Exit
 * method.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/States/Idle")]
public class IdleState : State
{

    EnemyController _controller;

    public override void Initialize(Controller owner)
    {
        _controller = (EnemyController)owner;
    }
    public override void Enter()
    {
        _controller.agent.isStopped = true;
    }
}
