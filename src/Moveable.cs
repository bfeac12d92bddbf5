/*
 * Pushable item driven each frame by the velocity passed to SetVelocity. While beingPushed, it is
 * a non-kinematic rigidbody pushed by that force and its NavMeshObstacle is off. Otherwise it is
 * kinematic and the obstacle is back on for navigation. While isBlocked, Move leaves everything as
 * it is.
 */
using UnityEngine;
using UnityEngine.AI;

public class Moveable : Item
{
    public bool beingPushed;
    public float requiredMagnitude;
    Rigidbody rb;
    Vector3 thisVelocity;
    NavMeshObstacle meshObstacle;

    public bool isBlocked = false;

    public string type = "Moveable";

    Vector3[] directions = { Vector3.forward, Vector3.back, Vector3.left, Vector3.right };

    public float range = 2f;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        meshObstacle = GetComponent<NavMeshObstacle>();
    }

    // Update is called once per frame
    void Update()
    {
      
        Move();
    }

    void Move(){
        if(!isBlocked){
           if(beingPushed){
                rb.AddForce(thisVelocity);
                rb.isKinematic = false;
                meshObstacle.enabled = false;
            }else{
                rb.AddForce(Vector3.zero);
                rb.isKinematic = true;
                meshObstacle.enabled = true;
            } 
        }
    }

    void CheckSurrounding(){
    }

    public void SetVelocity(Vector3 playerVelocity){
        thisVelocity = playerVelocity;
    }
}
