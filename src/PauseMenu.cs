/*
 * Toggles a pause overlay with Escape by setting Time.timeScale to 0 or 1. Retry and MoveMenu
 * restore a timescale of 1 and clear paused before loading Game or Menu, because timeScale
 * persists across scene loads and would otherwise leave the next scene frozen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class PauseMenu : MonoBehaviour
{
    public bool paused = false;
    public GameObject pauseMenu;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (paused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }

    public void Resume()
    {
        pauseMenu.SetActive(false);
        Time.timeScale = 1f;
        paused = false;
    }
    public void Retry()
    {
        paused = false;
        Time.timeScale = 1f;
        SceneManager.LoadScene("Game");
    }
    public void Pause()
    {
        pauseMenu.SetActive(true);
        Time.timeScale = 0f;
        paused = true;
    }
    public void MoveMenu()
    {
        paused = false;
        Time.timeScale = 1f;
        SceneManager.LoadScene("Menu");
    }
    public void QuitGame()
    {
        Debug.Log("QUIT");
        Application.Quit();
    }
}
