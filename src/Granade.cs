/*
 * A grenade projectile that explodes on its first qualifying trigger contact, or when its lifetime
 * runs out, instead of simply vanishing. The explosion pushes nearby rigidbodies, damages players
 * and enemies in range and detonates live barrels. It also spawns the explosion prefab and, if one
 * is set, a spawner prefab that is given the shooter's id.
 */
using UnityEngine;

public class Granade : Projectile
{
    [Header("Explosion")]
    public GameObject spawners;
    public float upforce;
    public GameObject ExplosionPrefab;
    public float power = 10f;
    public float radius = 5f;
    private bool exploded;

    protected override void FixedUpdate()
    {
        // This override replaces the base lifetime check, so running out of time detonates rather
        // than just destroying.
        timer += Time.deltaTime;

        if(timer > lifetime)
        {
            TriggerExplosion();
        }
    }

    protected override void OnTriggerEnter(Collider other)
    {
        // Contacts during the first 0.3 seconds of flight are ignored entirely.
        if(timer > 0.3f)
        {
            if (other.gameObject.CompareTag("Projectile") || other.CompareTag("Weapon"))
            {
                return;
            }

            TriggerExplosion();
        }        
    }

    public void TriggerExplosion()
    {
        // Destroy waits for the end of the frame, so a second contact or lifetime step before it
        // must not explode again.
        if (exploded)
        {
            return;
        }
        exploded = true;
        Detonate();
        Instantiate(ExplosionPrefab, gameObject.transform.position, gameObject.transform.rotation);
        if (spawners != null)
        {
            GameObject spawn = Instantiate(spawners, gameObject.transform.position, gameObject.transform.rotation);
            spawn.GetComponent<spawnSmallGranades>().SetShooterId(shooterID);
            // The explosion sound plays only in this branch, when a spawner prefab is set.
            SoundManager.instance.PlayOneShot(SoundManager.OneShots.Explosion, transform.position);
        }
        Destroy(gameObject);
    }

    private void Detonate()
    {
        //Get the explosion center
        Vector3 explosionPos = gameObject.transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);

        //Go through all colliders found

        foreach (Collider hit in colliders)
        {
            Rigidbody rb = hit.GetComponent<Rigidbody>();

            // Player rigidbodies are not pushed; players in range take damage only.
            if (rb != null && !rb.gameObject.CompareTag("Player"))
            {
                rb.AddExplosionForce(power, explosionPos, radius, upforce, ForceMode.Impulse);
            }

            if(hit.gameObject.GetComponent<Controller>() != null)
            {
                // Every player in range is damaged with no shooter check, the thrower included,
                // and no score is recorded for it.
                if(hit.gameObject.CompareTag("Player"))
                {
                    hit.gameObject.GetComponent<Player>().DamagePlayer(dmg);
                }

                if (hit.gameObject.CompareTag("Enemy"))
                {
                    DamageEnemy(hit);
                }
            }

            if (hit.gameObject.CompareTag("Barrel") && hit.gameObject.GetComponent<Barrel>().isAlive)
            {
                hit.gameObject.GetComponent<Barrel>().Expload();
            }
        }
    }
}
