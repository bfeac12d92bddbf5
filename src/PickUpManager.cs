/*
 * Hands a player a random pickup from the current tier's list and gives ultimate attacks. The tier
 * follows the arcade level and is held at the top tier in PVP. ChangePickupTier sets the tier, and
 * AvailablePickups points CurrentPickUpList at that tier's array. A pickup's tag decides where it
 * goes: weapons and composites are mounted at the player's weapon point, and passives are attached
 * to the player.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;


public class PickUpManager : MonoBehaviour {

    public static PickUpManager instance;

    //VARIABlER
    [Header("Lists of Available Pickups")]
    public GameObject[] CurrentPickUpList;
    public GameObject[] Tier1pickups;
    public GameObject[] Tier2pickups;
    public GameObject[] Tier3pickups;
    public GameObject[] Tier4pickups;


    [Header("Values")]
    public int PickupTier = 0;

    public float duration;
    [Header("Ultimate Attack Prefab")]
    public GameObject UltimateAttackPrefab;

    public GameObject textObject;

    private void Awake()
    {
        // Each Awake overwrites the static reference, so the last manager to wake is the one used.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Reads GameManager.instance.Level, so the game manager must already be set.
        ChangePickupTier();
    }

    // Update is called once per frame
    void Update()
    {

    }

    //METHODS
    //instance of pickups
    public void OnPickUp(GameObject player)
    {
        // A held pickup tagged UltimateAttack is never replaced, and dead players get nothing.
        if (player.GetComponent<Player>().currentPickUp != null && player.GetComponent<Player>().currentPickUp.tag == "UltimateAttack")
        {
            return;
        }

        if(player.GetComponent<PlayerController>().CurrentState is DeathState)
        {
            return;
        }

        player.GetComponent<Player>().DestroyCurrentPickUp();

        // Integer Random.Range excludes the upper bound and starts at 1, so index 0 is never
        // rolled. The swap below moves the given item to index 0, so the same pickup is not handed
        // out twice in a row. Example: [A, B, C] rolls 2, C is given, and the list becomes [C, B,
        // A].
        int myRandomNumber = Random.Range(1, CurrentPickUpList.Length);

        if (myRandomNumber > CurrentPickUpList.Length - 1)
        {
            myRandomNumber = CurrentPickUpList.Length - 1;
        }

        // A one-item list always gives index 0.
        if(CurrentPickUpList.Length == 1)
        {
            myRandomNumber = 0;
        }


        GameObject pickUp = CurrentPickUpList[myRandomNumber];

        if (pickUp.tag == "Weapon")
        {
            pickUp = Instantiate(CurrentPickUpList[myRandomNumber], player.GetComponent<Player>().weaponSpawnPoint.position, player.GetComponent<Player>().weaponSpawnPoint.rotation);
            player.GetComponent<Player>().currentWeapon = pickUp;
            player.GetComponent<Player>().StartNewWeaponTimer();
            pickUp.transform.parent = player.GetComponent<Player>().weaponSpawnPoint;
            // Weapons are destroyed after duration seconds; composites below get no such limit.
            Destroy(pickUp, duration);
        }

        if (pickUp.tag == "Passive")
        {
            // Passives spawn at the player with the prefab's own rotation and follow the player as
            // a child.
            pickUp = Instantiate(CurrentPickUpList[myRandomNumber], player.transform.position, CurrentPickUpList[myRandomNumber].transform.rotation);
            pickUp.transform.parent = player.transform;
        }

        if (pickUp.tag == "Composite") {
            pickUp = Instantiate(CurrentPickUpList[myRandomNumber], player.GetComponent<Player>().weaponSpawnPoint.position, player.GetComponent<Player>().weaponSpawnPoint.rotation);
            player.GetComponent<Player>().currentWeapon = pickUp;
            pickUp.transform.parent = player.GetComponent<Player>().weaponSpawnPoint;
        }

        // CurrentPickUpList refers to the tier array itself, so this swap also reorders that
        // tier's array.
        GameObject tempobject = CurrentPickUpList[0];

        CurrentPickUpList[0] = CurrentPickUpList[myRandomNumber];

        CurrentPickUpList[myRandomNumber] = tempobject;

        ScoreManager.instance.AddPickupToPlayer(player.GetComponent<Player>().playerNumber);
        SoundManager.instance.PlayOneShot(SoundManager.OneShots.PickupWeapon, transform.position);

        // A tag other than the three above leaves pickUp as the prefab from the list, which is
        // passed on without being spawned.
        player.GetComponent<Player>().ChangeCurrentPickUp(pickUp);

        if (textObject != null)
        {

            // Floating text showing the item's type appears at the player, only when a text prefab
            // is set.
            GameObject text = Instantiate(textObject, player.transform.position, textObject.transform.rotation);
            TMP_Text tmpText = text.GetComponent<TextMeshPro>();
            string textString = pickUp.GetComponent<Item>().GetItemType();
            tmpText.text = textString;
        }
    }

    public void UltimateAttack(GameObject player)
    {
        player.GetComponent<Player>().DestroyCurrentPickUp();

        // Replaces whatever the player held with the ultimate prefab, attached to the player.
        GameObject pickUp = Instantiate(UltimateAttackPrefab, player.transform.position, player.transform.rotation);
        pickUp.transform.parent = player.transform;

        player.GetComponent<Player>().ChangeCurrentPickUp(pickUp);

        SoundManager.instance.AddUlti(player);
    }

        //List of Availible Pickups sorted by Levels
    public void AvailablePickups()
    {
        // PVP always uses tier 4, overriding what ChangePickupTier set.
        if(GameManager.instance.GetGameMode() == GameManager.GameMode.PVP)
        {
            PickupTier = 4;
        }


        // Any tier outside 1 to 4 leaves CurrentPickUpList as it was.
        switch (PickupTier)
        {
            case 1:
                {
                    CurrentPickUpList = Tier1pickups;
                    break;
                }
            case 2:
                {
                    CurrentPickUpList = Tier2pickups;
                    break;
                }
            case 3:
                {
                    CurrentPickUpList = Tier3pickups;
                    break;
                }
            case 4:
                {
                    CurrentPickUpList = Tier4pickups;
                    break;
                }
        }
    }

    //Getting the Tier of the pickups based om what level we are on
    public void ChangePickupTier()
    {
        // Only levels 1, 3, 6 and 10 change the tier; other levels keep the last one. Example:
        // level 4 keeps tier 2 from level 3, and level 11 keeps tier 4. This relies on a call at
        // each level, as arcade's NextLevel makes after raising Level.
        switch (GameManager.instance.Level)
        {
            case 1:
                {
                    PickupTier = 1;
                    break;
                }
            case 3:
                {
                    PickupTier = 2;
                    break;
                }
            case 6:
                {
                    PickupTier = 3;
                    break;
                }
            case 10:
                {
                    PickupTier = 4;
                    break;
                }
        }
        AvailablePickups();
    }

}
