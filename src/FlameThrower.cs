/*
 * Runs a continuous flame weapon. Shoot starts the particle system and trigger collider,
 * OnTriggerEnter attaches a burning prefab to each valid target, and OnTriggerStay records in
 * Subjects how long each target has stood in the flame. Each Shoot call then damages the targets
 * that have reached 0.5 seconds and removes them, so their count starts over. Releasing the button
 * stops the flame but leaves Subjects as it is, so time gathered earlier still counts when firing
 * resumes.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlameThrower : Weapon
{
    [Header("ParticleSystem")]
    public ParticleSystem fire;

    [Header("Prefabs")]
    public GameObject onFire;
    public GameObject miniExplosion;

    [Header("Values")]
    public BoxCollider fireCollider;

    public int Dmg = 1;
    private int PlayerId;
    /// <summary>
    /// Seconds each target has spent inside the flame since it was last damaged.
    /// </summary>
    private Dictionary<GameObject, float> Subjects = new Dictionary<GameObject, float>();


    // Use this for initialization
    void Start()
    {
        fire = GetComponentInChildren<ParticleSystem>();
        fireCollider = GetComponent<BoxCollider>();
        SetItemType();
    }

    public override void SetItemType()
    {
        itemType = "FlameThrower";
    }

    public override void Shoot(int shooterId)
    {
        // The id is kept for the scoring calls in the damage helpers.
        if (shooterId != PlayerId)
        {
            PlayerId = shooterId;
        }

        if (!fire.isPlaying)
        {
            fire.Play();
            fireCollider.enabled = true;
        }       

        CheckValueList();
    }

    public override void OnShootButtonUp()
    {
        fire.Stop();
        fireCollider.enabled = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (CheckGameObjectTag(other.gameObject))
        {
            SetOnFire(other.gameObject);
        }
    }

    private void SetOnFire(GameObject other)
    {
        GameObject fire = Instantiate(onFire, other.transform.position, other.transform.rotation);
        fire.transform.parent = other.transform;
    }

    void OnTriggerStay(Collider other)
    {
        if(CheckGameObjectTag(other.gameObject))
        {
            // The first stay step adds the target with 0, and later steps add Time.deltaTime,
            // which in physics callbacks is the fixed step; three steps of 0.02 s read 0.04.
            if(CheckListPreference(other.gameObject))
            {
                AddListTime(other.gameObject);
            }
            else
            {
                AddToList(other.gameObject);
            }
        }
        
    }

    private bool CheckGameObjectTag(GameObject other)
    {
        bool result = false;

        if (other.CompareTag("Enemy"))
        {
            result = true;
        }

        // Only players whose playerNumber differs from the holder's count, so the wielder is never
        // a target.
        if (other.CompareTag("Player") && other.GetComponent<Player>().playerNumber != gameObject.GetComponentInParent<Player>().playerNumber)
        {
            result = true;
        }

        if (other.CompareTag("Barrel"))
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Returns true exactly when other already has an entry in Subjects.
    /// </summary>
    private bool CheckListPreference(GameObject other)
    {
        bool result = false;
                
        if (Subjects.Count == 0 || !Subjects.ContainsKey(other.gameObject))
        {
            result = false;
        }
        
        else if (Subjects.ContainsKey(other.gameObject))
        {
            result = true;
        }

        return result;
    }

    private void AddListTime(GameObject subject)
    {
        if(Subjects.ContainsKey(subject))
        {
           Subjects[subject] += Time.deltaTime;
        }       
    }

    private void AddToList(GameObject other)
    {
        float time = 0;
        Subjects.Add(other.gameObject, time);
    }

    private void CheckValueList()
    {
        // Keys are copied first because DamageSubjects removes entries, and removing from a
        // Dictionary while enumerating its Keys throws.
        List<GameObject> copy = new List<GameObject>();

        foreach( GameObject key in Subjects.Keys)
        {
            copy.Add(key);
        }

        for(int i = 0; i < copy.Count; i++)
        {
            GameObject key = copy[i];
            float time = Subjects[key];

            // With 0.5 s as the threshold, a target that stays in a held flame is hit about twice
            // a second.
            if(time >= 0.5)
            {
                DamageSubjects(key);
            }
        }

    }

    private void DamageSubjects(GameObject other)
    {
        switch(other.tag)
        {
            case ("Enemy"):
                {
                    DamageEnemy(other);
                    break;
                }
            case ("Player"):
                {
                    DamageAnotherPlayer(other);
                    break;
                }
            case ("Barrel"):
                {
                    // Barrels leave Subjects before exploding, as enemies and players do in their
                    // own helpers, which restarts their count.
                    Subjects.Remove(other);
                    other.GetComponent<Barrel>().Expload();
                    break;
                }
        }

        SoundManager.instance.PlayOneShot(SoundManager.OneShots.FireAuraHit, other.transform.position);
    }

    private void DamageAnotherPlayer(GameObject other)
    {
        Subjects.Remove(other);
        // Players already at zero health are skipped and score nothing; a false return from
        // DamagePlayer counts as a friendly kill as well as friendly fire.
        if (other.gameObject.GetComponent<Player>().health != 0)
        {
            if (!other.gameObject.GetComponent<Player>().DamagePlayer(Dmg))
            {
                ScoreManager.instance.AddFriendyKillToPlayer(PlayerId);
                ScoreManager.instance.AddFriendlyFire(PlayerId);
                SoundManager.instance.PlayOneShot(SoundManager.OneShots.FriendlyKill);
            }
            else
            {
                ScoreManager.instance.AddFriendlyFire(PlayerId);
            }
        }
    }

    private void DamageEnemy(GameObject other)
    {
        // The entry is removed first, so even a dying enemy restarts its count.
        Subjects.Remove(other);

        if(other.gameObject.GetComponent<EnemyController>().CurrentState is EnemyDeathState)
        {
            return;
        }

        // A false return from TakeDamage is taken as the kill: score, kill streak and a mini
        // explosion parented to the enemy.
        if (!other.gameObject.GetComponent<EnemyController>().TakeDamage(Dmg))
        {
            ScoreManager.instance.AddKillToPlayer(PlayerId);
            ScoreManager.instance.AddHitToEnemy(PlayerId);
            AddToKillStreak(PlayerId);

            GameObject explosion = Instantiate(miniExplosion, other.transform.position, other.transform.rotation);
            explosion.transform.parent = other.transform;
        }
        else
        {
            ScoreManager.instance.AddHitToEnemy(PlayerId);
        }
    }

    private void AddToKillStreak(int shooterID)
    {
        // Player numbers start at 1 while the list is zero-based, so PlayerId 2 reads players[1].
        List<GameObject> players = GameManager.instance.players;

        //to adjust for first index being 1
        players[shooterID - 1].gameObject.GetComponent<KillStreakScript>().AddKillInRow();
    }
}
