/*
 * Handles an enemy being shot: each colliding player projectile costs one health and is destroyed,
 * and the hit that reaches zero awards points, spawns a death effect and sets dead. While dead,
 * Update lowers the sprite materials' _Fade value to zero, then destroys the enemy, first spawning
 * a freed ship beside the player if CaptureState set carryingShip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyCollision : MonoBehaviour
{
    public int health;
    public float dissolveSpeed;
    [SerializeField] private AudioSource deathSound;
    [SerializeField] private AudioSource hitSound;

    private Material[] materials;
    private float fade = 1f;

    public bool dead;
    public bool carryingShip;
    public GameObject player;
    public int points;

    ScoreController scoreController;

    public GameObject deathEffect;
    public GameObject hitEffect;

    // Start is called before the first frame update
    void Start()
    {
        // Only the first childCount minus two children are faded; the last two are left out.
        materials = new Material[transform.childCount - 2];
        for(int i = 0; i < materials.Length; i++)
        {
            materials[i] = transform.GetChild(i).GetComponent<SpriteRenderer>().material;
        }

        scoreController = GameObject.FindGameObjectWithTag("Score").GetComponent<ScoreController>();
    }

    // Update is called once per frame
    void Update()
    {
        if(carryingShip)
        {
            deathSound.transform.GetChild(0).gameObject.SetActive(true);
        }

        // The fade advances only while Time.timeScale is exactly 1.
        if(dead && Time.timeScale == 1)
        {
            Destroy(GetComponent<Collider2D>());

            // With dissolveSpeed 2, fade drops from 1 to 0 in half a second.
            fade -= Time.deltaTime * dissolveSpeed;

            if(fade <= 0f)
            {
                fade = 0f;
                StartCoroutine(waitForSound());
                //spawn player gameobject
                if(carryingShip)
                {
                    GameObject player = GameObject.FindGameObjectWithTag("Player");
                    // The freed ship appears 0.72 units right of the current player, the gap
                    // PlayerMovementController keeps between two ships.
                    Instantiate(this.player, (Vector2)player.transform.position + new Vector2(0.72f,0f), Quaternion.identity);
                    EnemyStateController.isPlayerCaptured = false;
                }
                Destroy(gameObject);
            }

            foreach(Material mat in materials)
            {
                mat.SetFloat("_Fade", fade);
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {

        if (col.gameObject.tag == "PlayerProjectile")
        {
            health--;
            // Only the hit that lands exactly on zero triggers death.
            if(health == 0)
            {
                dead = true;
                scoreController.addScore(points);
                Instantiate(deathEffect, transform.position, Quaternion.identity);
                deathSound.Play();
            }
            else
            {
                Instantiate(hitEffect, transform.position, Quaternion.identity);
                hitSound.Play();
            }

            Destroy(col.gameObject);
        }
    }

    private IEnumerator waitForSound()
    {
        while(deathSound.isPlaying)
        {
            yield return new WaitForSeconds(deathSound.clip.length);
        }
    }
}
