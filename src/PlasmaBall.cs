/*
 * A bouncing plasma projectile that finds its targets with an overlap sphere instead of contacts.
 * While scanning, each physics step damages or triggers whatever is within range. On reaching a
 * wall it enables its box collider so the physics contact can reflect it; it then disables the
 * collider and pauses scanning for a short cooldown. The ball is destroyed after its fourth
 * bounce, and Update limits hit sounds to one per 0.2 seconds.
 */
using UnityEngine;

public class PlasmaBall : Projectile
{
    private int numberOfBounce;
    private Vector3[] directions;
    private Vector3 lastFrameVelocity;
    private bool recentlyBounced;

    private float range = 0.5f;
    private bool raycast = true;
    private bool canBounce;
    private RaycastHit hit;

    private float resetTime = 0.1f;
    private bool playSound = true;
    private float soundDelay = 0.2f;
    private float soundTimer;

    override protected void Initialise()
    {
        numberOfBounce = 0;
        // Assigned but never read.
        directions = new Vector3[] { Vector3.forward, Vector3.up, Vector3.left, Vector3.right };
    }

    private void Update()
    {
        // Bounce reflects this stored value, the velocity from before the contact, rather than the
        // body's velocity after the collision.
        lastFrameVelocity = _body.velocity;

        if (recentlyBounced)
        {
            // The inherited timer serves here as the bounce cooldown, since FixedUpdate is
            // overridden without the base lifetime check.
            timer += Time.deltaTime;
            if (timer > resetTime)
            {
                raycast = true;
                recentlyBounced = false;
            }
        }

        if(!playSound)
        {
            soundTimer += Time.deltaTime;
            if (soundTimer > soundDelay)
            {
                playSound = true;
                soundTimer = 0;
            }
        }

        if (numberOfBounce >= 4)
        {
            Destroy(gameObject);
        }
    }

    override protected void FixedUpdate()
    {
        if (raycast)
        {
            Vector3 explosionPos = gameObject.transform.position;
            Collider[] colliders = Physics.OverlapSphere(explosionPos, range);

            foreach (Collider hit in colliders)
            {
                switch(hit.gameObject.tag)
                {
                    case ("Wall"):
                    {
                        // The box collider is off while scanning. Turning it on next to a wall
                        // lets the physics contact reach OnCollisionEnter, and the early return
                        // ends this step's scan.
                        if (GetComponent<BoxCollider>().enabled == false)
                        {
                            GetComponent<BoxCollider>().enabled = true;
                            raycast = false;
                            canBounce = true;
                            return;
                        }
                        break;
                    }
                    case ("Floor"):
                    case ("Level"):
                    case ("Untagged"):
                    case ("Projectile"):
                        break;
                    case ("Barrel"):
                        hit.gameObject.GetComponent<Barrel>().Expload();
                        break;
                    // Any other tag is resolved as a hit on every physics step it stays within
                    // range, since nothing here destroys the ball.
                    default:
                    {
                        if(shooterID == -1)
                        {
                            ResolveEnemyProjectile(hit);
                        }
                        else
                        {
                            ResolvePlayerProjectile(hit);
                        }
                        PlayHitSound();
                        PlayImpactEffect();
                            break;
                    }
                }
            }

            return;
        }

        // Armed near a wall but gone past it without a touch: disarm and scan again.
        if (canBounce && !System.Array.Exists(Physics.OverlapSphere(transform.position, range), near => near.CompareTag("Wall")))
        {
            GetComponent<BoxCollider>().enabled = false;
            canBounce = false;
            raycast = true;
        }
    }

    private void PlayHitSound()
    {
        if(playSound == true)
        {
            SoundManager.instance.PlayOneShot(SoundManager.OneShots.PlasmaBallHit, transform.position);
            playSound = false;
            PlayImpactEffect();
        }        
    }

    private void PlayImpactEffect()
    {
        ParticleEffectsManager.ParticleSystemID particleEffectID = ParticleEffectsManager.ParticleSystemID.plasmaBallWallImpact;
        Vector3 spawnPosition = this.transform.position;
        // Multiplying by the identity rotation leaves the ball's rotation as it was.
        Quaternion spawnRotation = transform.rotation *= Quaternion.Euler(0, 0, 0);
        ParticleEffectsManager.instance.InstantiateParticleSystem((int)particleEffectID, spawnPosition, spawnRotation);
    }

    private void OnCollisionEnter(Collision col)
    {
        if(canBounce)
        {
            // Contacts count only while the wall scan has armed the ball.
            Bounce(col.contacts[0].normal);
        }       
    }

    void Bounce(Vector3 collisonNormal)
    {
        var speed = lastFrameVelocity.magnitude;
        var direction = Vector3.Reflect(lastFrameVelocity.normalized, collisonNormal);

        // The reflected direction keeps the larger of the stored speed and the configured speed. A
        // velocity of (8,0,0) against a normal of (-1,0,0) leaves as (-1,0,0) times the larger of
        // 8 and speed.
        _body.velocity = direction * Mathf.Max(speed, this.speed);

        GetComponent<BoxCollider>().enabled = false;
        // The fourth increment makes Update destroy the ball.
        numberOfBounce++;
        recentlyBounced = true;
        timer = 0;

        SoundManager.instance.PlayOneShot(SoundManager.OneShots.PlasmaBallBounce, transform.position, 0.8f);
        canBounce = false;
        PlayImpactEffect();
    }
}
