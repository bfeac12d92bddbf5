/*
 * On each left click, this casts a ray up to 1000 units from the main camera through the cursor.
 * It spawns particle system number at the hit point with identity rotation.
 */
using UnityEngine;

public class ClickForParticleSystem : MonoBehaviour
{
    public int number;
    void Start()
    {
        
    }

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition),out RaycastHit hit, 1000))
            {
                ParticleEffectsManager.instance.InstantiateParticleSystem(number, hit.point, Quaternion.Euler(0, 0, 0));
            }
           
        }
    }
}
