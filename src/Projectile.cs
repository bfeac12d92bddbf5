/*
 * Base for fired projectiles. Start launches the rigidbody along the object's forward axis at
 * speed and moves it to layer 31, and FixedUpdate destroys it once lifetime seconds have passed.
 * Subclasses decide what a contact means and call the shared helpers. These use shooterID to pick
 * enemy or player rules and to credit hits, kills and friendly fire to the shooting player.
 */
using UnityEngine;

public abstract class Projectile : MonoBehaviour
{
    public int dmg;
    public float speed;
    public int lifetime;
    [HideInInspector]
    public int shooterID;

    protected float timer;
    protected Rigidbody _body;

    protected virtual void Initialise() { }   


    void Start()
    {
        _body = GetComponent<Rigidbody>();
        _body.velocity = transform.forward * speed;
        // Initialise runs after the launch velocity is set, so subclass set-up sees a moving body.
        Initialise();
        gameObject.layer = 31;
    }

    protected virtual void FixedUpdate()
    {
        timer += Time.deltaTime;
        if (timer >= lifetime)
        {
            Destroy(gameObject);
        }
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
    }

    protected void ResolveEnemyProjectile(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            return;
        }

        if(other.gameObject.CompareTag("Player"))
        {
            other.gameObject.GetComponent<Player>().DamagePlayer(dmg);
        }       
    }

    protected void ResolvePlayerProjectile(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            DamageAnotherPlayer(other);
        }

        if (other.gameObject.CompareTag("Enemy"))
        {
            DamageEnemy(other);
        }        
    }

    protected void DamageAnotherPlayer(Collider other)
    {
        // Players already at zero health are skipped and add no friendly fire; a false return from
        // DamagePlayer counts as a friendly kill.
        if (other.gameObject.GetComponent<Player>().health != 0)
        {
            if (!other.gameObject.GetComponent<Player>().DamagePlayer(dmg))
            {
                ScoreManager.instance.AddFriendyKillToPlayer(shooterID);
                ScoreManager.instance.AddFriendlyFire(shooterID);
                SoundManager.instance.PlayOneShot(SoundManager.OneShots.FriendlyKill);
            }
            else
            {
                ScoreManager.instance.AddFriendlyFire(shooterID);
            }
        }
    }

    protected void DamageEnemy(Collider other)
    {
        // Enemies that are dying or in the self-destruct state take no damage and give no score.
        if(other.gameObject.GetComponent<EnemyController>().CurrentState is EnemyDeathState)
        {
            return;
        }

        if(other.gameObject.GetComponent<EnemyController>().CurrentState is SelfDestructState)
        {
            return;
        }

        // A false return from TakeDamage is scored as a kill and extends the shooter's kill
        // streak; otherwise only the hit is counted.
        if (!other.gameObject.GetComponent<EnemyController>().TakeDamage(dmg))
        {
            ScoreManager.instance.AddKillToPlayer(shooterID);
            ScoreManager.instance.AddHitToEnemy(shooterID);
            AddToKillStreak(shooterID);
        }
        else
        {
            ScoreManager.instance.AddHitToEnemy(shooterID);
        }
    }

    protected void AddToKillStreak(int shooterID)
    {
        GameObject go = GameManager.instance.GetPlayerBasedOnPlayerNumber(shooterID);

        //To adjust for first index being 1
        if(go != null)
        {
            // Only player numbers of 1 and above reach the kill streak, so a shooterID of 0 adds
            // nothing.
            if (shooterID - 1 >= 0)
            {
                go.gameObject.GetComponent<KillStreakScript>().AddKillInRow();
            }
        }
        else
        {
            Debug.Log("No such player");
        }
    }
}
