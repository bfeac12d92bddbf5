/*
 * A throwable bomb whose fuse starts only once it is fired. Shoot unparents it, makes it a physics
 * body and pushes it forward and up from the spawn point. From then on, each frame counts down the
 * fuse and pulses the light faster. At zero it spawns a grenade that explodes, and the bomb is
 * destroyed.
 */
using UnityEngine;

public class TimeBomb : Weapon
{
    public float throwForceForward = 500;
    public float throwForceUp = 300;

    public GameObject grenade;
    public float detonatationTime;

    private float detonationTimer;

    private Rigidbody rigidBody;
    private int _shooterId;
    private float range = 2;

    //Emitter
    public Material emitter;
    public Light emitterLight;
    private float emitterTimer;
    private float startEmitting;
    private float emittDuration;
    private Color baseColor;
    private Color finalColor;

    private bool haveThrown;


    public override void SetItemType()
    {
        itemType = "SelfDestructBomb";
    }
    public override void Shoot(int shooterId)
    {
        if (canFire)
        {
            _shooterId = shooterId;
            haveThrown = true;
            // CheckIfFiringIsPossible does nothing here, so canFire never returns to true and a
            // bomb can be thrown only once.
            canFire = false;

            ThrowBomb();

            transform.GetComponent<Rigidbody>().AddForce(spawnPoint.forward * throwForceForward);
            transform.GetComponent<Rigidbody>().AddForce(spawnPoint.up * throwForceUp);
        }
    }

    private void ThrowBomb()
    {
        transform.parent = null;
        // Clearing the trigger flag and kinematic mode lets the body collide and respond to the
        // forces Shoot adds next.
        transform.GetComponent<Collider>().isTrigger = false;
        transform.GetComponent<Rigidbody>().isKinematic = false;
    }

    private void AddForce()
    {
        transform.GetComponent<Rigidbody>().AddForce(spawnPoint.forward * throwForceForward);
        transform.GetComponent<Rigidbody>().AddForce(spawnPoint.up * throwForceUp);
    }

    public override void RunWeaponSpecificMethod()
    {
        if (haveThrown)
        {
            emitterTimer += Time.deltaTime;
            DetonationCountDown();
            PulsateLight();
        }
    }

    public override void CheckIfFiringIsPossible()
    {
        // not needed
    }

    public override void Initialize()
    {
        // The fuse is copied from the inspector value, and the first pulse period is a tenth of
        // it; a 5 second fuse starts at 0.5 seconds.
        detonationTimer = detonatationTime;
        emittDuration = detonationTimer / 10;

        rigidBody = GetComponent<Rigidbody>();

        startEmitting = Time.time;
        baseColor = Color.red;

    }

    private void DetonationCountDown()
    {
        detonationTimer -= Time.deltaTime;

        if (detonationTimer <= 0)
        {
            GameObject bomb = Instantiate(grenade, transform.position, transform.rotation);
            bomb.GetComponent<Granade>().TriggerExplosion();
            Destroy(gameObject);
        }
    }

    private void PulsateLight()
    {
        // The period shrinks in proportion to the remaining fuse, so the blinking speeds up as
        // detonation nears.
        emittDuration -= Time.deltaTime * (emittDuration / detonationTimer);
        float emission = Mathf.PingPong(Time.time, emittDuration) / emittDuration;
        finalColor = baseColor * Mathf.LinearToGammaSpace(emission);
        emitterLight.intensity = emission * 10;
        emitter.SetColor("_EmissionColor", finalColor);
    }

    /// <summary>
    /// Empty overrides keep the base recoil code from shifting the bomb's local position.
    /// </summary>
    public override void Recoil()
    {
    }

    public override void RecoilReturn()
    {
    }


}
