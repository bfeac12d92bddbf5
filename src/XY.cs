/*
 * Serializable pair of floats, x and y, set together by the constructor.
 */
using UnityEngine;

[System.Serializable] public struct XY
{
    public float x;
    public float y;

    public XY(float _x, float _y){
        x = _x;
        y = _y;
    }
}
