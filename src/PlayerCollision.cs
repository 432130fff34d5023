/*
 * Manages a player ship's death and respawn: contact with an enemy or enemy projectile while not
 * invincible plays the explosion, takes a life when only one ship exists and sets dead. Update
 * then fades the material out and, at zero, spawns a replacement while lives remain and at most
 * one ship exists, loads the Lose scene once lives fall below zero, and destroys this ship.
 * HitByBeam is the path CaptureState uses on capture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerCollision : MonoBehaviour
{
    public GameObject player;
    public float dissolveSpeed;

    float fade = 1f;
    bool dead = false;
    bool invincible = false;

    AudioSource shipExplode;
    Health healthUI;
    Material material;

    // Start is called before the first frame update
    void Start()
    {
        material = GetComponent<SpriteRenderer>().material;
        shipExplode = GameObject.FindGameObjectWithTag("ShipExplode").GetComponent<AudioSource>();
        healthUI = GameObject.FindGameObjectWithTag("Health").GetComponent<Health>();

        // Child 1 is shown while alive and hidden once dying.
        transform.GetChild(1).gameObject.SetActive(true);

        // Each new ship starts with one second of invincibility, shown as a _Fade of 0.4.
        StartCoroutine(invin(1));
    }

    void Update()
    {
        if (!invincible)
        {
            material.SetFloat("_Fade", 1f);
        }
        else
        {
            material.SetFloat("_Fade", 0.4f);
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            invincible = !invincible;
        }

        if (dead)
        {
            fade -= Time.deltaTime * dissolveSpeed;
            transform.GetChild(1).gameObject.SetActive(false);

            if (fade <= 0f)
            {
                fade = 0f;
                StartCoroutine(waitForSound());
                if (healthUI.lives >= 0 && (GameObject.FindGameObjectsWithTag("Player").Length <= 1))
                {
                    Instantiate(player, new Vector3(0, -3.66f, 0f), Quaternion.identity);
                }
                else if(healthUI.lives < 0)
                {
                    SceneManager.LoadScene("Lose");
                }
                Destroy(gameObject);
            }

            material.SetFloat("_Fade", fade);
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "EnemyProjectile" || col.gameObject.tag == "Enemy")
        {
            if (!invincible)
            {
                shipExplode.Play();
                invincible = true;
                //one player
                if (GameObject.FindGameObjectsWithTag("Player").Length <= 1)
                {
                    healthUI.lives -= 1;
                }
                dead = true;
            }
            // The colliding object is destroyed even when invincibility absorbed the hit.
            Destroy(col.gameObject);
        }
    }

    private IEnumerator waitForSound()
    {
        while (shipExplode.isPlaying)
        {
            yield return new WaitForSeconds(shipExplode.clip.length);
        }
    }

    private IEnumerator invin(int seconds)
    {
        invincible = true;
        yield return new WaitForSeconds(seconds);
        invincible = false;
    }

    public bool getDead()
    {
        return dead;
    }

    public void HitByBeam()
    {
        // Unlike a collision death, a capture always takes a life and replaces the ship at once
        // without fading.
        healthUI.lives -= 1;
        if (healthUI.lives >= 0)
        {
            Instantiate(player, new Vector3(0, -3.66f, 0f), Quaternion.identity);
        }
        else
        {
            SceneManager.LoadScene("Lose");
        }
        Destroy(gameObject);
    }
}
