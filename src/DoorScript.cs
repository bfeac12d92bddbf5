/*
 * The exit trigger of a level, which counts the distinct Player-tagged objects inside it. The
 * first time the count reaches GameManager's player count, it schedules
 * GameManager.InitiateNextLevel after 2 seconds and destroys Level after 3. The levelStart flag
 * keeps this to once per instance, even if players leave and re-enter. Pushable objects that enter
 * are reparented under SpawnManager's CurrentLevel.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoorScript : MonoBehaviour
{
    public Transform child;
    public GameObject Level;

    bool levelStart;
    int playerCount;
    List<GameObject> players = new List<GameObject>();
    void Start()
    {

    }

    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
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


            // Both calls are scheduled once, on the first entry that completes the group.
            if (playerCount >= GameManager.instance.players.Count && !levelStart)
            {
                levelStart = true;
                // The delays set the order: the next level starts a second before the old one is
                // destroyed, whatever order the calls are written in.
                Invoke("DestroyLevel", 3);
                Invoke("InitiateNextLevel", 2f);
            }


        }
        if (other.CompareTag("Pushable"))
        {

            other.gameObject.transform.parent = SpawnManager.instance.CurrentLevel.transform;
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
                // The count drops with the list, so a player who steps back out no longer counts
                // toward starting the level.
                playerCount--;
            }
        }
    }
    void InitiateNextLevel()
    {
        GameManager.instance.InitiateNextLevel();
    }
    void DestroyLevel()
    {
        Destroy(Level);
    }

}
