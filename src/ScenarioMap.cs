using UnityEngine;

/// <summary>
/// On a scenario's map prefab: the points and road that ScenarioManager hands to the level when
/// the map is loaded.
/// </summary>
public class ScenarioMap : MonoBehaviour
{
    /// <summary>
    /// Where guests appear; GuestSpawner is moved here.
    /// </summary>
    public Transform guestSpawnPoint;
    /// <summary>
    /// Where guests leave; the restaurant exit is moved here.
    /// </summary>
    public Transform guestDespawnPoint;
    /// <summary>
    /// The camera's position and rotation when a new game starts.
    /// </summary>
    public Transform cameraStartPosition;
    /// <summary>
    /// The map brings its own ground, so the level's floor is hidden.
    /// </summary>
    public bool DisableFloor;
    /// <summary>
    /// The road the delivery trucks drive on.
    /// </summary>
    public CarDispenser mainRoad;
}
