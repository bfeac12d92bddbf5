using UnityEngine;

/// <summary>
/// The base for held weapons. Update runs weapon-specific logic, then the fire cooldown, then the
/// recoil return.
/// </summary>
public abstract class Weapon : Item
{
    public float rateOfFire;
    public Transform spawnPoint;
    public GameObject projectilePrefab;

    protected float timer;
    private float lifeTimer;
    protected GameObject parent;
    public Sprite sprite;
    private int playerID;
    public int muzzleFlashPSNumber;
    private Vector3 originalPosition;

    public Material normalMaterial;
    public Material transparentMaterial;
    public MeshRenderer meshRenderer;

    protected bool canFire = true;

    void Start()
    {
        parent = transform.root.gameObject;
        // The fire point is assumed to be the first child of the root object that holds the
        // weapon.
        spawnPoint = parent.transform.GetChild(0);

        // Initialize runs before SetItemType and before the recoil origin is stored.
        Initialize();
        SetItemType();

        muzzleFlashPSNumber = 1;
        originalPosition = transform.localPosition;
    }

    public void Update()
    {
        RunWeaponSpecificMethod();
        CheckIfFiringIsPossible();
        //Move recoil back to orignal position
        RecoilReturn();

    }

    public virtual void Shoot(int shooterId)
    {
        if (canFire)
        {
            PlayFiringSound();
            AddShotsFired(shooterId);
            SpawnProjectile(shooterId);
            // canFire is cleared after spawning so one press fires once; CheckIfFiringIsPossible
            // re-enables it after rateOfFire seconds.
            canFire = false;
            PlayWeaponMuzzle();
            Recoil();
        }
    }


    public virtual void CheckIfFiringIsPossible()
    {
        if (!canFire)
        {
            timer += Time.deltaTime;
            if (timer >= rateOfFire)
            {
                canFire = true;
                timer = 0;
            }
        }
    }

    public virtual void RunWeaponSpecificMethod()
    {

    }

    public virtual void Initialize()
    {

    }

    public virtual void PlayFiringSound()
    {

    }

    /// <summary>
    /// Spawn a projectile prefab with an ID.
    /// any data can be sent from weapon here to projectile messages. 
    /// </summary>
    /// <param name="shooterID"></param>
    public virtual void SpawnProjectile(int shooterID)
    {
        GameObject projectile = Instantiate(projectilePrefab, spawnPoint.position, spawnPoint.rotation);
        projectile.GetComponent<Projectile>().shooterID = shooterID;
    }

    /// <summary>
    /// Calls the ScoreManager and adds a points for shots fired when spawning projectile.
    /// </summary>
    /// <param name="shooterId"></param>
    public void AddShotsFired(int shooterId)
    {
        // An id of -1 marks shots that have no player, and these are not counted.
        if (shooterId != -1)
        {
            ScoreManager.instance.AddShotsFired(shooterId);
        }
    }

    /// <summary>
    /// Plays the weapons muzzle flash
    /// </summary>
    public void PlayWeaponMuzzle()
    {
        ParticleEffectsManager.instance.InstantiateParticleSystem(muzzleFlashPSNumber, spawnPoint.position, spawnPoint.rotation, spawnPoint);

    }

    public virtual void OnShootButtonUp()
    {

    }
    //setting the owner of this weapon when picking it up
    public void SetWeaponOwner(int id)
    {
        playerID = id;
        // The lifetime countdown has its own timer, so firing does not restart it; it is reset when
        // ownership changes.
        lifeTimer = 0;
    }

    //Calls UI for timer
    public void CheckLifeTime(int playerID)
    {
        lifeTimer += Time.deltaTime;
        UIManager.instance.SetUIWeponTimer(playerID, lifeTimer, PickUpManager.instance.duration);
        if (lifeTimer >= PickUpManager.instance.duration)
        {
            // A timer of -1 signals that the pick-up duration has expired.
            lifeTimer = -1;
        }
    }

    //Changes the weapon position when it shoots
    public virtual void Recoil()
    {
        // Each kick moves the weapon back 0.5 along local z, and only while it is no further back
        // than -0.5, so it goes back at most to about -1.
        if (transform.localPosition.z >= -0.5f)
        {
            transform.localPosition += new Vector3(0, 0, -0.5f);
        }
    }

    /// <summary>
    /// Weapon moves back to orignal position
    /// </summary>
    public virtual void RecoilReturn()
    {
        // The weapon creeps forward 0.05 per frame and snaps to its stored original position once
        // it passes it.
        if (transform.localPosition.z < originalPosition.z)
        {
            transform.localPosition += new Vector3(0, 0, 0.05f);
        }
        if (transform.localPosition.z > originalPosition.z)
        {
            transform.localPosition = originalPosition;
        }
    }
    //replaces the weapon's material to transparent
    public void SetWeaponMaterialTransparent()
    {
        meshRenderer.material = transparentMaterial;

    }
    //replaces the weapon's material to normal
    public void SetWeaponMaterialNormal()
    {
        meshRenderer.material = normalMaterial;
    }


}
