/*
 * The death state for an EnemyController. Enter resets StateTimer, disables the root Collider and
 * removes the enemy according to EnemyName. Turret enemies spawn particle effect 0 and are
 * destroyed immediately. All others are ragdolled and destroyed after 10 seconds, and SelfDestruct
 * enemies are additionally destroyed at once. Every non-Turret death increments
 * GameManager.numberofKilledEnemies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/States/Death")]
public class EnemyDeathState : State
{
    IEnumerator coroutine;
    EnemyController _controller;

    public override void Initialize(Controller owner)
    {
        _controller = (EnemyController)owner;
    }
    public override void Enter()
    {
        _controller.StateTimer = 0;
        _controller.GetComponent<Collider>().enabled = false;
        if (_controller.EnemyName == "SelfDestruct")
        {
            Destroy(_controller.gameObject);
        }
        // The else below pairs only with this Turret check, so a SelfDestruct enemy also runs the
        // ragdoll branch. Its earlier Destroy takes effect at the end of the frame.
        if (_controller.EnemyName == "Turret")
        {
            ParticleEffectsManager.instance.InstantiateParticleSystem(0, transform.position, transform.rotation);
            Destroy(_controller.gameObject);
        }
        // Droppa resurser på platsen enemien dog
        else
        {
            Destroy(_controller.gameObject, 10);
            _controller.MakeRagdoll();
        }



        if (_controller.EnemyName != "Turret")
        {
            GameManager.instance.numberofKilledEnemies++;
        }
    }
    public override void Update()
    {

    }
}
