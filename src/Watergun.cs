/*
 * Weapon that sprays while the button is held: Shoot starts the attached particle system if it is
 * not already playing, skipping the base cooldown, and releasing the button stops it.
 */
using UnityEngine;

public class Watergun : Weapon
{
    public override void SetItemType()
    {
        itemType = "WaterGun";
    }

    public override void Shoot(int shooterId)
    {
        if (!gameObject.GetComponent<ParticleSystem>().isPlaying)
        {
            gameObject.GetComponent<ParticleSystem>().Play();
        }
    }

    public override void OnShootButtonUp()
    {
        gameObject.GetComponent<ParticleSystem>().Stop();
    }
   
    public override void PlayFiringSound()
    {
        SoundManager.instance.PlayOneShot(SoundManager.OneShots.WaterGun, transform.position);
    }
}
