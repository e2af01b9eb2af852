using UnityEngine;

public class Dirt : MonoBehaviour
{
    public Mesh[] dirts;
    [Range(0, 1)] public float level;
    MeshFilter meshFilter;
    public float yOffset;
    public DirtType type;
    private Interactable interactable;

    private void Awake()
    {
        interactable = GetComponent<Interactable>();
    }

    private void Start()
    {
        meshFilter = GetComponent<MeshFilter>();
        Singleton<ObjectManager>.Instance.MoveObjectToLayer(gameObject);
        transform.position += Vector3.up * yOffset;
    }

    void Update()
    {
        level = Mathf.Clamp01(level);

        // Maps level to a mesh slot. Example: 4 meshes at level 0.5 gives index 1; a level below the
        // first slot shows the first mesh.
        int index = Mathf.Max((int)(level * dirts.Length) - 1, 0);
        if (index > dirts.Length - 1 || index < 0)
        {
            Debug.Log(index);
        }

        meshFilter.mesh = dirts[index];
    }

    /// <summary>
    /// Skips the order if a Brooming order already exists, so repeated calls don't queue
    /// duplicates.
    /// </summary>
    public void SubmitBroomingOrder()
    {
        if(!interactable.OrdersContainsType(typeof(Brooming), false))
        {
            interactable.SubmitOrder(new Brooming(gameObject));
        }
    }
}
