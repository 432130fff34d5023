/*
 * Scriptable asset describing one stage: the enemy prefabs its waves draw from, enemies per wave,
 * timing between waves and spawns, and the shoot, dive and attack-delay values StageController
 * copies onto each spawned enemy.
 */
using UnityEngine;

[CreateAssetMenu]
public class Stage : ScriptableObject
{
    [SerializeField] private GameObject[] enemies;
    [SerializeField] private int enemiesPerWave;
    [SerializeField] private float waveInterval;
    [SerializeField] private float spawnInterval;
    /// <summary>
    /// Both chances are kept between 0 and 1 in the inspector, matching the 0–1 roll they are
    /// compared with.
    /// </summary>
    [SerializeField] [Range(0f, 1f)] private float chanceForEnemiesToShoot;
    [SerializeField] [Range(0f, 1f)] private float chanceForEnemiesToDiveOnEntry;

    public GameObject[] Enemies
    {
        get { return enemies; }
    }

    public int EnemiesPerWave
    {
        get { return enemiesPerWave; }
    }

    public float WaveInterval
    {
        get { return waveInterval; }
    }

    public float SpawnInterval
    {
        get { return spawnInterval; }
    }

    public float ChanceForEnemiesToShoot
    {
        get { return chanceForEnemiesToShoot; }
    }

    public float ChanceForEnemiesToDiveOnEntry
    {
        get { return chanceForEnemiesToDiveOnEntry; }
    }

    public float minAttackDelay;
    public float maxAttackDelay;
}
