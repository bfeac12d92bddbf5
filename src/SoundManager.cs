/*
 * Plays every game sound and music track through one instance that survives scene loads. Each
 * one-shot request instantiates audioObjectPrefab and plays a clip on its AudioObject source.
 * GetAudioClip turns a OneShots value into a clip, picked at random from that value's array, and
 * the overloads choose flat sound at the origin or positional sound at a point, with an optional
 * volume. Three looping sources in the scene hold menu, background and ultimate music. The length
 * of the last start-room voice-over delays background music, and the PlayersWithUlti list decides
 * when ultimate music replaces background music.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake. Later copies destroy themselves without touching it.
    /// </summary>
    public static SoundManager instance;
    /// <summary>
    /// Needs an AudioObject component. Each play call makes a new copy, and nothing in this class
    /// destroys them.
    /// </summary>
    public GameObject audioObjectPrefab;

    // a list to store players with "uuu, Uuuuuu, Uuuuuuuuuuu" I mean Ultimate use this is used to controll the sounds for the ultimate beeing used 

    [Header("Weapon Sounds")]
    public AudioClip[] rifle;
    /// <summary>
    /// Every array read through GetRandomClip must hold at least one clip; an empty array throws
    /// when indexed.
    /// </summary>
    public AudioClip[] minigun;
    public AudioClip[] minigunFireUp;
    public AudioClip[] minigunFireDown;
    public AudioClip[] shotgun;
    public AudioClip[] grenadeLaucher;
    public AudioClip[] railgun;
    public AudioClip[] plasmaGun;
    public AudioClip[] waterGun;
    public AudioClip[] ReloadSound;

    [Header("PlasmaBall Sounds")]
    public AudioClip[] plasmaBallBounceSounds;
    public AudioClip[] plasmaBallHitSounds;
    public AudioClip[] plasmaBallExplosionSounds;

    [Header("Bullet Sounds")]
    public AudioClip[] bulletWallImpactSounds;
    public AudioClip[] bulletRobotImpactSounds;

    [Header("PickUp Sounds")]
    public AudioClip[] pickupHealth;
    public AudioClip[] pickupWeapon;
    public AudioClip[] pickupUltimate;

    [Header("Aura Sounds")]
    public AudioClip[] freezeAuraHit;
    public AudioClip[] fireAuraHit;
    public AudioClip[] shieldAuraHit;

    [Header("SFX Sounds")]
    public AudioClip[] explosion;

    [Header("Menu Sounds")]
    public AudioClip confirm;
    public AudioClip select;

    [Header("Voice Overs")]
    public AudioClip[] StartRoomSounds;
    public AudioClip[] WinRoomSounds;
    public AudioClip[] FriendlyKillSounds;
    public AudioClip[] GameOverSounds;
    public AudioClip[] killStreakSounds;

    [Header("BackgroundSounds")]
    public AudioClip[] BgMusic;
    public AudioClip[] audianceSound;
    public AudioClip[] UltimateAttackMusic;

    [Header("Player Sounds")]
    public AudioClip[] deathSounds;
    public AudioClip[] playerHitSounds;

    [Header("Enemy Sounds")]
    public AudioClip[] enemyDeathSounds;

    [Header("Loopade Sources")]
    public GameObject BGMusicSource;
    public GameObject UltimateAttackSource;
    public GameObject MenuMusicSource;
    /// <summary>
    /// ToggleMenuMusic plays menu music while this is true and pauses it otherwise. Awake sets it
    /// to true and PlayDelayedBackgroundMusic sets it to false.
    /// </summary>
    public bool isInMenu;

    [HideInInspector] public OneShots oneShot;
    /// <summary>
    /// Length in seconds of the last start-room clip chosen. It stays 0 until one is chosen, so
    /// background music then starts at once.
    /// </summary>
    private float startTimeForBg;

    /// <summary>
    /// GetAudioClip maps each value to its clip array. Values without a case, such as HealAura, get
    /// the confirm clip.
    /// </summary>
    public enum OneShots
    {
        Rifle,
        Minigun,
        MinigunFireUp,
        MinigunFireDown,
        Shotgun,
        GrenadeLauncher,
        Railgun,
        PlasmaGun,
        WaterGun,
        Reload,

        PickupHealth,
        PickupWeapon,
        PickupUltimate,

        Explosion,

        PlayerDeath,
        PlayerHit,

        Confirm,
        StartRoom,
        Select,
        WinRoom,
        FriendlyKill,
        GameOver,
        AudianceSound,
        KillStreak,

        BulletWallImpact,

        HealAura,
        FireAuraHit,
        ShieldAuraHit,
        FreezeAuraHit,

        PlasmaBallBounce,
        PlasmaBallHit,
        PlasmaBallExplosion,

        BulletRobotImpact

    }

    /// <summary>
    /// Gets one entry per AddUlti call. The count, not who is in the list, switches the music, and
    /// List.Remove drops only one matching entry.
    /// </summary>
    public List<GameObject> PlayersWithUlti = new List<GameObject>();
    private void Awake()
    {
        // A second copy does not replace the instance; it is destroyed before the menu music toggle
        // below.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        // Only the instance kept above reaches this point, and it starts in menu state with menu
        // music playing.
        isInMenu = true;
        ToggleMenuMusic();
    }

    private AudioClip GetAudioClip(OneShots os)
    {
        // Every array case picks a fresh random clip, so repeated calls for the same value can
        // give different clips.
        switch (os)
        {
            case OneShots.Rifle:
                return GetRandomClip(rifle);

            case OneShots.Minigun:
                return GetRandomClip(minigun);

            case OneShots.MinigunFireUp:
                return GetRandomClip(minigunFireUp);

            case OneShots.MinigunFireDown:
                return GetRandomClip(minigunFireDown);

            case OneShots.Shotgun:
                return GetRandomClip(shotgun);

            case OneShots.GrenadeLauncher:
                return GetRandomClip(grenadeLaucher);

            case OneShots.Railgun:
                return GetRandomClip(railgun);

            case OneShots.PlasmaGun:
                return GetRandomClip(plasmaGun);

            case OneShots.WaterGun:
                return GetRandomClip(waterGun);

            case OneShots.Reload:
                return GetRandomClip(ReloadSound);

            case OneShots.PickupHealth:
                return GetRandomClip(pickupHealth);

            case OneShots.PickupWeapon:
                return GetRandomClip(pickupWeapon);

            case OneShots.PickupUltimate:
                return GetRandomClip(pickupUltimate);

            case OneShots.Explosion:
                return GetRandomClip(explosion);

            case OneShots.PlayerDeath:
                return GetRandomClip(deathSounds);

            case OneShots.PlayerHit:
                return GetRandomClip(playerHitSounds);

            case OneShots.Confirm:
                return confirm;

            case OneShots.StartRoom:
                AudioClip clip = GetRandomClip(StartRoomSounds);
                // Records the voice-over length so PlayDelayedBackgroundMusic can wait it out. A
                // 4-second clip makes the music start 4 seconds after that call, so the two line
                // up only when they are called together.
                startTimeForBg = clip.length;
                return clip;

            case OneShots.WinRoom:
                return GetRandomClip(WinRoomSounds);

            case OneShots.Select:
                return select;

            case OneShots.FriendlyKill:
                return GetRandomClip(FriendlyKillSounds);

            case OneShots.GameOver:
                return GetRandomClip(GameOverSounds);

            case OneShots.AudianceSound:
                return GetRandomClip(audianceSound);

            case OneShots.KillStreak:
                return GetRandomClip(killStreakSounds);

            case OneShots.BulletWallImpact:
                return GetRandomClip(bulletWallImpactSounds);
            case OneShots.FireAuraHit:
                return GetRandomClip(fireAuraHit);
            case OneShots.FreezeAuraHit:
                return GetRandomClip(freezeAuraHit);
            case OneShots.ShieldAuraHit:
                return GetRandomClip(shieldAuraHit);

            case OneShots.PlasmaBallBounce:
                return GetRandomClip(plasmaBallBounceSounds);
            case OneShots.PlasmaBallHit:
                return GetRandomClip(plasmaBallHitSounds);
            case OneShots.PlasmaBallExplosion:
                return GetRandomClip(plasmaBallExplosionSounds);
            case OneShots.BulletRobotImpact:
                return GetRandomClip(bulletRobotImpactSounds);

            default:
                return confirm;
        }
    }

    // Play OneShot sound
    public void PlayOneShot(OneShots sound)
    {
        GameObject audioObject = Instantiate(audioObjectPrefab, Vector3.zero, Quaternion.Euler(Vector3.zero));
        // Plays flat at the origin. PlayOneShot takes the clip directly, so source.clip is not set
        // here.
        audioObject.GetComponent<AudioObject>().source.PlayOneShot(GetAudioClip(sound));
        audioObject.GetComponent<AudioObject>().SetDigetic(false);

    }

    // Same as above but can adjust volume
    public void PlayOneShot(OneShots sound, float volume)
    {
        GameObject audioObject = Instantiate(audioObjectPrefab, Vector3.zero, Quaternion.Euler(Vector3.zero));
        // Volume is set before playback starts.
        audioObject.GetComponent<AudioObject>().SetVolume(volume);
        audioObject.GetComponent<AudioObject>().source.PlayOneShot(GetAudioClip(sound));
        audioObject.GetComponent<AudioObject>().SetDigetic(false);
    }

    // Spawns sound source on the position given for spatial sound (3D)
    public void PlayOneShot(OneShots sound, Vector3 position)
    {
        // Spawned at the given point and marked with SetDigetic(true), unlike the two flat
        // overloads.
        GameObject audioObject = Instantiate(audioObjectPrefab, position, Quaternion.Euler(Vector3.zero));
        audioObject.GetComponent<AudioObject>().source.PlayOneShot(GetAudioClip(sound));
        audioObject.GetComponent<AudioObject>().SetDigetic(true);
    }

    // Same as above but can adjust volume
    public void PlayOneShot(OneShots sound, Vector3 position, float volume)
    {
        GameObject audioObject = Instantiate(audioObjectPrefab, position, Quaternion.Euler(Vector3.zero));
        audioObject.GetComponent<AudioObject>().SetVolume(volume);
        audioObject.GetComponent<AudioObject>().source.PlayOneShot(GetAudioClip(sound));
        audioObject.GetComponent<AudioObject>().SetDigetic(true);
    }

    // Creates a delay before invoking a sound on the position
    public void PlayOneShotDelayed(OneShots sound, Vector3 position, float delay)
    {
        GameObject audioObject = Instantiate(audioObjectPrefab, position, Quaternion.Euler(Vector3.zero));
        // PlayDelayed plays source.clip, so the clip is assigned first; the delay is in seconds.
        audioObject.GetComponent<AudioObject>().source.clip = GetAudioClip(sound);
        audioObject.GetComponent<AudioObject>().source.PlayDelayed(delay);
        audioObject.GetComponent<AudioObject>().SetDigetic(true);
    }

    // used to play sounds in a loop
    public GameObject PlayLooped(OneShots sound, Vector3 position)
    {
        GameObject audioObject = Instantiate(audioObjectPrefab, position, Quaternion.Euler(Vector3.zero));
        // Looping needs the clip on the source. The object is returned because nothing here stops
        // the loop, so the caller must.
        audioObject.GetComponent<AudioObject>().source.clip = GetAudioClip(sound);
        audioObject.GetComponent<AudioObject>().SetLoop(true);
        audioObject.GetComponent<AudioObject>().source.Play();
        audioObject.GetComponent<AudioObject>().SetDigetic(true);
        return audioObject;
    }

    // Used to play background music
    public void PlayMusic(AudioClip[] clip)
    {
        GameObject audioObject = Instantiate(audioObjectPrefab, Vector3.zero, Quaternion.Euler(Vector3.zero));
        audioObject.GetComponent<AudioObject>().SetDigetic(false);
        // A random track is picked once and then loops, at a fixed volume of 0.05 on a flat
        // source.
        audioObject.GetComponent<AudioObject>().source.loop = true;
        audioObject.GetComponent<AudioObject>().source.clip = GetRandomClip(clip);
        audioObject.GetComponent<AudioObject>().SetVolume(0.05f);
        audioObject.GetComponent<AudioObject>().source.Play();
    }

    // Used to play background music
    public void PlayDelayedMusic(AudioClip[] clip, float Delayed)
    {
        GameObject audioObject = Instantiate(audioObjectPrefab, Vector3.zero, Quaternion.Euler(Vector3.zero));
        audioObject.GetComponent<AudioObject>().SetDigetic(false);
        audioObject.GetComponent<AudioObject>().source.loop = true;
        // Same as PlayMusic, but starts after Delayed seconds.
        audioObject.GetComponent<AudioObject>().source.clip = GetRandomClip(clip);
        audioObject.GetComponent<AudioObject>().SetVolume(0.05f);
        audioObject.GetComponent<AudioObject>().source.PlayDelayed(Delayed);
    }

    public void PlayDelayedBackgroundMusic()
    {
        // Uses BgMusic[1] for PVP and BgMusic[0] for every other mode, so PVP needs at least two
        // entries.
        if (GameManager.instance.GetGameMode() != GameManager.GameMode.PVP)
            BGMusicSource.GetComponent<AudioSource>().clip = BgMusic[0];
        else
            BGMusicSource.GetComponent<AudioSource>().clip = BgMusic[1];

        // Waits startTimeForBg, then leaves menu state and pauses the menu music if it is still
        // playing.
        BGMusicSource.GetComponent<AudioSource>().PlayDelayed(startTimeForBg);
        isInMenu = false;
        if (MenuMusicSource.GetComponent<AudioSource>().isPlaying)
            ToggleMenuMusic();
    }

    // Returns a random clip to play in the sound source
    private AudioClip GetRandomClip(AudioClip[] clips)
    {
        // A single clip is returned directly. Otherwise Random.Range with ints excludes the max,
        // so a length of 3 yields index 0, 1 or 2.
        if (clips.Length == 1)
        {
            return clips[0];
        }
        return clips[Random.Range(0, clips.Length)];
    }

    public void AddUlti(GameObject Player)
    {
        PlayersWithUlti.Add(Player);

        // Only the first player switches the music. With A then B added, adding A pauses
        // background music and starts ultimate music, and adding B changes nothing.
        if (PlayersWithUlti.Count <= 1)
        {
            if (BGMusicSource != null && BGMusicSource.GetComponent<AudioSource>().isPlaying)
                BGMusicSource.GetComponent<AudioSource>().Pause();

            UltimateAttackSource.GetComponent<AudioSource>().Play();
        }
    }

    public void RemoveUlti(GameObject Player)
    {
        PlayersWithUlti.Remove(Player);

        // Music switches back only when the list empties. Removing A leaves B and changes nothing;
        // removing B pauses ultimate music and starts background music if it is not playing.
        // Removing a player who is not in the list still runs this check.
        if (PlayersWithUlti.Count < 1)
        {
            UltimateAttackSource.GetComponent<AudioSource>().Pause();
            if (BGMusicSource != null && !BGMusicSource.GetComponent<AudioSource>().isPlaying)
                BGMusicSource.GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Not a flip: it applies isInMenu, so set that flag first.
    /// </summary>
    public void ToggleMenuMusic()
    {
        if (isInMenu)
        {
            MenuMusicSource.GetComponent<AudioSource>().Play();
        }
        else
        {
            MenuMusicSource.GetComponent<AudioSource>().Pause();
        }
    }
}
