/*
 * Spins a Rigidbody with the arrow keys and feeds its spin around the x axis to a material float
 * named _MotionAmount. Up applies negative x torque and down applies positive x torque, both in
 * acceleration mode, so mass is ignored. The value sent to the material is clamped to ±0.25.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    public Renderer motionVectorRenderer;

    private Rigidbody m_Rigidbody;

    /// <summary>
    /// Looks up the shader property id once, instead of passing the name on every SetFloat call.
    /// </summary>
    private static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    void Start ()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the angular velocity cap to 100 rad/s, so the wheel can keep spinning faster.
        m_Rigidbody.maxAngularVelocity = 100;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1 * acceleration, 0.0f, 0.0f), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1 * acceleration, 0.0f, 0.0f), ForceMode.Acceleration);
        }

        // Example: an angular velocity x of -20 gives 0.2. Beyond ±25 rad/s the clamp below
        // saturates at ±0.25.
        var amount = -m_Rigidbody.angularVelocity.x / 100.0f;
        if (motionVectorRenderer)
         motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(amount, -0.25f, 0.25f));
    }
}
