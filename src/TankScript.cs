/*
 * Moves a tank with the arrow keys. Up and Down push the rigidbody along its facing with force
 * scaled by the step time, and Left and Right turn it by rotationSpeed degrees per second. Falling
 * below y = -100 calls GameOver on the Canvas ScoreScript.
 */
using UnityEngine;

public class TankScript : MonoBehaviour
{
    public float force;
    public float rotationSpeed;
    Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        if (transform.position.y < -100.0f)
        {
            GameObject.Find("Canvas").GetComponent<ScoreScript>().GameOver();
        }
        
        if (Input.GetKey(KeyCode.UpArrow))
        {
            rb.AddForce(transform.forward * force * Time.fixedDeltaTime);
        }

        if (Input.GetKey(KeyCode.DownArrow))
        {
            rb.AddForce(-transform.forward * force * Time.fixedDeltaTime);
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            // E.g. rotationSpeed 90 with a 0.02 s step turns 1.8 degrees per step.
            transform.Rotate(new Vector3(0.0f, rotationSpeed * Time.fixedDeltaTime, 0.0f));
        }

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            transform.Rotate(new Vector3(0.0f, -rotationSpeed * Time.fixedDeltaTime, 0.0f));
        }
    }
}
