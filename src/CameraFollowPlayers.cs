/*
 * Moves and zooms the object this sits on, together with the main camera's orthographic size, so
 * every player stays in view. Start takes the player transforms from GameManager once. Each Update
 * then calls Move, which eases toward the players' bounding-box center plus offset inside the
 * clamp limits, and Zoom, which eases the size toward values taken from how far the players spread
 * on x and z. In PVP, Move narrows the z clamp by the current size each frame, so the two steps
 * feed each other.
 */
using System.Collections.Generic;
using UnityEngine;




public class CameraFollowPlayers : MonoBehaviour
{
    private List<Transform> targets;
    private Vector3 velocity;
    private Camera cam;
    private const float offsetAdjusterConstant = 5;

    public Vector3 offset;
    public Vector3 ClampPositionMin;
    public Vector3 ClampPositionMax;
    /// <summary>
    /// Inspector clamp values saved in Start. PVP rewrites ClampPositionMin/Max from these each
    /// frame, so these copies must stay unchanged.
    /// </summary>
    private Vector3 ClampConstantMin;
    private Vector3 ClampConstantMax;
    public float minZoom = 40f;
    public float maxZoom = 10f;
    public float zoomLimiter = 30f;

    void Start()
    {
        ClampConstantMin = ClampPositionMin;
        ClampConstantMax = ClampPositionMax;
        cam = Camera.main;
        targets = new List<Transform>();

        for (int i = 0; i < GameManager.instance.players.Count; i++)
        {
            targets.Add(GameManager.instance.players[i].transform);
        }
    }

    void Update()
    {
        if (targets.Count == 0)
            return;
        Move();
        Zoom();
    }

    private void Move()
    {
        Vector3 centerPoint = GetCenterPoint();
        Vector3 newPosition = centerPoint + offset;

        if (GameManager.instance.GetGameMode() == GameManager.GameMode.PVP)
        {
            // Example: size 10 gives 10 / 5 = 2, so z is held 2 units inside each saved limit.
            float offsetAdjusterMin = ClampConstantMin.z + cam.orthographicSize / offsetAdjusterConstant;
            float offsetAdjusterMax = ClampConstantMax.z - cam.orthographicSize / offsetAdjusterConstant;
            ClampPositionMin = new Vector3(ClampConstantMin.x, ClampConstantMin.y, offsetAdjusterMin);
            ClampPositionMax = new Vector3(ClampConstantMax.x, ClampConstantMax.y, offsetAdjusterMax);
        }
        newPosition = new Vector3(Mathf.Clamp(newPosition.x, ClampPositionMin.x, ClampPositionMax.x), newPosition.y, Mathf.Clamp(newPosition.z, ClampPositionMin.z, ClampPositionMax.z));
        transform.position = Vector3.SmoothDamp(transform.position, newPosition, ref velocity, 0.5f);
    }

    private void Zoom()
    {
        float[] greatestDistance = GetGreatestDistance();
        float newZoom = 0;
        float newZoomOther = 0;

        if (GameManager.instance.GetGameMode() == GameManager.GameMode.Arcade)
        {
            // Lerp clamps its fraction to 0..1. With the defaults, a 15-unit spread gives 10 + 0.5
            // * 30 = 25, and a spread of 30 or more gives 40.
            newZoom = Mathf.Lerp(maxZoom, minZoom, greatestDistance[0] / zoomLimiter);
            newZoomOther = Mathf.Lerp(maxZoom, minZoom, greatestDistance[1] / zoomLimiter);
        }
        else
        {
            newZoom = Mathf.Lerp(maxZoom, minZoom, greatestDistance[0] / zoomLimiter);
            newZoomOther = Mathf.Lerp(maxZoom, minZoom, greatestDistance[1] / zoomLimiter);
        }

        // Each Lerp closes a deltaTime share of the gap, and the second one starts from the result
        // of the first.
        cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, newZoom, Time.deltaTime);
        cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, newZoomOther, Time.deltaTime);
    }

    private float[] GetGreatestDistance()
    {
        float[] distance = new float[2];
        var bounds = new Bounds(targets[0].position, Vector3.zero);
        for (int i = 0; i < targets.Count; i++)
        {
            bounds.Encapsulate(targets[i].position);
        }

        distance[0] = bounds.size.x;
        distance[1] = bounds.size.z;

        return distance;
    }

    private Vector3 GetCenterPoint()
    {
        if (targets.Count == 1)
        {
            return targets[0].transform.position;
        }
        var bounds = new Bounds(targets[0].position, Vector3.zero);
        for (int i = 0; i < targets.Count; i++)
        {
            bounds.Encapsulate(targets[i].position);
        }
        // This is the box center, not the average: players at x 0, 2 and 10 give 5.
        return bounds.center;
    }
}
