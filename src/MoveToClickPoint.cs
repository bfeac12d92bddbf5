/*
 * Sends this object's NavMeshAgent to whatever point a left click hits, casting a ray from the
 * main camera up to 100 units.
 */
using UnityEngine;
using UnityEngine.AI;


public class MoveToClickPoint : MonoBehaviour
{
    private NavMeshAgent agent;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;

            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100))
            {
                agent.destination = hit.point;
            }
        }
    }
}
