/*
 * Fires player bullets on Space while ammo lasts and keeps the ammo text current. AdjustAmmo, used
 * by pickups, refills ammo up to maxAmmo. Each shot spends one round, plays a random clip at a
 * random pitch, and launches a bullet from shootObj along the tank's facing; the bullet is
 * destroyed after 5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TankShooting : MonoBehaviour
{
    public Text ammoText;
    public int ammo = 100;
    public int maxAmmo = 100;
    public GameObject shootObj;
    public GameObject bulletPrefab;

    public AudioClip[] shootClip;

    private AudioSource audioSrc;
    // Start is called before the first frame update
    void Start()
    {
        audioSrc = GetComponent<AudioSource>();
        ammoText.text = "AMMO: " + ammo + " / " + maxAmmo;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // With zero ammo, Space does nothing and no sound plays.
            if (ammo > 0)
            {
                ammo -= 1;
                ammoText.text = "AMMO: " + ammo + " / " + maxAmmo;

                audioSrc.pitch = Random.Range(0.75f, 1.25f);
                // PlayOneShot allow you to play overlapping audio
                audioSrc.PlayOneShot(shootClip[Random.Range(0, shootClip.Length)]);

                GameObject bullet = Instantiate(bulletPrefab, shootObj.transform.position, Quaternion.identity);
                bullet.GetComponent<Rigidbody>().AddForce(transform.forward * 1750.0f);
                Destroy(bullet, 5.0f);
            }
        }
    }

    public void AdjustAmmo(int adj)
    {
        ammo += adj;
        if (ammo > maxAmmo)
        {
            ammo = maxAmmo;
        }
        ammoText.text = "AMMO: " + ammo + " / " + maxAmmo;
    }
}
