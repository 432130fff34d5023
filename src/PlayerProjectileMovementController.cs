using UnityEngine;

/// <summary>
/// Moves up in local space at a constant speed and is destroyed after lifetime seconds.
/// </summary>
public class PlayerProjectileMovementController : MonoBehaviour
{
    [SerializeField] private float speed;
    [SerializeField] private float lifetime;

    Material material;
    bool fading;

    // Start is called before the first frame update
    void Start()
    {
        material = GetComponent<SpriteRenderer>().material;
        Destroy(gameObject, lifetime);
    }

    float fade = 1f;

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector2.up * speed * Time.deltaTime);
    }
}
