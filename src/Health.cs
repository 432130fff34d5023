/*
 * Reflects the public lives count in the UI each frame. At zero lives it shows the last-life title
 * and below zero the dead title, hiding the others. Hearts whose index is below lives get the ship
 * sprite and are shown, and the rest are hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class Health : MonoBehaviour
{
    public GameObject livesTitle;
    public GameObject lastLifeTitle;
    public GameObject deadTitle;

    public int lives;
    public Image[] hearts;

    public Sprite ship;


    // Update is called once per frame
    void Update()
    {
        if (lives == 0)
        {
            livesTitle.SetActive(false);
            deadTitle.SetActive(false);
            lastLifeTitle.SetActive(true);
        }
        else if (lives < 0)
        {
            livesTitle.SetActive(false);
            deadTitle.SetActive(true);
            lastLifeTitle.SetActive(false);
        }

        for (int i = 0; i < hearts.Length; i++)
        {
            if (i < lives)
            {
                hearts[i].sprite = ship;
            }

            if (i < lives)
                hearts[i].enabled = true;
            else
                hearts[i].enabled = false;

        }
    }
}
