/*
 * Options-menu hooks that set the mixer's exposed volume parameter and delete all PlayerPrefs,
 * including the stored scores.
 */
using UnityEngine;
using UnityEngine.Audio;
public class OptionsController : MonoBehaviour
{
    public AudioMixer audioMixer;
    public void SetVolume(float volume)
    {
        audioMixer.SetFloat("volume", volume);
    }
    public void clearScores()
    {
        PlayerPrefs.DeleteAll();
    }

    }
