/*
 * Weapon that names its item type and plays the plasma gun sound at its own position.
 */
using UnityEngine;

public class PlasmaGun : Weapon
{
    public override void SetItemType()
    {
        itemType = "PlasmaGun";
    }

    public override void PlayFiringSound()
    {
        SoundManager.instance.PlayOneShot(SoundManager.OneShots.PlasmaGun, transform.position);
    }

}
