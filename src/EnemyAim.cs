/*
 * Every frame, this casts a ray up to 100 units from this object along its forward turned 30°
 * about the vertical axis. It logs the name of whatever it hits.
 */
using UnityEngine;

public class EnemyAim : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        CheckIfGunCanHit();
    }

    void CheckIfGunCanHit()
    {
        RaycastHit hit;
        float rotation = 30f * Mathf.Deg2Rad;

        Vector3 direction = (transform.forward * Mathf.Cos(rotation) + transform.right * Mathf.Sin(rotation)).normalized;

        Vector3 endPoint = Quaternion.Euler(0, 30, 0) * transform.forward;

        if (Physics.Raycast(transform.position, endPoint * 50f, out hit, 100))
        {
            // endPoint is a rotated unit vector, so the debug ray drawn here is one unit long.
            Debug.DrawRay(transform.position, endPoint, Color.yellow);
            Debug.Log(hit.collider.gameObject.name);
        }


    }
}
