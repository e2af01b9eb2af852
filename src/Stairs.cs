/*
 * Shows each stair handle only where the cell one unit ahead or behind is inside the restaurant
 * and the cell one height interval above it is not roof. This is decided once in Start; rekje is
 * shown only while the grid's current layer is 1.
 */
using UnityEngine;

public class Stairs : MonoBehaviour
{
    public GameObject leftHandle;
    public GameObject rightHandle;

    public GameObject rekje;
    public void Start()
    {

        // The left handle checks the cell along transform.forward, and the right handle checks the
        // opposite cell.
        leftHandle.SetActive(Singleton<Grid>.Instance.CellFromWorldPoint(transform.position + transform.forward).insideRestaurant && !Singleton<Grid>.Instance.CellFromWorldPoint(transform.position + transform.forward + Vector3.up * Singleton<Grid>.Instance.heightInterval).isRoof);
        rightHandle.SetActive(Singleton<Grid>.Instance.CellFromWorldPoint(transform.position - transform.forward).insideRestaurant && !Singleton<Grid>.Instance.CellFromWorldPoint(transform.position - transform.forward + Vector3.up * Singleton<Grid>.Instance.heightInterval).isRoof);

    }

    private void LateUpdate()
    {
        rekje.SetActive(Singleton<Grid>.Instance.currentLayer == 1);
    }
}
