/*
 * Helpers for turning a transform toward a direction and for picking a random ground point around
 * an origin.
 */
using UnityEngine;


public static class ExtentionMethods
{
    public static void LerpObject(this Transform _transform, Vector3 newDirection)
    {
        // Turns a deltaTime share of the way on each call, so it is meant to run every frame.
        _transform.rotation = Quaternion.Lerp(_transform.rotation, Quaternion.LookRotation(newDirection), Time.deltaTime);
    }

    public static Vector3 RandomPosition(Vector3 origin, float range)
    {
        MinMax[] spawnRange = GetMinMaxPositionRange(origin, range);

        Vector3 _position = new Vector3(Random.Range(spawnRange[0].min, spawnRange[0].max), 0.0f, Random.Range(spawnRange[1].min, spawnRange[1].max));

        return _position;
    }

    public static MinMax[] GetMinMaxPositionRange(Vector3 origin, float range)
    {
        MinMax[] _positionRanges = new MinMax[2];
        // Index 0 holds the x range and index 1 the z range. For example, origin (5, 0, 2) with
        // range 3 gives x 2..8 and z -1..5; y is always 0.
        _positionRanges[0].min = origin.x - range;
        _positionRanges[0].max = origin.x + range;
        _positionRanges[1].min = origin.z - range;
        _positionRanges[1].max = origin.z + range;

        return _positionRanges;
    }
}
