/*
 * A pickup that destroys itself after duration seconds, or earlier when a player holding a weapon
 * touches it, in which case it passes that player to PickUpManager.
 */
using UnityEngine;

public class PickUp : MonoBehaviour
{
    private float timer ;
    public float duration = 5f;

	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;

        if(timer > duration)
        {
            Destruction();
        }
	}

    private void OnTriggerEnter(Collider other)
    {
        // A player with no weapon, or one holding the self-destruct bomb, cannot collect it.
        if((other.CompareTag("Player")) && (other.gameObject.GetComponent<Player>().currentWeapon != null) && other.gameObject.GetComponent<Player>().currentWeapon.GetComponent<Weapon>().GetItemType() != "SelfDestructBomb")
        {
            PickUpManager.instance.OnPickUp(other.gameObject);
            SoundManager.instance.PlayOneShot(SoundManager.OneShots.PickupWeapon, transform.position);
            Destruction();
        }
    }

    public void Destruction()
    {
        Destroy(gameObject);
    }
}
