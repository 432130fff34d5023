/*
 * Turns one enemy projectile into a burst of three: the original spawns two copies at its starting
 * position 0.05 seconds apart, and the copies are flagged child so they spawn none.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DuplicateEnemyProjectile : MonoBehaviour
{
    public bool child;

    Vector2 startPos;

    // Start is called before the first frame update
    void Start()
    {
        if(!child)
        {
            startPos = transform.position;
            StartCoroutine(MakeNewProjectile());
        }
    }

    IEnumerator MakeNewProjectile()
    {
        for(int i = 0; i < 2; i++)
        {
            yield return new WaitForSeconds(0.05f);

            GameObject proj = Instantiate(gameObject, startPos, transform.rotation);
            proj.GetComponent<DuplicateEnemyProjectile>().child = true;
        }
    }
}
