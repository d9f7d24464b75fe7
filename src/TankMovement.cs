using UnityEngine;

public class TankMovement : MonoBehaviour
{
    public float moveSpeed;
    public float rotationSpeed;
    Rigidbody rb;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        float zAxis = Input.GetAxis("Horizontal");
        // Vertical drives movement and Horizontal turns, despite the variable names.
        float xAxis = Input.GetAxis("Vertical");

        Vector3 pos = transform.forward * xAxis * moveSpeed;
        // Keeping the current vertical velocity lets gravity act while horizontal velocity is set
        // directly.
        pos.y = rb.velocity.y;
        rb.velocity = pos;

        // Rotation is per physics tick, not scaled by time, so the turn rate depends on the fixed
        // timestep.
        transform.Rotate(new Vector3(0.0f, zAxis * rotationSpeed, 0.0f));
    }
}
