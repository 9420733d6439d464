/*
 * Pairs a material with its day and night textures, serialized by Unity.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DayNightItem
{
    public Material material;
    public Texture dayTexture;
    public Texture nightTexture;
}
