/*
 * Splits into three smaller grenades at the first three positions, so positions needs at least
 * three entries. Each one carries this object's ID as its shooter, and then this object destroys
 * itself. For an ID to carry over, SetShooterId must run before Start, for example right after
 * Instantiate.
 */
using UnityEngine;

public class spawnSmallGranades : MonoBehaviour
{
    public Transform[] positions;
    public GameObject smallerGranade;
    public int ID;
    void Start()
    {
        GameObject smallGranade = Instantiate(smallerGranade, positions[0].position, positions[0].rotation);
        smallGranade.GetComponent<Projectile>().shooterID = ID;
        GameObject smallGranade1 = Instantiate(smallerGranade, positions[1].position, positions[1].rotation);
        smallGranade1.GetComponent<Projectile>().shooterID = ID;
        GameObject smallGranade2 = Instantiate(smallerGranade, positions[2].position, positions[2].rotation);
        smallGranade2.GetComponent<Projectile>().shooterID = ID;
        Destroy(gameObject);
    }
    public void SetShooterId(int shooterID)
    {
        ID = shooterID;
    }
}
