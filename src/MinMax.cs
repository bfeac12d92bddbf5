/*
 * Serializable float range holding a min and a max, used for spawn bounds.
 */
using UnityEngine;

[System.Serializable] public struct MinMax
{
    public float min;
    public float max;

    public MinMax(float _min, float _max){
        min = _min;
        max = _max;
    }
}
