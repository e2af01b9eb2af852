/*
 * Holds a GameObject together with a position recorded for it, both set once by the constructor.
 */
using UnityEngine;
using System.Collections.Concurrent;
using UnityEngine.UIElements;
using UnityEngine.SceneManagement;

public class Hideable
{
    public Vector3 previousPosition;
    public GameObject gameObject;

    public Hideable(Vector3 previousPosition, GameObject gameObject)
    {
        this.previousPosition = previousPosition;
        this.gameObject = gameObject;
    }
}
