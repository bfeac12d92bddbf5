/*
 * Burns objects inside its trigger while the pickup lasts. OnTriggerEnter adds each player, enemy
 * or barrel once to Subjects and attaches an OnFire effect to it, and OnTriggerExit removes the
 * entry. Each frame, TimeInList ages every entry and damages those past one second. The pickup
 * timer is then checked, and the child light spins and flickers until OnDestruction runs. Kills
 * and hits are credited to shooterID, the parent player's number.
 */
using System.Collections.Generic;
using UnityEngine;

public class FireAura : Passive
{
    public int shooterID;
    public GameObject OnFire;
    public int spinNumber;
    private float lightTimer;
    private float randomLightIntensity;
    private float DmgTimer = 1;
    private int Dmg = 1;
    /// <summary>
    /// Maps each object inside the aura to the seconds since it entered or was last damaged.
    /// </summary>
    private Dictionary<GameObject, float> Subjects = new Dictionary<GameObject, float>();

    private bool Destroyed = false;
    public override void Start()
    {
        base.Start();
        Duration = PickUpManager.instance.duration;
        shooterID = gameObject.GetComponentInParent<Player>().playerNumber;

    }

    void Update()
    {
        TimeInList();
        CheckTimer();
        if (!Destroyed)
        {
            SpinFloorMaterial();
        }
    }

    public override void OnDestruction()
    {
        Destroyed = true;
        Destroy(gameObject);
    }


    protected void OnTriggerEnter(Collider other)
    {

        if (other.CompareTag("Player") || other.CompareTag("Enemy") || other.CompareTag("Barrel"))
        {
            // The key check stops a re-entering object from being added twice, which
            // Dictionary.Add would reject, and from getting another OnFire effect.
            if (Subjects == null || !Subjects.ContainsKey(other.gameObject))
            {
                GameObject go = Instantiate(OnFire, other.gameObject.transform.position, other.gameObject.transform.rotation);
                go.transform.parent = other.gameObject.transform;
                float value = 0f;
                Subjects.Add(other.gameObject, value);
            }
        }
    }

    void TimeInList()
    {
        List<GameObject> dueKeys = new List<GameObject>();
        List<GameObject> keys = new List<GameObject>();

        // Keys are copied into lists first so the dictionary is not written while its keys are
        // enumerated. Due keys are picked before time is added. At 60 fps a subject reaches 1.0
        // after about 60 frames and is damaged on the next frame, and that frame's time is
        // discarded by the reset to 0.
        foreach (GameObject key in Subjects.Keys)
        {
            keys.Add(key);
            float value = Subjects[key];
            if (value >= 1)
            {
                dueKeys.Add(key);
            }
        }
        AddTimeToValue(keys);
        DmgToSubject(dueKeys);
    }

    private void DmgToSubject(List<GameObject> keys)
    {
        for (int i = 0; i < keys.Count; i++)
        {
            GameObject key = keys[i];
            DamageSubjects(key);
            Subjects[key] = 0;
        }
    }

    private void AddTimeToValue(List<GameObject> keys)
    {
        for (int i = 0; i < keys.Count; i++)
        {
            Subjects[keys[i]] += Time.deltaTime;
        }
    }

    protected void OnTriggerExit(Collider other)
    {
        if (Subjects.ContainsKey(other.gameObject))
        {
            Subjects.Remove(other.gameObject);
        }
    }

    void DamageSubjects(GameObject other)
    {

        if (other != null)
        {
            if (other.CompareTag("Enemy"))
            {
                DamageEnemy(other);
            }
            // The aura's owner is never damaged, but the hit sound below still plays for it.
            if (other.CompareTag("Player") && other.GetComponent<Player>().playerNumber != gameObject.GetComponentInParent<Player>().playerNumber)
            {
                DamageAnotherPlayer(other);
            }
            if (other.CompareTag("Barrel"))
            {
                other.GetComponent<Barrel>().Expload();
            }
            SoundManager.instance.PlayOneShot(SoundManager.OneShots.FireAuraHit, other.transform.position);
        }
    }

    private void DamageAnotherPlayer(GameObject other)
    {
        // Players already at zero health are skipped. A false return from DamagePlayer counts as a
        // kill as well as friendly fire.
        if (other.GetComponent<Player>().health != 0)
        {
            if (!other.GetComponent<Player>().DamagePlayer(Dmg))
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

    private void DamageEnemy(GameObject other)
    {
        if (other.GetComponent<EnemyController>().CurrentState is EnemyDeathState)
        {
            return;
        }
        // A false return from TakeDamage counts as a kill and extends the shooter's kill streak; a
        // hit is recorded either way.
        if (!other.GetComponent<EnemyController>().TakeDamage(Dmg))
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

    private void AddToKillStreak(int shooterID)
    {
        List<GameObject> players = GameManager.instance.players;
        // Player numbers are used as one-based indexes, so player 1 maps to list entry 0.
        players[shooterID - 1].gameObject.GetComponent<KillStreakScript>().AddKillInRow();
    }

    public override void SetItemType()
    {
        itemType = "Fire Aura";
    }

    private void SpinFloorMaterial()
    {
        lightTimer += Time.deltaTime;
        GetComponentInChildren<Light>().gameObject.transform.Rotate(Vector3.up * Time.deltaTime * spinNumber, Space.World);

        // A new target intensity is drawn every 0.2 s; the integer overload of Random.Range gives
        // a whole number from 0 to 8.
        if (lightTimer > .2)
        {
            randomLightIntensity = Random.Range(0, 9);
            lightTimer = 0;
        }
        // The lerp factor is the timer itself; at 0.1 the intensity moves a tenth of the way
        // toward the target.
        GetComponentInChildren<Light>().intensity = Mathf.Lerp(GetComponentInChildren<Light>().intensity, randomLightIntensity, lightTimer);
    }
}
