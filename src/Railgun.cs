using UnityEngine;

public class Railgun : Weapon
{
    public override void SetItemType()
    {
        itemType = "RailGun";
    }

    /// <summary>
    /// The empty override means this weapon plays no firing sound.
    /// </summary>
    public override void PlayFiringSound()
    {
    }
}
