/*
 * Makes the projectile on the same object reflect off anything it collides with, keeping at least
 * the projectile's speed, and destroys it after four collisions.
 */
using UnityEngine;

public class ProjectileBounce: MonoBehaviour
{
    private Vector3 lastFrameVelocity;
    private Rigidbody rb;
    private float speed;
    private int hits;

    // Use this for initialization
    void Start () {
        speed = GetComponent<Projectile>().speed;
        rb = GetComponent<Rigidbody>();
        hits = 0;
    }
	
	// Update is called once per frame
	void Update () {
        if(hits >= 4)
        {
            Destroy(gameObject);
        }
	}

    void FixedUpdate()
    {
        // Stored each physics step so Bounce reflects the velocity from before the collision
        // changed it.
        lastFrameVelocity = rb.velocity;
    }

    void OnCollisionEnter(Collision col)
    {
        Bounce(col.contacts[0].normal);
    }

    void Bounce(Vector3 collisonNormal)
    {
        var speed = lastFrameVelocity.magnitude;
        var direction = Vector3.Reflect(lastFrameVelocity.normalized, collisonNormal);

        rb.velocity = direction * Mathf.Max(speed, this.speed);
        hits++;
    }
}
