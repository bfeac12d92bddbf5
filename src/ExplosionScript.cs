/*
 * On spawn it shakes the main camera's parent rig, plays the explosion sound here, and destroys
 * itself five seconds later.
 */
using UnityEngine;

public class ExplosionScript : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(Camera.main.transform.parent.GetComponent<CameraShake>().Shake(.5f, .3f));
        SoundManager.instance.PlayOneShot(SoundManager.OneShots.Explosion, gameObject.transform.position);
        Destroy(gameObject, 5);
    }

    void Update()
    {

    }
}
