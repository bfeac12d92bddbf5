/*
 * Reflects a projectile's rigidbody, found on this object or a parent, off each collision at no
 * less than the projectile's speed, and logs each outgoing direction. After four collisions it
 * destroys the object it sits on, which leaves any parent in place.
 */
using UnityEngine;

public class ProjectileBounce2 : MonoBehaviour
{
    private Vector3 lastFrameVelocity;
    private Rigidbody rb;
    private float speed;
    private int hits;

    // Use this for initialization
    void Start() {
        speed = GetComponentInParent<Projectile>().speed;
        rb = GetComponentInParent<Rigidbody>();
        hits = 0;
    }

    // Update is called once per frame
    void Update() {
        if (hits >= 4)
        {
            Destroy(gameObject);
        }
    }

    void FixedUpdate()
    {
        lastFrameVelocity = rb.velocity;
    }

    public void OnCollisionEnter(Collision col)
    {
        Bounce(col.contacts[0].normal);
    }

    void Bounce(Vector3 collisonNormal)
    {
        var speed = lastFrameVelocity.magnitude;
        var direction = Vector3.Reflect(lastFrameVelocity.normalized, collisonNormal);
        Debug.Log("Out Direction: " + direction);

        rb.velocity = direction * Mathf.Max(speed, this.speed);
        rb = GetComponentInParent<Rigidbody>();
        // Rereading after each bounce makes the current parent values the ones used at the next
        // collision.
        this.speed = GetComponentInParent<Projectile>().speed;
        hits++;
    }
}
