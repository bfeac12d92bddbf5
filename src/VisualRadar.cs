/*
 * Each physics step, draws short colored lines from this object toward nearby tagged objects:
 * yellow for living enemies, cyan for pickups, and magenta for players whose health is below 1.
 * FixedUpdate calls DrawNearbyLines, which filters scene objects by distance and tag and passes
 * each match to DrawLine, which builds a temporary LineRenderer object.
 */
using UnityEngine;

public class VisualRadar : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    private void FixedUpdate()
    {
        DrawNearbyLines();
    }

    /// <summary>
    /// Creates a new GameObject and material on every call, so both are scheduled for destruction
    /// below.
    /// </summary>
    private void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0.01f)
    {
        GameObject myLine = new GameObject();
        myLine.transform.position = start;
        myLine.AddComponent<LineRenderer>();
        LineRenderer lr = myLine.GetComponent<LineRenderer>();
        lr.material = new Material(Shader.Find("Particles/Alpha Blended Premultiply"));
        lr.startColor = color;
        lr.endColor = color;
        lr.startWidth = 0.2f;
        lr.endWidth = 0.1f;
        lr.SetPosition(0, start);
        // Only the first 20% of the way is drawn: from start (0,0,0) toward end (10,0,0), the line
        // stops at (2,0,0).
        lr.SetPosition(1, Vector3.Lerp(start, end, 0.2f));
        // Lives one fixed step, so each step's lines replace the previous step's lines.
        GameObject.Destroy(myLine, Time.fixedDeltaTime);
        GameObject.Destroy(lr.material, Time.fixedDeltaTime);
    }

    private void DrawLines()
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject enemy in enemies)
        {
            DrawLine(transform.position, enemy.transform.position, Color.yellow, 0.01f);
        }
        enemies = GameObject.FindGameObjectsWithTag("Pickup");
        foreach (GameObject enemy in enemies)
        {
            DrawLine(transform.position, enemy.transform.position, Color.cyan, 0.01f);
        }
        enemies = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject enemy in enemies)
        {
            DrawLine(transform.position, enemy.transform.position, Color.magenta, 0.01f);
        }
    }

    private void DrawNearbyLines()
    {
        // Scans all active GameObjects every fixed step.
        GameObject[] objects = FindObjectsOfType<GameObject>();
        foreach (GameObject target in objects)
        {
            // Only targets strictly under 50 units away are drawn.
            if (Vector3.Distance(transform.position, target.transform.position) < 50)
            {
                switch (target.tag)
                {
                    case "Enemy":
                        // Enemy-tagged objects must carry an EnemyController; only enemies with
                        // positive health get a line.
                        if (target.GetComponent<EnemyController>().health > 0)
                        {
                            DrawLine(transform.position, target.transform.position, Color.yellow);
                        }
                        break;
                    case "Pickup":
                        DrawLine(transform.position, target.transform.position, Color.cyan);
                        break;
                    case "Player":
                        if (target.GetComponent<Player>().health < 1)
                        {
                            DrawLine(transform.position, target.transform.position, Color.magenta);
                        }
                        break;
                }
            }
        }
    }
}
