/*
 * Holds an indexed set of particle prefabs behind a static instance and spawns copies at a given
 * pose. The second overload also parents the copy to a transform, so the effect follows it.
 */
using UnityEngine;

public class ParticleEffectsManager : MonoBehaviour
{
    public static ParticleEffectsManager instance;
    public ParticleSystem[] particleSystems;
    ParticleSystem ps;

    // Indexes into particleSystems, beside 0 explosion, 1 muzzle flash and 5 enemy spawn.
    public enum ParticleSystemID { bulletWallImpact = 2, plasmaBallWallImpact = 3 }
    public enum ParticleEffect { playerSpawn = 4 }

    public void InstantiateParticleSystem(int number, Vector3 location, Quaternion rotation)
    {
        ps = particleSystems[number];
        Instantiate(ps, location, rotation);
    }
    public void InstantiateParticleSystem(int number, Vector3 location, Quaternion rotation, Transform spawnPoint)
    {
        ps = particleSystems[number];
        ParticleSystem newPS = Instantiate(ps, location, rotation);
        newPS.transform.parent = spawnPoint;
    }

    void Awake()
    {
        // The first instance to wake registers and survives scene loads; later ones are left in
        // place but never become the instance.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }

    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

}
