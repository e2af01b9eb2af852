/*
 * Each LateUpdate, turns this object so it faces opposite the forward direction of the first child
 * of the camera controller.
 */
using UnityEngine;

public class BillboardUI : MonoBehaviour
{
    private Transform cam;

    void Start()
    {
        cam = CameraControlls.Instance.transform.GetChild(0);
    }

    void OnEnable()
    {
    }

    void LateUpdate()
    {
        transform.rotation = Quaternion.LookRotation(-cam.transform.forward);
    }
}
