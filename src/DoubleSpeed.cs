/*
 * A timed passive that doubles the parent player's NavMeshAgent speed and halves the weapon
 * rateOfFire value. Update puts both back whenever they drift, and the saved values return when
 * the Passive timer runs out.
 */
using UnityEngine;

public class DoubleSpeed : Passive {
    private float oldSpeed;
    private float oldFireRate;

    private float Speed;
    private float FireRate;

	// Use this for initialization
	public override void Start () {
        Duration = PickUpManager.instance.duration;
        oldSpeed = gameObject.GetComponentInParent<Player>().GetOriginalSpeed();
        // Based on the player's original speed rather than the agent's current one, so an original
        // speed of 4 gives 8 even if the agent's speed had already changed.
        Speed = oldSpeed * 2;
        gameObject.GetComponentInParent<UnityEngine.AI.NavMeshAgent>().speed = Speed;

        // The fire-rate baseline comes from the start weapon, and OnDestruction restores that
        // value whatever weapon is held.
        oldFireRate = gameObject.GetComponentInParent<Player>().StartWeapon.GetComponent<Weapon>().rateOfFire;
        FireRate = (oldFireRate / 2);
        gameObject.GetComponentInParent<Player>().SetRateOfFire(FireRate);
    }

    // Update is called once per frame
    void Update () {
        if(FireRate != gameObject.GetComponentInParent<Player>().GetRateOfFire())
        {
            gameObject.GetComponentInParent<Player>().SetRateOfFire(FireRate);
        }
        if (Speed != gameObject.GetComponentInParent<UnityEngine.AI.NavMeshAgent>().speed)
        {
            gameObject.GetComponentInParent<UnityEngine.AI.NavMeshAgent>().speed = Speed;
        }
        CheckTimer();
    }

    public override void OnDestruction()
    {
        if(gameObject != null || gameObject.GetComponentInParent<Player>() != null)
        {
            gameObject.GetComponentInParent<Player>().SetRateOfFire(oldFireRate);
            gameObject.GetComponentInParent<UnityEngine.AI.NavMeshAgent>().speed = oldSpeed;
            Destroy(gameObject);
        }
        
    }

    public override void SetItemType()
    {
        itemType = "SpeedBoost";
    }
}
