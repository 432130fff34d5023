/*
 * Runs an enemy as a state machine: Start finds its formation row under the EnemyGrid object and
 * the entry point it spawned on, builds one instance of each state from its factory assets and
 * begins in EntryState. Each frame Update runs the current state and, once it reports done,
 * switches to what its Next returns. StageController sets the chance and delay properties right
 * after spawning, and the public methods turn them into random decisions.
 */
using UnityEngine;

public class EnemyStateController : MonoBehaviour
{
    public EntryPoint EntryPoint       { get; private set; }
    public EnemyRow Row              { get; private set; }

    public State EntryState          { get; private set; }
    public State EntryAttackState    { get; private set; }
    public MoveToSpotState MoveToSpotState   { get; private set; }
    public State AttackState         { get; private set; }
    public InSpotState InSpotState       { get; private set; }

    public float ChanceToShoot { private get; set; }
    public float ChanceToDive { private get; set; }

    [System.NonSerialized] public StageController stageController;

    /// <summary>
    /// Static, so one capture is shared by every enemy; CaptureState sets it and EnemyCollision
    /// clears it when a carrier dies.
    /// </summary>
    public static bool isPlayerCaptured;

    [SerializeField] private string rowName;
    [SerializeField] private StateFactory entryStateFactory;
    [SerializeField] private StateFactory entryAttackStateFactory;
    [SerializeField] private MoveToSpotStateFactory moveToSpotStateFactory;
    [SerializeField] private InSpotStateFactory inSpotStateFactory;
    [SerializeField] private StateFactory AttackStateFactory;

    State currentState;

    public float MinAttackDelay { private get; set; }
    public float MaxAttackDelay { private get; set; }

    // Start is called before the first frame update
    void Start()
    {
        Row = GameObject.FindGameObjectWithTag("EnemyGrid").transform.Find(rowName).GetComponent<EnemyRow>();
        EntryPoint = FindNearestEntryPoint();

        EntryState = entryStateFactory.CreateState(this);
        EntryAttackState = entryAttackStateFactory.CreateState(this);
        MoveToSpotState = moveToSpotStateFactory.CreateState(this) as MoveToSpotState;
        InSpotState = inSpotStateFactory.CreateState(this) as InSpotState;
        AttackState = AttackStateFactory.CreateState(this);

        currentState = EntryState;
    }

    // Update is called once per frame
    void Update()
    {
        currentState.DoState();
        // The new state's DoState first runs on the following frame.
        if (currentState.IsDone())
        {
            currentState = currentState.Next();
        }        
    }

    private EntryPoint FindNearestEntryPoint()
    {
        foreach (GameObject entryGameObject in GameObject.FindGameObjectsWithTag("EntryPoint"))
        {
            // The enemy must spawn within 0.01 units of an EntryPoint-tagged object, otherwise
            // Start throws.
            if (Vector2.Distance(transform.position, entryGameObject.transform.position) < 0.01f)
            {
                return entryGameObject.GetComponent<EntryPoint>();
            }
        }

        throw new System.Exception("Enemy not instantiated at an entry point.");
    }

    public bool WillShoot()
    {
        return Random.Range(0f, 1f) < ChanceToShoot;
    }

    public bool WillDiveOnEntry()
    {
        return Random.Range(0f, 1f) < ChanceToDive;
    }

    public float GetAttackDelay()
    {
        return Random.Range(MinAttackDelay, MaxAttackDelay);
    }
}
