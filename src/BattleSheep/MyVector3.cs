/*
 * Compares a vector's length in the XZ plane with a limit, squaring both sides so no square root
 * is needed.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MyVector3
{
    public static bool IsMagnitudeLess(Vector3 vec, float mag)
    {
        vec.y = 0;
        // For (3, 9, 4) against 6: y is dropped, and 25 < 36 gives true.
        return Vector3.Dot(vec, vec) < mag*mag;
    }

    public static bool IsMagnitudeMore(Vector3 vec, float mag)
    {
        vec.y = 0;
        return Vector3.Dot(vec, vec) > mag * mag;
    }
}
