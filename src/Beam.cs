/*
 * Tractor beam that removes itself after 2.5 seconds and, on touching the player, plays the
 * EnemyGrid's sound and sets hitPlayer for CaptureState to read.
 */
using UnityEngine;

public class Beam : MonoBehaviour
{
    public bool hitPlayer;
    // Start is called before the first frame update
    void Start()
    {
        Destroy(gameObject, 2.5f);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            GameObject.FindGameObjectWithTag("EnemyGrid").GetComponent<AudioSource>().Play();
            hitPlayer = true;
        }
    }
}
