/*
 * Pairs a scene object with an integer dirt level.
 */
using UnityEngine;

public class DirtObject
{
    public GameObject obj;
    public int dirtLevel;
}
