/*
 * Enemy state that walks to the closest player's position and searches for up to TotalSearchTime
 * seconds. Each Update first leaves for patrol or idle if the target is gone. It then switches to
 * the enemy's attack state when any active player is within attackDistance and in line of sight.
 * It also refreshes the agent's destination every TimeUntilUpdateTarget seconds and counts the
 * search time down before returning to patrol.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Enemy/States/Search")]
public class SearchState : State
{

    EnemyController _controller;

    /// <summary>
    /// Holds the configured interval so the countdown can be refilled after each refresh and on
    /// Exit.
    /// </summary>
    float OriginalTimeUntilUpdateTarget;
    public float TimeUntilUpdateTarget = 5f;
    public float TotalSearchTime = 10f;
    #region States
    public override void Initialize(Controller owner)
    {
        _controller = (EnemyController)owner;
    }
    public override void Enter()
    {
        OriginalTimeUntilUpdateTarget = TimeUntilUpdateTarget;
        // StateTimer counts down in this state, starting from the full search time.
        _controller.StateTimer = TotalSearchTime;
        _controller.targetPlayer = _controller.GetClosestPlayer(_controller.transform);

        _controller.agent.destination = _controller.targetPlayer.transform.position;
    }

    public override void Update()
    {

        // These guards run first because the checks below read the target player's position.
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

        CheckIfAnyPlayerIntersect();
        CheckIfDestinationIsReached();

        UpdateTargetTimer();

        UpdateTotalSearchTime();
    }



    void UpdateTotalSearchTime()
    {
        _controller.StateTimer -= Time.deltaTime;
        if (_controller.StateTimer <= 0)
        {
            _controller.TransitionTo<HunterPatrolState>();
        }
    }

    void UpdateTargetTimer()
    {
        TimeUntilUpdateTarget -= Time.deltaTime;

        // Example with the default 5 s: the agent's destination is reset to the player's current
        // position at 5 s, 10 s and so on, rather than every frame.
        if (TimeUntilUpdateTarget <= 0)
        {
            _controller.agent.destination = _controller.targetPlayer.transform.position;
            TimeUntilUpdateTarget = OriginalTimeUntilUpdateTarget;
        }
    }

    void CheckIfDestinationIsReached()
    {
        float distance = Vector3.Distance(_controller.transform.position, _controller.targetPlayer.transform.position);

        // Within one unit only the controller's destination field is set; the agent's destination
        // is left unchanged.
        if (distance <= 1f)
        {
            Debug.Log("Destination reched");
            _controller.destination = _controller.targetPlayer.transform.position;
        }
    }

    void CheckIfAnyPlayerIntersect()
    {
        for (int i = 0; i < GameManager.instance.activePlayers.Count; i++)
        {
            //1. Check all positions of the players
            Vector3 playerPosition = GameManager.instance.activePlayers[i].transform.position;
            //3. Check if the enemy interacts/hits the player
            float distance = Vector3.Distance(_controller.transform.position, playerPosition);
            //4. Things happen (attack, move, change state)

            if (distance <= _controller.attackDistance)
            {
                bool CanSeePlayer = _controller.CheckLineofSight(playerPosition);

                if (CanSeePlayer)
                {
                    _controller.TransitionToEnemySpecificAttackState();
                }

            }
        }
    }

    public override void Exit()
    {
        TimeUntilUpdateTarget = OriginalTimeUntilUpdateTarget;
    }
    #endregion

}
