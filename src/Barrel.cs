/*
 * Swaps the barrel for an instance of the bomb prefab at its pose, sets that off, and destroys the
 * barrel.
 */
using UnityEngine;

public class Barrel : Item
{
    public GameObject bomb;
    public string type = "Barrel";
    public bool isAlive = true;
    public void Expload()
    {
        isAlive = false;
        GameObject grenObj = Instantiate(bomb, this.gameObject.transform.position, this.gameObject.transform.rotation);
        grenObj.GetComponent<Granade>().TriggerExplosion();
        Destroy(this.gameObject);
    }
}
