/*
 * Enemy state that walks toward targetPlayerPosition for a random 1 to 5 seconds, refreshing the
 * agent's destination every 2 seconds, then switches to ChargeState. Touching a player deals
 * attackPower damage.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/States/ZombieWalk")]
public class ZombieWalkState : State
{

    EnemyController _controller;
    float AimLessly = 0;

    #region States
    public override void Initialize(Controller owner)
    {
        _controller = (EnemyController)owner;

    }
    public override void Enter()
    {
        // The duration is drawn once per entry, so each walk lasts a different time.
        AimLessly = Random.Range(1f, 5f);
        _controller.destination = _controller.agent.destination;
    }
    public override void Exit()
    {
        // Zeroing UpdateTargetTimer makes the first FixedUpdate after the next Enter set a
        // destination at once.
        _controller.StateTimer = 0f;
        _controller.UpdateTargetTimer = 0f;
    }

    public override void FixedUpdate()
    {
        if (_controller.UpdateTargetTimer <= 0)
        {
            _controller.destination = _controller.targetPlayerPosition;
            _controller.agent.destination = _controller.destination;
            _controller.UpdateTargetTimer = 2;
        }

        _controller.UpdateTargetTimer -= Time.deltaTime;
        _controller.StateTimer += Time.deltaTime;
        if (_controller.StateTimer >= AimLessly)
        {
            _controller.TransitionTo<ChargeState>();
        }
    }

    public override void HandleCollision(GameObject player)
    {
        player.GetComponent<Player>().DamagePlayer(_controller.attackPower);
    }

    #endregion
}
