/*
 * A bomb that is passed between players until its random fuse runs out and it explodes where it
 * is. While held, whenever the owner's aim ray hits something, it picks a random active player as
 * its target; if the pick is the owner, the previous target is kept. Firing detaches it and moves
 * it along an arc toward that target. When it touches another player it attaches to them and can
 * be fired again half a second later. Each frame it counts down its fuse and pulses its light
 * faster.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


public class SelfDestructBomb : Weapon
{

    public GameObject grenade;
    public float detonationTimer;


    private GameObject currentOwner;
    private RaycastHit hit;
    private Rigidbody rigidBody;
    private Transform target;
    private int _shooterId;
    private bool isLerping;
    private Transform from;
    private Transform to;
    private float direction;
    private float startTime;
    private float journeySpeed = 1;
    Vector3[] directions = { Vector3.forward, Vector3.up, Vector3.left, Vector3.right };
    private float range = 2;
    public float journeyTime = 10;

    //Emitter
    public Material emitter;
    public Light emitterLight;
    private float emitterTimer;
    private float startEmitting;
    private float emittDuration;
    private Color baseColor;
    private Color finalColor;

    private IEnumerator coroutine;

    private bool airborne;


    public override void SetItemType()
    {
        itemType = "SelfDestructBomb";
    }
    public override void Shoot(int shooterId)
    {
        if (canFire) // When bomb is inside player, when it's not flying
        {
            canFire = false;
            _shooterId = shooterId;

            if (!airborne)
            {
                ThrowToPlayer();
            }
        }
    }

    public override void RunWeaponSpecificMethod()
    {

        if (!airborne)
        {
            Aim();
        }
        else
        {
            TravelToTarget();
        }

        emitterTimer += Time.deltaTime;
        DetonationCountDown();
        PulsateLight();
    }

    public override void CheckIfFiringIsPossible()
    {
        // not needed
    }

    public override void Initialize()
    {
        target = transform;
        // Each bomb gets a fuse between 7 and 12 seconds, and its first pulse period is a tenth of
        // that: 0.7 to 1.2 seconds.
        detonationTimer = Random.Range(7.0f, 12.0f);

        emittDuration = detonationTimer / 10;

        rigidBody = GetComponent<Rigidbody>();

        // Initialize runs from Weapon.Start after parent is set, so the owner is the root of the
        // object the bomb spawned under.
        currentOwner = parent.transform.root.gameObject;
        currentOwner.GetComponent<Player>().currentPickUp = null;

        startEmitting = Time.time;
        baseColor = Color.red;

    }

    private void Aim()
    {
        Transform ownerAim = currentOwner.GetComponent<Player>().weaponSpawnPoint;
        // Random.Range with ints excludes the upper bound, so every index can be picked.
        int maxPlayers = GameManager.instance.activePlayers.Count;

        RaycastHit hit;

        // The ray only gates the pick. Whatever it hits, the target is drawn at random, and every
        // frame with a hit can pick again.
        if (Physics.Raycast(ownerAim.transform.position, ownerAim.forward, out hit, 100))
        {
            Debug.DrawRay(ownerAim.transform.position, ownerAim.forward * 100, Color.yellow);

            // The first target, set by Initialize, is the bomb's own transform.
            Transform targetedPlayer = GameManager.instance.activePlayers[Random.Range(0, maxPlayers)].transform;

            if (currentOwner.transform != targetedPlayer) // Makes sure the targeted player is not the current player. 
            {
                target = targetedPlayer;
            }
        }
    }

    private void ThrowToPlayer()
    {
        transform.parent = null;
        currentOwner.GetComponent<Player>().currentWeapon = null;

        // Without a target, the bomb becomes a physical body pushed along world forward. Otherwise
        // it follows the scripted arc in TravelToTarget.
        if (target == null)
        {
            transform.GetComponent<Collider>().isTrigger = false;
            transform.GetComponent<Rigidbody>().isKinematic = false;
            transform.GetComponent<Rigidbody>().AddForce(Vector3.forward * 500);
        }
        else
        {
            // from is the bomb's own transform, so the start of the arc moves with the bomb each
            // frame.
            from = transform;
            to = target;

            isLerping = true;
            airborne = true;
            startTime = Time.time;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        // A player catches the bomb only if their number differs from the thrower's id and they
        // are not the current owner.
        if (other.gameObject.tag == "Player" && other.transform.GetComponent<Player>().playerNumber != _shooterId && other.transform != currentOwner.transform)
        {
            GameObject player = other.transform.gameObject;
            currentOwner = player;
            player.GetComponent<Player>().currentWeapon = this.gameObject;
            this.gameObject.transform.parent = player.GetComponent<Player>().weaponSpawnPoint;
            this.gameObject.transform.position = player.GetComponent<Player>().weaponSpawnPoint.position;

            airborne = false;

            // canFire stays false until this coroutine sets it half a second later, so a caught
            // bomb cannot be thrown back at once.
            coroutine = WaitForBombToAttach(0.5f);
            StartCoroutine(coroutine);
        }
    }

    // A thrown bomb has no parent, so the base recoil return would snap it to the world origin.
    public override void RecoilReturn()
    {
    }

    private void TravelToTarget()
    {

        if (isLerping)
        {
            // The arc is a slerp around a centre dropped below the midpoint by the start-to-target
            // distance, which bows the path upward; for example, points 4 units apart give a
            // centre 4 units below their midpoint.
            Vector3 centerPoint = (from.position + to.position) * .5f;
            float distance = Vector3.Distance(from.position, to.position);
            centerPoint -= new Vector3(0, distance, 0);

            Vector3 fromRelativeToCenter = from.position - centerPoint;
            Vector3 toRelativeToCenter = to.position - centerPoint;

            // Progress is elapsed time over the remaining fuse, and it is squared, so the bomb
            // starts slowly and speeds up (half way in time gives 0.25). Slerp clamps progress at
            // 1, which leaves the bomb on the target.
            float fracComplete = (Time.time - startTime) / detonationTimer;
            transform.position = Vector3.Slerp(fromRelativeToCenter, toRelativeToCenter, fracComplete * fracComplete);
            transform.position += centerPoint;
        }
    }

    private void DetonationCountDown()
    {
        detonationTimer -= Time.deltaTime;

        if (detonationTimer <= 0)
        {
            // A held bomb is unparented and the holder's currentWeapon is cleared first, so the
            // player keeps no reference to the destroyed bomb.
            if (currentOwner != null)
            {
                gameObject.transform.parent = null;
                currentOwner.GetComponent<Player>().currentWeapon = null;
            }

            // The blast comes from a spawned grenade object, and this bomb is destroyed in the
            // same frame.
            GameObject bomb = Instantiate(grenade, transform.position, transform.rotation);
            bomb.GetComponent<Granade>().TriggerExplosion();
            Destroy(gameObject);
        }
    }

    private void PulsateLight()
    {
        // The pulse period shrinks by its own ratio to the remaining fuse, so it nears zero as the
        // fuse does. PingPong over that period, divided by it, gives a brightness from 0 to 1.
        emittDuration -= Time.deltaTime * (emittDuration / detonationTimer);
        float emission = Mathf.PingPong(Time.time, emittDuration) / emittDuration;
        finalColor = baseColor * Mathf.LinearToGammaSpace(emission);
        // Light intensity peaks at 10, and the material's emission color follows the same value
        // converted to gamma space.
        emitterLight.intensity = emission * 10;
        emitter.SetColor("_EmissionColor", finalColor);
    }

    IEnumerator WaitForBombToAttach(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        canFire = true;
    }

}
