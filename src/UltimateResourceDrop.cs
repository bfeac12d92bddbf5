using UnityEngine;

/// <summary>
/// The drop a dead enemy leaves (SpawnManager.UltimateResource). A player who touches it gains one
/// ultimate point and the drop is gone.
/// </summary>
public class UltimateResourceDrop : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<Player>().GainUltimateResource();
            SoundManager.instance.PlayOneShot(SoundManager.OneShots.PickupUltimate, transform.position);
            Destroy(gameObject);
        }
    }
}
