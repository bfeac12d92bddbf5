/*
 * Handles a bullet's trigger contacts. It passes through other projectiles and its own shooter,
 * detonates barrels, and leaves an impact effect on walls, pushables and shields. Hits on
 * characters go to the damage helpers inherited from Projectile. The tag checks run one after
 * another, and Destroy takes effect only at the end of the frame, so later checks still run after
 * an earlier branch has destroyed the bullet.
 */
using UnityEngine;

public class Bullet : Projectile
{
    protected override void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Projectile"))
        {
            return;
        }

        if(other.gameObject.CompareTag("Barrel"))
        {
            other.gameObject.GetComponent<Barrel>().Expload();
            Destroy(gameObject);
        }

        if (other.gameObject.CompareTag("Wall") || other.gameObject.CompareTag("Pushable"))
        {
            SoundManager.instance.PlayOneShot(SoundManager.OneShots.BulletWallImpact, transform.position, 0.5f);
            ParticleEffectsManager.ParticleSystemID particleEffectID = ParticleEffectsManager.ParticleSystemID.bulletWallImpact;
            Vector3 spawnPosition = this.transform.position;
            // The compound assignment also turns the bullet's own rotation 180 degrees about Y,
            // and the effect spawns with that turned value, facing back along the flight path.
            Quaternion spawnRotation = transform.rotation *= Quaternion.Euler(0, 180.0f, 0);
            ParticleEffectsManager.instance.InstantiateParticleSystem((int)particleEffectID, spawnPosition, spawnRotation);
            Destroy(gameObject);
        }

        if (other.gameObject.CompareTag("Shield"))
        {
            ParticleEffectsManager.ParticleSystemID particleEffectID = ParticleEffectsManager.ParticleSystemID.bulletWallImpact;
            Vector3 spawnPosition = this.transform.position;
            Quaternion spawnRotation = transform.rotation *= Quaternion.Euler(0, 180.0f, 0);
            ParticleEffectsManager.instance.InstantiateParticleSystem((int)particleEffectID, spawnPosition, spawnRotation);
            Destroy(gameObject);
        }

        if (other.gameObject.GetComponent<Controller>() != null)
        {
            // A hit on the shooter's own Controller returns before Destroy, so the bullet flies on
            // out of the shooter.
            if(other.gameObject.GetComponent<Controller>().id == shooterID)
            {
                return;
            }

            // A shooterID of -1 takes the enemy path, which harms players only and records no
            // score.
            if (shooterID == -1)
            {
                ResolveEnemyProjectile(other);
            }
            else
            {
                ResolvePlayerProjectile(other);

                if (other.gameObject.CompareTag("Enemy"))
                {
                    SoundManager.instance.PlayOneShot(SoundManager.OneShots.BulletRobotImpact, transform.position);
                    ParticleEffectsManager.instance.InstantiateParticleSystem((int)ParticleEffectsManager.ParticleSystemID.bulletWallImpact, transform.position, transform.rotation);
                }
            }

            Destroy(gameObject);         
        }
    }
}
