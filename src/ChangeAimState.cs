/*
 * An EnemyController state that halts the NavMeshAgent, cuts its speed to 70% and turns the enemy
 * toward the nearest active player on every physics step. Each step also casts a ray from the
 * child Weapon's spawn point along the enemy's forward. A ray whose hit has a Player-tagged root
 * moves the enemy to MinigunState. With no active players it moves to IdleState, and at or beyond
 * attackDistance it returns to HunterPatrolState. Exit restores the speed saved in Enter and
 * resumes the agent, so Enter must have run first.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/States/ChangeAimState")]
public class ChangeAimState : State
{
    EnemyController _controller;
    /// <summary>
    /// This is used as the Slerp fraction on every FixedUpdate, so each step covers that share of
    /// the remaining angle. For example, 0.05 on a 90° gap turns 4.5° on the first step, and the
    /// gap then shrinks geometrically.
    /// </summary>
    [SerializeField] public float SlerpSpeed = 0.05f;
    private Vector3 weaponPosition;
    float speed;

    public override void Initialize(Controller owner)
    {
        _controller = (EnemyController)owner;
    }

    public override void Enter()
    {
        _controller.agent.isStopped = true;
        // The original speed is kept so Exit can put it back. For example, 10 becomes 7 here and
        // returns to 10 on exit.
        speed = _controller.agent.speed;
        _controller.agent.speed = speed * 0.7f;
        _controller.UpdateDirection(_controller);
        weaponPosition = _controller.GetComponentInChildren<Weapon>().spawnPoint.position;
    }

    public override void FixedUpdate()
    {
        RotateMinigun();
        _controller.UpdateDirection(_controller);

        // GetClosestPlayerPosition returns Vector3.zero when there are no active players. That
        // value serves as the "no target" signal here.
        if (_controller.GetClosestPlayerPosition(_controller.transform) == Vector3.zero)
        {
            _controller.TransitionTo<IdleState>();
            return;
        }
        _controller.StateTimer += Time.deltaTime;
        float distance = Vector3.Distance(_controller.transform.position, _controller.GetClosestPlayerPosition(_controller.transform));

        if (distance >= _controller.attackDistance)
        {
            _controller.TransitionTo<HunterPatrolState>();
        }
    }

    void RotateMinigun()
    {
        // The spawn point is read again every step because it moves as the enemy rotates.
        weaponPosition = _controller.GetComponentInChildren<Weapon>().spawnPoint.position;

        Quaternion currentRotation = _controller.transform.rotation;
        Vector3 direction = _controller.GetClosestPlayerPosition(_controller.transform) - _controller.transform.position;
        Quaternion targetRotation = Quaternion.LookRotation(direction, Vector3.up);
        float angleToTarget = Quaternion.Angle(currentRotation, targetRotation);

        _controller.transform.rotation = Quaternion.Slerp(currentRotation, targetRotation, SlerpSpeed);

        RaycastHit hitInfo;
        Vector3 offset = new Vector3(0, 2, 0);
        Debug.DrawRay(weaponPosition, _controller.transform.forward * _controller.attackDistance, Color.green);
        // The ray only reaches attackDistance. Only the hit collider's root tag is checked, so any
        // child collider of a player counts.
        if (Physics.Raycast(weaponPosition, _controller.transform.forward, out hitInfo, _controller.attackDistance))
        {
            if (hitInfo.collider.transform.root.tag == "Player")
            {
                _controller.TransitionTo<MinigunState>();
            }
        }

    }
    void LookAt()
    {
        Quaternion currentRotation = _controller.transform.rotation;
        Vector3 direction = _controller.GetClosestPlayerPosition(_controller.transform) - _controller.transform.position;
        Quaternion targetRotation = Quaternion.LookRotation(direction, Vector3.up);
        float angleToTarget = Quaternion.Angle(currentRotation, targetRotation);

        _controller.transform.rotation = Quaternion.Slerp(currentRotation, targetRotation, SlerpSpeed);

    }
    public override void Exit()
    {
        // Leaving the state applies one more rotation step toward the nearest player.
        LookAt();
        // The next state starts its timing from zero.
        _controller.StateTimer = 0;
        // Tillbaka till ursprunglig hastighet
        _controller.agent.speed = speed;
        _controller.agent.isStopped = false;
    }
}
