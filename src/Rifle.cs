/*
 * A weapon that plays the rifle sound at its position when firing.
 */
using UnityEngine;

public class Rifle : Weapon
{
    public override void SetItemType()
    {
        itemType = "Rifle";
    }

    public override void PlayFiringSound()
    {
        SoundManager.instance.PlayOneShot(SoundManager.OneShots.Rifle, transform.position, 0.8f);
    }
}
