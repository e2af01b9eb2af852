/*
 * Scenario asset that holds map prefabs, challenges, a starting budget, a fence setting and an
 * optional data file, with two hooks for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ScenarioBase : ScriptableObject
{
    public GameObject mapPrefab;
    public GameObject startingAreaPrefab;
    public GameObject windowPrefab;
    public List<Challange> challanges = new List<Challange>();
    public float starterBudget;
    public bool disableFences;
    public TextAsset textAsset;

    public virtual void InitializeMap(ObjectPlacer placer) {}

    public void Initialize()
    {
        // The list is cleared before InitializeOther, so entries from an earlier initialization
        // are not kept.
        challanges.Clear();
        InitializeOther();
    }

    public virtual void InitializeOther() { }
}
