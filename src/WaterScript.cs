using UnityEngine;

public class WaterScript : MonoBehaviour
{

    private GameObject WaterSound;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShootWater()
    {
        // Play is skipped while already playing so repeated calls do not restart the emission.
        if (!gameObject.GetComponent<ParticleSystem>().isPlaying)
            gameObject.GetComponent<ParticleSystem>().Play();

        // WaterSound is private and never assigned here, so this check stays false.
        if (WaterSound != null)
            if (!WaterSound.GetComponent<AudioObject>().source.isPlaying)
            {
            }

    }

    public void StopWater()
    {
        gameObject.GetComponent<ParticleSystem>().Stop();
    }
}
