/*
 * A trigger at a room entrance that tracks the distinct Player-tagged objects inside it. When that
 * count reaches GameManager's player count, it schedules CloseDoor 0.2 seconds later. The players
 * list keeps a player who re-enters from being counted twice. CloseDoor checks the count again, so
 * the door stays open if someone leaves during the delay. Pushable objects that leave the trigger
 * are moved under SpawnManager's LastLevel.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloseDoorScript : MonoBehaviour
{
    public GameObject backDoor;

    private int playerCount;

    List<GameObject> players = new List<GameObject>();
    void Start()
    {

    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            //Kolla om vi har lagt till spelaren ifall kniven flyger igenom dörren

            GameObject player = other.gameObject;
            if (players == null)
            {
                players.Add(player);
                playerCount++;
            }
            else if (!players.Contains(player))
            {
                players.Add(player);
                playerCount++;
            }


            if (playerCount >= GameManager.instance.players.Count)
            {
                // For example, with two players the second distinct entry raises playerCount to 2
                // and schedules the close.
                Invoke("CloseDoor", 0.2f);
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            GameObject player = other.gameObject;
            if (players.Contains(player))
            {
                players.Remove(player);
                playerCount--;
            }
        }
        if (other.CompareTag("Pushable"))
        {
            // The object is reparented so it belongs to the level behind the door.
            other.gameObject.transform.parent = SpawnManager.instance.LastLevel.transform;

           print("nu blev en crate till förra leveln");
        }
    }

    void CloseDoor()
    {
        if (playerCount >= GameManager.instance.players.Count)
        {
            backDoor.SetActive(true);
            backDoor.GetComponent<Animator>().SetBool("Open", false);
            // Disabling this trigger stops any further enter and exit events from it.
            gameObject.GetComponent<BoxCollider>().enabled = false;
            SoundManager.instance.PlayOneShot(SoundManager.OneShots.StartRoom);
        }
    }
}
