/*
 * Draws a 2D beam from three pieces along the object's local right axis. Each frame, missing start
 * and middle pieces are created as children, and a ray of maxLaserSize sets the beam length. An
 * end piece exists only while something is hit, and the middle piece is scaled and centred to fill
 * the gap.
 */
using UnityEngine;

public class IceBeamTest : MonoBehaviour
{
    [Header("Laser pieces")]
    public GameObject laserStart;
    public GameObject laserMiddle;
    public GameObject laserEnd;
    private GameObject start;
    private GameObject middle;
    private GameObject end;

    public float maxLaserSize = 20;

    // Update is called once per frame
    void Update()
    {
        if (start == null)
        {
            start = Instantiate(laserStart);
            start.transform.parent = transform;
            start.transform.localPosition = Vector2.zero;
        }
        if (middle == null)
        {
            middle = Instantiate(laserMiddle);
            middle.transform.parent = transform;
            middle.transform.localPosition = Vector2.zero;
        }

        // Without a hit the beam keeps the full maxLaserSize length.
        float lenght = maxLaserSize;
        Vector2 dir = transform.right;

        RaycastHit2D hit = Physics2D.Raycast(transform.position, dir, maxLaserSize);
        if (hit.collider != null)
        {
            Debug.Log("ICEBEAM HIT");
            lenght = Vector2.Distance(hit.point, transform.position);
            if (end == null)
            {
                end = Instantiate(laserEnd);
                end.transform.parent = transform;
                end.transform.localPosition = Vector2.zero;
            }
        }
        else
        {
            if (end != null)
            {
                Destroy(end);
            }
        }
        float xStart = start.GetComponent<Renderer>().bounds.size.x;
        float xEnd = 0;
        if (end != null)
        {
            xEnd = end.GetComponent<Renderer>().bounds.size.x;
        }

        // Example: with maxLaserSize 20, a hit at 8 units and a start piece 1 unit wide, the
        // middle gets x scale 7 and sits at 4, and the end sits at 8.
        middle.transform.localScale = new Vector3((lenght - xStart), middle.transform.localScale.y, middle.transform.localScale.z);
        middle.transform.localPosition = new Vector2(lenght / 2, 0);
        if (end != null)
        {
            end.transform.localPosition = new Vector2(lenght, 0);
        }


    }


}
