/*
 * Runs the stages: Start loads the chosen stage and spawns the first player ship, then Update
 * starts a wave each time the wave timer runs out until the stage's wave count is reached. Each
 * wave is a coroutine spawning EnemiesPerWave enemies at one random entry point and copying the
 * stage's chances and delays onto them. Once all waves have finished spawning and no Enemy-tagged
 * objects remain, the next stage begins, or the last one repeats under an Endless title.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
 
public class StageController : MonoBehaviour
{
    public GameObject player;
    const int TotalEnemies = 40;

    [SerializeField] private Stage[] stages;
    Stage stage;

    int waveNumber = 1;

    public int stageIndex;

    [SerializeField] private Transform[] entryPoints;

    float waveTimer;
    int waves;
    int wavesSending;

    public Animator switchStageAnim;
    public TextMeshProUGUI stageText;
    
    // Start is called before the first frame update
    void Start()
    {
        StartNewStage(stageIndex, false);
        Instantiate(player, new Vector3(0, -3.66f, 0f), transform.rotation);
    }

    // Update is called once per frame
    void Update()
    {
        waveTimer -= Time.deltaTime;

        //sending waves
        if(waveTimer < 0 && waveNumber <= waves)
        {
            GameObject[] enemies;

            // Wave 1 alternates the first two prefabs, wave 2 the second and third, wave 3 uses
            // the second and later waves the first, so stage.Enemies needs at least three entries.
            if (waveNumber == 1)
            {
                enemies = new GameObject[] { stage.Enemies[0], stage.Enemies[1] };
            }
            else if (waveNumber == 2)
            {
                enemies = new GameObject[] { stage.Enemies[1], stage.Enemies[2] };
            }
            else if (waveNumber == 3)
            {
                enemies = new GameObject[] { stage.Enemies[1] };
            }
            else if(waveNumber == 4)
            {
                enemies = new GameObject[] { stage.Enemies[0] };
            }
            else
            {
                enemies = new GameObject[] { stage.Enemies[0] };
            }

            Transform entryPoint = entryPoints[Random.Range(0, entryPoints.Length)];

            // The timer restarts at once, so waves overlap when WaveInterval is shorter than
            // EnemiesPerWave times SpawnInterval.
            StartCoroutine(SendWave(enemies, entryPoint));
            waveTimer = stage.WaveInterval;

            waveNumber++;
        }

        //detecting end of game and
        //by extension next stages
        if (waveNumber > waves && wavesSending == 0 && GameObject.FindGameObjectsWithTag("Enemy").Length == 0)
        {
            // Past the last stage, that stage reloads each time its enemies are cleared.
            if (stageIndex < stages.Length - 1)
            {
                //start next stage
                stageIndex++;
                StartNewStage(stageIndex, false);
            }
            else
            {
                //endless mode time
                StartNewStage(stageIndex, true);
            }
        }
    }
    
    IEnumerator SendWave(GameObject[] waveEnemies, Transform entryPoint)
    {
        // A stage ends only once its waves have spawned all their enemies.
        wavesSending++;
        for (int i = 0; i < stage.EnemiesPerWave; i++)
        {
            // Enemies cycle through the wave's prefabs: two prefabs with EnemiesPerWave 8 give
            // four of each, alternating.
            GameObject enemy = waveEnemies[i % waveEnemies.Length];

            // The wait comes before each spawn, so the first enemy appears SpawnInterval after the
            // wave starts.
            yield return new WaitForSeconds(stage.SpawnInterval);
            
            // The properties are set right after Instantiate, before the enemy's Start runs.
            EnemyStateController spawnedEnemy = Instantiate(enemy, entryPoint.position, entryPoint.rotation).GetComponent<EnemyStateController>();

            spawnedEnemy.ChanceToShoot = stage.ChanceForEnemiesToShoot;
            spawnedEnemy.ChanceToDive = stage.ChanceForEnemiesToDiveOnEntry;
            spawnedEnemy.MaxAttackDelay = stage.maxAttackDelay;
            spawnedEnemy.MinAttackDelay = stage.minAttackDelay;
            spawnedEnemy.stageController = this;
        }
        wavesSending--;
    }

    public bool DoneWithWaves()
    {
        return waveNumber > waves;
    }

    void StartNewStage(int index, bool endless)
    {
        stage = stages[index];

        //text here
        if(endless)
        {
            stageText.text = "Endless";
        } else
        {
            stageText.text = "Stage " + (index + 1).ToString();
        }

        if(index != 0)
        {
            switchStageAnim.SetTrigger("StageText");
        }

        // Get enemy grid
        Transform grid = GameObject.FindGameObjectWithTag("EnemyGrid").transform;

        // Clear rows
        for (int i = 0; i < grid.childCount; i++)
        {
            // Freeing every slot lets the new stage's enemies fill formation slots from index 0
            // again.
            grid.GetChild(i).GetComponent<EnemyRow>().ClearRow();
        }

        // Reset values
        waveNumber = 1;
        waveTimer = stage.WaveInterval;

        // The 40 enemies must split evenly: EnemiesPerWave 8 gives 5 waves, while 6 throws.
        if (TotalEnemies % stage.EnemiesPerWave != 0)
        {
            throw new System.Exception("The enemies per wave does not divide evenly into the total number of enemies. You dum dum.");
        }

        waves = TotalEnemies / stage.EnemiesPerWave;
    }
}
