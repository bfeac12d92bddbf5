/*
 * An EnemyController state that only counts StateTimer up to attackCoolDown seconds in Update,
 * then switches to ZombieWalkState. Exit clears the timer.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/States/CloseCombat")]
public class CloseCombatState : State
{
    EnemyController _controller;

    float attackCoolDown = 2f;
    public override void Initialize(Controller owner)
    {
        _controller = (EnemyController)owner;
    }
    public void Start()
    {

    }
    public override void Enter()
    {
    }

    public override void Update()
    {
        // Enter does not reset the timer, so the 2 seconds assume the previous state's Exit zeroed
        // it.
        if (_controller.StateTimer >= attackCoolDown)
        {
            _controller.TransitionTo<ZombieWalkState>();
        }
        _controller.StateTimer += Time.deltaTime;
    }
    public override void Exit()
    {
        _controller.StateTimer = 0;
    }
}
