using UnityEngine;

public class Shotgun : Weapon
{
    public override void SetItemType()
    {
        itemType = "Shotgun";
    }

    public override void PlayFiringSound()
    {
        SoundManager.instance.PlayOneShot(SoundManager.OneShots.Shotgun, transform.position);

        ParticleEffectsManager.instance.InstantiateParticleSystem(1, spawnPoint.position, spawnPoint.rotation);
    }

    public override void SpawnProjectile(int shooterID)
    {
        // Eight pellets per shot.
        LoopSpawn(8, shooterID);
    }

    private void LoopSpawn(int loops, int shooterID)
    {
        // Each pellet's yaw is clamped to within 10 degrees either side of the aim.
        float camMinRotationY = spawnPoint.rotation.eulerAngles.y - 10;
        float camMaxRotationY = spawnPoint.rotation.eulerAngles.y + 10;

        float currentRotationYOffset = 0;

        for (int i = 0; i < loops; i++)
        {
            Quaternion newRotation = spawnPoint.rotation;
            // The pellets are spread evenly from the lower bound to the upper one: eight pellets
            // lie about 2.9 degrees apart, from 10 degrees left of the aim to 10 degrees right.
            currentRotationYOffset = Mathf.Clamp(camMinRotationY + (camMaxRotationY - camMinRotationY) * i / (loops - 1), camMinRotationY, camMaxRotationY);
            newRotation.eulerAngles = new Vector3(spawnPoint.rotation.eulerAngles.x, currentRotationYOffset, spawnPoint.rotation.eulerAngles.z);
            GameObject projectile = Instantiate(projectilePrefab, spawnPoint.position, newRotation);
            projectile.GetComponent<Projectile>().shooterID = shooterID;
        }
    }
}
