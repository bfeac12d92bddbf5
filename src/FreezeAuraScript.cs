/*
 * A timed passive aura that calls Slow on enemies, and on players other than its carrier, on each
 * physics step they stay in its trigger. A leaving player gets one more Slow call on exit. It
 * removes itself once its Passive timer reaches the PickUpManager duration.
 */
using UnityEngine;

public class FreezeAuraScript : Passive
{
    float time;
    bool dead;

    // Use this for initialization
    override public void Start () {
        base.Start();
        Duration = PickUpManager.instance.duration;
    }
	
	// Update is called once per frame
	void Update () {
        CheckTimer();
	}

    public override void OnDestruction()
    {
        Destroy(gameObject);
    }

    void OnTriggerStay(Collider other)
    {
        if(other.gameObject != null || dead)
        {
            if (other.CompareTag("Enemy"))
            {
                other.gameObject.GetComponent<EnemyController>().Slow();
            }
            // Players are told apart by playerNumber, so the carrier is never slowed by its own
            // aura.
            if (other.CompareTag("Player") && other.gameObject.GetComponent<Player>().playerNumber != gameObject.GetComponentInParent<Player>().playerNumber)
            {
                other.gameObject.GetComponent<Player>().Slow();
            }
        }
        
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject != null || dead)
        {
            if (other.CompareTag("Player") && other.gameObject.GetComponent<Player>().playerNumber != gameObject.GetComponentInParent<Player>().playerNumber)
            {
                other.gameObject.GetComponent<Player>().Slow();
            }
        }
    }

    public override void SetItemType()
    {
        itemType = "Freeze Aura";
    }

}
