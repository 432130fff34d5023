using UnityEngine;

/// <summary>
/// Enemy shot: plays its sound on spawn, flies along its own up axis, and expires after lifeTime
/// seconds.
/// </summary>
public class EnemyProjectileMovementController : MonoBehaviour
{
    [SerializeField] private float speed;
    [SerializeField] private float lifeTime;
    [SerializeField] private AudioSource enemyShooting;

    // Start is called before the first frame update
    void Start()
    {
        enemyShooting.Play();
        Destroy(gameObject, lifeTime);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(transform.up * speed * Time.deltaTime, Space.World);
    }
}
