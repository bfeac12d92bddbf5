/*
 * The shared controller for enemy State assets. It holds tuning values and scratch state such as
 * StateTimer, UpdateTargetTimer, targetPlayerPosition and destination, which the states read and
 * write. Targeting scans GameManager.activePlayers for the nearest player and returns Vector3.zero
 * or null when none are active; the states treat that as the cue to go idle. UpdateDirection
 * steers the NavMeshAgent, CheckLineofSight fans out raycasts, TakeDamage and MakeRagdoll handle
 * death, and OnTriggerStay passes player contact to the current state. EnemyName picks the branch
 * in TakeDamage, TransitionToEnemySpecificAttackState and EnemyDeathState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
public class EnemyController : Controller
{
    #region Fields
    [SerializeField] public GameObject enemyImpactPrefab;
    [HideInInspector] public float StateTimer;
    [HideInInspector] public float UpdateTargetTimer;
    [HideInInspector] public Vector3 targetPlayerPosition;
    [HideInInspector] public GameObject targetPlayer;
    [HideInInspector] public Vector3 destination;

    //Paramethrar
    Rigidbody rb;
    public float rotationSpeed = 0.2f;
    public int health = 1;
    public float speed = 2f;
    public int attackPower = 1;

    public float attackDistance = 15f;

    public string EnemyName;

    public NavMeshAgent agent;

    public LayerMask EnemySight;
    #endregion Fields


    #region Methods
    Component[] bones;
    Animator anim;

    void Start()
    {
        id = -1;
        if (GetComponent<Rigidbody>() != null)
        {
            rb = GetComponent<Rigidbody>();
            Velocity = rb.velocity;
        }
        if (agent != null)
        {
            agent.speed = speed;
        }

        agent = GetComponent<NavMeshAgent>();
        // GetComponentsInChildren includes this object, so a root Rigidbody is part of bones too.
        bones = this.gameObject.GetComponentsInChildren<Rigidbody>();
        anim = GetComponent<Animator>();
    }

    public void UpdateDirection(EnemyController _controller)
    {
        // With no active players the enemy goes idle and the agent's destination is left
        // unchanged.
        if (GetClosestPlayerPosition(_controller.transform) == Vector3.zero)
        {
            _controller.TransitionTo<IdleState>();
            return;
        }
        if (!_controller.agent.isOnNavMesh)
        {
            // A navmesh rebuild is requested when the agent is off the mesh. The destination is
            // still assigned below in the same call.
            SpawnManager.instance.BuildNavmesh();
            print("försöker skapa om navmeshen");
        }

        agent.destination = GetClosestPlayerPosition(_controller.transform);
    }

    /// <summary>
    /// The return value is true while the enemy survives and false once health reaches 0 or less.
    /// For example, health 1 hit for 1 becomes 0, enters the death state (SelfDestructState for
    /// "SelfDestruct") and returns false.
    /// </summary>
    public bool TakeDamage(int damage)
    {
        health -= damage;
        bool hasDied = true;
        if (health <= 0)
        {
            if (EnemyName == "SelfDestruct")
            {
                TransitionTo<SelfDestructState>();
            }
            else
            {

                TransitionTo<EnemyDeathState>();
            }

            hasDied = false;
        }

        return hasDied;

    }

    private void OnTriggerStay(Collider coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            // OnTriggerStay runs on every physics step for each collider inside, so the current
            // state's HandleCollision repeats during contact.
            CurrentState.HandleCollision(coll.gameObject);
        }
    }

    public void Slow()
    {
        if (agent == null)
        {
            return;
        }

        // Halving only happens at speed 1 or above. With speed 2, a hit makes it 1 and FastAgain
        // doubles it back after 2 s. A second hit in that window makes it 0.5 and schedules its
        // own doubling, so both doublings return it to 2.
        if (speed >= 1)
        {
            speed = speed / 2;
            agent.speed = speed;
            Invoke("FastAgain", 2.0f);
        }

    }

    void FastAgain()
    {
        speed = speed * 2;
        agent.speed = speed;
    }


    public void MakeRagdoll()
    {
        Instantiate(SpawnManager.instance.UltimateResource, this.gameObject.transform.position, this.gameObject.transform.rotation);

        // The agent is disabled first so it no longer moves the transform while the bones fall.
        agent.enabled = false;
        foreach (Rigidbody bone in bones)
        {
            bone.isKinematic = false;
        }

        Rigidbody rootBody = GetComponent<Rigidbody>();

        if (rootBody != null)
        {
            rootBody.useGravity = false;
        }

        // The Animator is switched off so it no longer overrides the bone poses that physics now
        // drives.
        anim.enabled = false;
        foreach (Rigidbody bone in bones)
        {
            // Each bone gets one random push: ±1000 horizontally and 500 to 1500 upward.
            bone.AddForce(new Vector3(Random.Range(-1000f, 1000f), Random.Range(500f, 1500f), Random.Range(-1000f, 1000f)));
        }

        if (GetComponent<ParticleSystem>() != null)
        {
            GetComponent<ParticleSystem>().Play();
        }
        // Sink turns off bone collisions after 5 seconds. EnemyDeathState destroys the ragdolled
        // enemy after 10.
        StartCoroutine("Sink");
    }

    IEnumerator Sink()
    {
        yield return new WaitForSeconds(5f);
        foreach (Rigidbody bone in bones)
        {
            bone.detectCollisions = false;
        }
    }
    #region GetPlayer
    /// <summary>
    /// Distance is measured from the argument, which hides the component's own transform. The
    /// strict less-than keeps the earliest player in the list on a tie. A player standing exactly
    /// at the origin is indistinguishable from "no players".
    /// </summary>
    public Vector3 GetClosestPlayerPosition(Transform transform)
    {
        if (GameManager.instance.activePlayers.Count == 0)
        {
            return Vector3.zero;
        }
        float shortestDistance = Vector3.Distance(GameManager.instance.activePlayers[0].transform.position, transform.position);
        GameObject closestPlayer = GameManager.instance.activePlayers[0];

        for (int i = 0; i < GameManager.instance.activePlayers.Count; i++)
        {
            float distance = Vector3.Distance(GameManager.instance.activePlayers[i].transform.position, transform.position);
            if (distance < shortestDistance)
            {
                shortestDistance = distance;
                closestPlayer = GameManager.instance.activePlayers[i];
            }
        }
        return closestPlayer.transform.position;
    }
    /// <summary>
    /// This uses the same scan as GetClosestPlayerPosition but returns the player object, or null
    /// when the list is empty.
    /// </summary>
    public GameObject GetClosestPlayer(Transform transform)
    {
        if (GameManager.instance.activePlayers.Count == 0)
        {
            return null;
        }
        float shortestDistance = Vector3.Distance(GameManager.instance.activePlayers[0].transform.position, transform.position);
        GameObject closestPlayer = GameManager.instance.activePlayers[0];

        for (int i = 0; i < GameManager.instance.activePlayers.Count; i++)
        {
            float distance = Vector3.Distance(GameManager.instance.activePlayers[i].transform.position, transform.position);
            if (distance < shortestDistance)
            {
                shortestDistance = distance;
                closestPlayer = GameManager.instance.activePlayers[i];
            }
        }
        return closestPlayer;
    }
    #endregion
    /// <summary>
    /// Casts 20 unlimited-length rays on the EnemySight mask from one unit above the enemy. It
    /// returns true if any ray's hit has a Player-tagged root.
    /// </summary>
    public bool CheckLineofSight(Vector3 playerPosition)
    {
        int numOfRaycasts = 20;

        RaycastHit[] results = new RaycastHit[numOfRaycasts];

        float degree = -40;
        bool hitPlayer = false;
        Vector3 offset = new Vector3(0, 1, 0);
        bool hasHit;
        for (int i = 0; i < numOfRaycasts; i++)
        {
            // The angle is raised before each cast, so the yaws run -38, -36, … up to 0: a fan
            // from 38° off to straight ahead.
            degree += 2;
            Vector3 direction = Quaternion.Euler(0, degree, 0) * transform.forward.normalized;
            hasHit = Physics.Raycast(transform.position + offset, direction, out results[i], Mathf.Infinity, EnemySight);
            if (hasHit)
            {
                if (results[i].collider.transform.root.gameObject.tag == "Player")
                {
                    hitPlayer = true;
                }
            }
        }
        if (hitPlayer)
        {
            return true;
        }
        return false;
    }

    //Whatever attack state the enemy has, transition into it, used for ticking idle enemies from other states
    public void TransitionToEnemySpecificAttackState()
    {
        // Names other than these three fall back to IdleState.
        switch (EnemyName)
        {
            case "Hunter": TransitionTo<ShootState>();
                break;
            case "Heavy": TransitionTo<MinigunState>();
                break;
            case "SelfDestruct": TransitionTo<SelfDestructState>();
                break;
            default: TransitionTo<IdleState>();
                break;

        }
    }

    #endregion Methods
}
