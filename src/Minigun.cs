/*
 * A weapon that plays the minigun sound at its position when firing and a separate wind-down sound
 * when the shoot button is released.
 */
using UnityEngine;

public class Minigun : Weapon
{
    /// <summary>
    /// Not read by any script.
    /// </summary>
    public float miniGunInit = 0.5f;

    public override void SetItemType()
    {
        itemType = "MiniGun";
    }

    public override void PlayFiringSound()
    {
        SoundManager.instance.PlayOneShot(SoundManager.OneShots.Minigun, transform.position);
    }

    public override void OnShootButtonUp()
    {
        SoundManager.instance.PlayOneShot(SoundManager.OneShots.MinigunFireDown, transform.position);
    }
}
