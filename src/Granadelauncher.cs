/*
 * A weapon that plays the grenade launcher sound at its position when firing.
 */
using UnityEngine;

public class Granadelauncher : Weapon
{
    public override void SetItemType()
    {
        itemType = "Grenadelauncher";
    }

    public override void PlayFiringSound()
    {
        SoundManager.instance.PlayOneShot(SoundManager.OneShots.GrenadeLauncher, transform.position);
    }
}
