/*
 * Each physics step eases the camera toward a point behind the player and 3 units above it, then
 * aims the camera at the player.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public Transform player;
    public float distFromPlayer = 5.0f;
    public float speed = 20f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        Vector3 pos = player.position - player.forward * distFromPlayer;
        pos.y = player.position.y + 3.0f;

        // Each step closes speed*fixedDeltaTime of the remaining gap, e.g. 20*0.02 = 0.4 of it
        // with a 0.02 s step.
        transform.position = Vector3.Lerp(transform.position, pos, speed * Time.fixedDeltaTime);
        transform.LookAt(player.position);
    }
}
