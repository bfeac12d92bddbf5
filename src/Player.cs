using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Handles the player specificly
/// </summary>
public class Player : MonoBehaviour
{
    [Header("PlayerInfo")]
    public int playerNumber;
    public int gamepadNumber;

    //Variables used to play particles and show numbers
    public Color playerColor;    
    public Sprite playerSprite;
    [Header("Particles and Text")]
    public GameObject playerImpactPrefab;
    public GameObject textObjectPrefab;
    private int originalSpeed;

    //Used for the ultimate attack
    [Header("Ultimate Attack Resource")]
    public int MaxUltimateResource = 10;
    /// <summary>
    /// Kept between 0 and MaxUltimateResource by the Clamp in GainUltimateResource.
    /// </summary>
    public int UltimateResource;
    private bool gotNewUlti;
    /// <summary>
    /// False from the moment an ultimate is used until ResetUlti finishes; it blocks repeated use
    /// in that time.
    /// </summary>
    private bool resetedUlti = true;

    //Used if the player takes damage
    [Header("Health")]
    public int health;
    public int maxHealth = 10;
    public GameObject healthBar;

    //Used if the player is hit and should become invincible
    [Header("Invincibility")]
    public bool invincible;
    public float timeToBeInvincible;
    private float invincibleTimer;

    //Variables used by the players current weapon
    [Header("Weapon")]
    public GameObject currentWeapon;
    public Transform weaponSpawnPoint;
    public GameObject StartWeapon;

    //Variables for pick up handling
    [Header("PickUp")]
    public GameObject currentPickUp;
    private float pickUpTimer;
    private bool newPickUp;

    //Variables used to make player characters transparent
    [Header("MeshRenderer")]
    public Material normalMaterial;
    public Material transparentMaterial;
    public SkinnedMeshRenderer skinnedMeshRenderer;

    //Variable used when the player is dead
    private GameObject crossHair;
    [Header("PlayerStats")] public int speed = 5;


    // Called before the first frame update
    private void Start()
    {
        // Every player starts at full health.
        health = maxHealth; 
        originalSpeed = speed;
        UltimateResource = 0;
        SetPlayerColor();
        // Starting at exactly duration lets Update detect the first timer frame by equality.
        pickUpTimer = PickUpManager.instance.duration;

        //Fetching crosshead object
        crossHair = gameObject.transform.Find("SpawnPoint").gameObject.transform.Find("CrossHair").gameObject;
    }

    //Called once every frame
    private void Update()
    {
        //Do different thigns if the player doesn't have any pick up or if the player has collected a pick up
        if (currentWeapon == null)
        {
            // With no weapon held, the player falls back to the start weapon, so currentWeapon is
            // never null after this.
            StartWeapon.SetActive(true);
            currentWeapon = StartWeapon;
        }
        // The start weapon is hidden whenever another weapon is held.
        if (currentWeapon != StartWeapon)
        {
            StartWeapon.SetActive(false); 
        }


        //Runs if the player hits is invincible
        if (invincible)
        {
            CountDownInvincibility();
        }
        // Runs every frame and needs currentWeapon set, which the steps above guarantee.
        ChangePlayerTransparency();

        //This if statement isn't redundant!
        if (currentWeapon != null)
        {
            //Updated the UI
            UIManager.instance.ChangeWeaponSprite(playerNumber, currentWeapon.GetComponent<Weapon>().sprite);
        }

        //Runs if the player has picked up a pickup
        if(newPickUp)
        {
            //Only updated the first time it run
            if(pickUpTimer == PickUpManager.instance.duration)
            {
                // The exact float comparison is true only on the first frame after
                // StartNewWeaponTimer sets the timer to duration.
                UIManager.instance.SetUIWeponTimer(playerNumber);
            }

            //Counts down a timer and updates UI
            pickUpTimer -= Time.deltaTime;
            UIManager.instance.SetUIWeponTimer(playerNumber, pickUpTimer, PickUpManager.instance.duration);

            //Stops the loop and goes on with the program when the timer is up
            if(pickUpTimer <= 0)
            {
                // The timer can end slightly below zero; the last UI update above then gets that
                // negative value.
                newPickUp = false;
            }
        }
    }

    //Colors the playercharacter with different colors depending on the PlayerID
    private void SetPlayerColor()
    {
        // Only player numbers 1 to 4 get a color; any other number keeps the inspector value.
        switch (playerNumber)
        {
            case 1:
                playerColor = Color.red;
                break;
            case 2:
                playerColor = Color.blue;
                break;
            case 3:
                playerColor = Color.green;
                break;
            case 4:
                playerColor = Color.yellow;
                break;
            default:
                break;
        }
    }

    //Function used to take damage
    public bool DamagePlayer(int damage)
    {
        // Returns false only when the hit is not absorbed and health ends at zero or below; while
        // invincible it always returns true.
        bool _isAlive = true;

        //If its not invincible the player takes damage
        if (!invincible)
        {
            // Damage lands only while health is positive, but one hit can go past zero: 1 health
            // and 3 damage gives -2.
            if (health > 0)
            {
                //Lower the health and set the player to be invincible
                health -= damage;
                // Opens the invincibility window; CountDownInvincibility ends it after
                // timeToBeInvincible seconds.
                invincible = true;
                invincibleTimer = 0;

                //Update UI
                UIManager.instance.SetUIHealth(playerNumber, health, maxHealth);
                UpdatePlayerHealthbar();

                //Playe sound when hurt
                SoundManager.instance.PlayOneShot(SoundManager.OneShots.PlayerHit, 0.2f);
                
                //Spawn impact particle
                if (playerImpactPrefab != null)
                {
                    Instantiate(playerImpactPrefab, transform.position, Quaternion.Euler(0, Random.Range(0f, 360f), 0));
                }
            }

            //Tell the controller that the player is dead
            if (health <= 0)
            {
                _isAlive = false;
            }
        }
        return _isAlive;
    }

    //Updated the healthbar
    public void UpdatePlayerHealthbar()
    {
        // The float cast avoids integer division: 7 of 10 health gives 0.7 rather than 0.
        float _amount = (float)health / maxHealth;
        healthBar.GetComponent<Image>().fillAmount = _amount;
    }

    //Changes the material depending if the player is invincible or not
    private void ChangePlayerTransparency()
    {
        if (invincible)
        {
            skinnedMeshRenderer.material = transparentMaterial;
            currentWeapon.GetComponent<Weapon>().SetWeaponMaterialTransparent();
        }
        else
        {
            skinnedMeshRenderer.material = normalMaterial;
            currentWeapon.GetComponent<Weapon>().SetWeaponMaterialNormal();
        }
    }

    //Toggles the krosshair object
    public void ToggleCrossHair()
    {
        // Flips whatever state the crosshair is in now, so calls must come in pairs.
        crossHair.SetActive(!crossHair.activeInHierarchy);
    }

    //Countdown invincibilty counter
    public void CountDownInvincibility()
    {
        invincibleTimer += Time.deltaTime;
        if (invincibleTimer >= timeToBeInvincible)
        {
            invincible = false;
        }
    }

    public float GetRateOfFire()
    {
        // Getting the ROF
        return currentWeapon.GetComponent<Weapon>().rateOfFire;
    }

    public void SetRateOfFire(float rateOfFire)
    {
        // Setting the ROF
        currentWeapon.GetComponent<Weapon>().rateOfFire = rateOfFire;
    }

    public void Slow()
    {
        // Slows only from speed 2 or more, so speed never drops below 1 this way.
        if (speed >= 2)
        {
            this.speed -= 1;
            GetComponent<PlayerController>().agent.speed -= 1;
            print(speed + " är spelarens snabbhet efter slow");
            // Each slow restores one point of speed after 2 seconds; FastAgain is looked up by
            // name, so renaming it stops the restore.
            Invoke("FastAgain", 2);
        }
    }

    public void FastAgain()
    {
        this.speed += 1;
        GetComponent<PlayerController>().agent.speed += 1;
    }

    /// <summary>
    /// Starts the timer for the pickup cooldown. It becomes true so that the update method can run.
    /// </summary>
    public void StartNewWeaponTimer()
    {
        newPickUp = true;
        pickUpTimer = PickUpManager.instance.duration;
    }

    /// <summary>
    /// Destroys the current pickup. Sets to null so no error occurs.
    /// </summary>
    public void DestroyCurrentPickUp()
    {
        if (currentPickUp != null)
        {
            if (currentPickUp.CompareTag("Passive"))
            {
                currentPickUp.GetComponent<Passive>().OnDestruction();
            }
            else
            {
                Destroy(currentPickUp.gameObject);
            }
            // Cleared so later null checks do not see the removed pickup.
            currentPickUp = null;
        }
    }

    public void ChangeCurrentPickUp(GameObject NextPickUp)
    {
        currentPickUp = NextPickUp;
    }

    public int GetOriginalSpeed()
    {
        return originalSpeed;
    }

    /// <summary>
    /// Function to gain an ultimate point.
    /// </summary>
    public void GainUltimateResource()
    {
        //Check if the player has a killstreaks, then the Ultimate point is x2 for that player
        int _UltimatePointGain;
        // Needs a KillStreakScript on the same object; an active streak doubles the gain.
        if (GetComponent<KillStreakScript>().GetKillStreak())
        {
            _UltimatePointGain = 2;
        }
        else
        {
            _UltimatePointGain = 1;     
        }
        //The ultimate point goes up by _UltimatePointGain.

        UltimateResource = Mathf.Clamp(UltimateResource += _UltimatePointGain, 0, MaxUltimateResource);

        // The resource was clamped just above: 9 plus a streak gain of 2 gives 11, stored as 10.
        UIManager.instance.SetUIUltimate(playerNumber, UltimateResource, MaxUltimateResource);

        //If the player you have the max points show that your ultimate is ready to be used.
        if (UltimateResource == MaxUltimateResource && !gotNewUlti && resetedUlti)
        {
            // gotNewUlti makes "ULTIMATE READY" appear only once per fill, until the ultimate is
            // used.
            gotNewUlti = true;
            GameObject _text = Instantiate(textObjectPrefab, transform.position, textObjectPrefab.transform.rotation);
            _text.GetComponent<TextMeshPro>().SetText("ULTIMATE READY");
            UIManager.instance.ToggleUltimateUIText(playerNumber);
        }

    }
    /// <summary>
    /// Ultimate used.
    /// </summary>
    public void UseUltimateResource()
    {
        // The controller calls this every frame the button is held and the resource stays at max
        // until ResetUlti, so this flag alone stops repeat triggers.
        if (resetedUlti)
        {
            PickUpManager.instance.UltimateAttack(gameObject);
            gotNewUlti = false;
            GameObject _text = Instantiate(textObjectPrefab, transform.position, textObjectPrefab.transform.rotation);
            _text.GetComponent<TextMeshPro>().SetText("ULTIMATE USED");
            UIManager.instance.ToggleUltimateUIText(playerNumber);
            resetedUlti = false;

            StartCoroutine(ResetUlti());
        }
    }

    /// <summary>
    /// Reset the ultimate point. Must be called after using an ultimate.
    /// </summary>
    IEnumerator ResetUlti()
    {
        // The resource is zeroed only after the same duration the pickup timer uses.
        yield return new WaitForSeconds(PickUpManager.instance.duration);
        UltimateResource = 0;
        UIManager.instance.SetUIUltimate(playerNumber, 0, 0);
        SoundManager.instance.RemoveUlti(gameObject);
        resetedUlti = true;
    }

}
