/*
 * Each physics step sets the rigidbody's forward speed from the Vertical axis and turns the
 * transform by up to rotationSpeed degrees from the Horizontal axis.
 */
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
        float turnInput = Input.GetAxis("Horizontal");
        float moveInput = Input.GetAxis("Vertical");

        Vector3 velocity = transform.forward * moveInput * moveSpeed;
        // Keeps the current vertical velocity so gravity still acts.
        velocity.y = rb.velocity.y;
        rb.velocity = velocity;

        transform.Rotate(new Vector3(0.0f, turnInput * rotationSpeed, 0.0f));
    }
}
