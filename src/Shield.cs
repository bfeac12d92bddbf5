/*
 * A timed passive that makes the parent player invincible. It sets the player's timeToBeInvincible
 * to its own duration and restores the saved value when the Passive timer runs out. Update sets
 * invincible back whenever something else clears it.
 */
using UnityEngine;

public class Shield : Passive {
    float InvincebleTime;
    GameObject Player;

	// Use this for initialization
	public override void Start () {
        base.Start();
        Duration = PickUpManager.instance.duration;

        // The player object is cached here, so Update and OnDestruction need no further parent
        // lookup.
        Player = gameObject.GetComponentInParent<Player>().gameObject;
        Player.GetComponent<Player>().invincible = true;
        InvincebleTime = Player.GetComponent<Player>().timeToBeInvincible;
        Player.GetComponent<Player>().timeToBeInvincible = Duration;
        timer = 0;
    }

    // Update is called once per frame
    void Update () {
        CheckTimer();
        if (!Player.GetComponent<Player>().invincible)
        {
            Player.GetComponent<Player>().invincible = true;
        }
	}

    public override void OnDestruction()
    {
        Player.GetComponent<Player>().invincible = false;
        Player.GetComponent<Player>().timeToBeInvincible = InvincebleTime;
        Destroy(gameObject);
    }

    public override void SetItemType()
    {
        itemType = "Shield of Awesomeness";
    }
}
