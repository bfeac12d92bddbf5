/*
 * An EnemyController state that keeps the agent's destination on the nearest player on every
 * physics step. After WalkTowards seconds of accumulated StateTimer it switches to
 * ZombieWalkState. While in this state, player contact deals attackPower damage through
 * HandleCollision. Exit records the nearest player's position and clears both timers for the next
 * state.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/States/Charge")]
public class ChargeState : State
{
    EnemyController _controller;

    float WalkTowards = 2;
    public override void Initialize(Controller owner)
    {
        _controller = (EnemyController)owner;
    }
    public override void FixedUpdate()
    {
        _controller.UpdateDirection(_controller);
        // Enter does not reset StateTimer, so the 2 seconds count from whatever value the previous
        // state's Exit left.
        if (_controller.StateTimer >= WalkTowards)
        {
            _controller.TransitionTo<ZombieWalkState>();

        }
        _controller.StateTimer += Time.deltaTime;
    }
    public override void Enter()
    {
        _controller.destination = _controller.agent.destination;
    }
    public override void Exit()
    {
        _controller.targetPlayerPosition = _controller.GetClosestPlayerPosition(_controller.transform);
        _controller.StateTimer = 0;
        _controller.UpdateTargetTimer = 0;
    }

    void WalkTowardsPlayer()
    {
        if (_controller.StateTimer >= WalkTowards)
        {
            _controller.TransitionTo<ZombieWalkState>();
        }
        _controller.StateTimer += Time.deltaTime;
    }

    public override void HandleCollision(GameObject player)
    {
        // EnemyController.OnTriggerStay calls this on every physics step that a Player-tagged
        // collider stays inside, so damage repeats for as long as contact lasts.
        player.GetComponent<Player>().DamagePlayer(_controller.attackPower);
    }

}
