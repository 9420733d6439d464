/*
 * Serializable pair of 2D vectors holding an upper and a lower bound.
 */
using UnityEngine;

[System.Serializable]
public class Boundary
{
    public Vector2 max;
    public Vector2 min;
}
