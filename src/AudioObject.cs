/*
 * Drives the AudioSource on the same GameObject. Awake caches the source, the setters set spatial
 * blend, looping and volume, and PlaySound assigns a clip and starts it. Update destroys the whole
 * object once the source is not playing.
 */
using UnityEngine;

public class AudioObject : MonoBehaviour
{
    [HideInInspector]
    public AudioClip clip;
    [HideInInspector]
    public AudioSource source;

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    void Update()
    {
        // This is also true before PlaySound is called, so playback must have started before the
        // first Update or the object is destroyed at once. A looping source keeps playing, so it
        // is never removed here.
        if(!source.isPlaying)
        {
            Destroy(gameObject);
        }
    }

    public void SetDigetic(bool isDigetic)
    {
        if(isDigetic)
        {
            source.spatialBlend = 1;
        }
        else
        {
            source.spatialBlend = 0;
        }
    }

    public void SetLoop(bool shouldLoop)
    {
        if(shouldLoop)
        {
            source.loop = true;
        }
        else
        {
            source.loop = false;
        }
    }

    public void SetVolume(float volume)
    {
        // Out-of-range input is clamped, so 1.5 gives 1 and -0.2 gives 0.
        source.volume = Mathf.Clamp01(volume);
    }

    public void PlaySound(AudioClip clip)
    {
        source.clip = clip;
        source.Play();
    }


}
