/*
 * Fires player projectiles while Z or Space is held, limited by a fire interval and the shared
 * overheat bar; each shot adds heat, halved when two ships exist.
 */
using UnityEngine;

public class PlayerWeaponController : MonoBehaviour
{
    [SerializeField] private GameObject projectile;
    [SerializeField] private float fireInterval;
    [SerializeField] private Transform firePos;

    AudioSource shootingSound;

    private float fireTimer;

    private OverheatBarController overheatBar;
    public float overheatRate;

    // Start is called before the first frame update
    void Start()
    {
        fireTimer = 0f;
        shootingSound = GameObject.FindGameObjectWithTag("ShootingSound").GetComponent<AudioSource>();
        overheatBar = GameObject.FindGameObjectWithTag("Overheat").GetComponent<OverheatBarController>();
    }

    // Update is called once per frame
    void Update()
    {
        // overloaded clears once the timer has run out.
        if(fireTimer <= 0f)
        {
            overheatBar.overloaded = false;
        }
        CountDownFireTimer();

        if(CanShoot())
        {
            Shoot();
        }
    }

    void CountDownFireTimer()
    {
        // The timer keeps falling below zero between shots, and CanShoot needs it negative.
        fireTimer -= Time.deltaTime;
    }

    bool CanShoot()
    {
        // The trailing SpriteRenderer check is true only while that component exists.
        return (Input.GetKey(KeyCode.Z) || Input.GetKey(KeyCode.Space)) && fireTimer < 0f && !overheatBar.overheating && !gameObject.GetComponent<PlayerCollision>().getDead() && gameObject.GetComponent<SpriteRenderer>(); ;
    }

    void Shoot()
    {
        if (overheatBar.overheating)
        {
            overheatBar.overloaded = true;
            fireTimer += 1.5f;
        }
        else
        {
            Instantiate(projectile, firePos.position, Quaternion.identity);
            shootingSound.Play();
            fireTimer = fireInterval;
            // With overheatRate 10, a lone ship adds 10 heat per shot and each of two ships adds
            // 5.
            overheatBar.setHeat(overheatBar.getHeat() + (overheatRate / ((PlayerCount() == 1) ? 1 : 2)));
        }
    }

    int PlayerCount()
    {
        return GameObject.FindGameObjectsWithTag("Player").Length;

    }
}
