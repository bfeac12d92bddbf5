/*
 * Enemy state that, on entry, spawns the spawn manager's grenade at the enemy, sets it off and
 * goes straight to the death state.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Enemy/States/SelfDestruct")]
public class SelfDestructState : State
{
    Vector3 grenadeSpawnPoint;

    EnemyController _controller;

    public override void Initialize(Controller owner)
    {
        _controller = (EnemyController)owner;
    }

    public override void Enter()
    {
        grenadeSpawnPoint = new Vector3(0f, 10f, 0f);
        SelfDestruct();
    }

    void SelfDestruct()
    {
        GameObject grenObj = Instantiate(SpawnManager.instance.Grenade, _controller.gameObject.transform.position, _controller.gameObject.transform.rotation);
        // Parenting keeps the grenade attached to the enemy's transform.
        grenObj.transform.parent = _controller.gameObject.transform;
        grenObj.GetComponent<Granade>().TriggerExplosion();
        _controller.TransitionTo<EnemyDeathState>();
    }
}
