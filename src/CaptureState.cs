/*
 * Drives an enemy's capture dive as one state of its controller: above y = -2 it weaves downward
 * toward alternating random tilt targets, and below that line it turns upright and either fires a
 * downward projectile or lowers a beam. The beam's hitPlayer flag, polled each frame, decides a
 * capture, which sets the shared static isPlayerCaptured, marks the enemy as carrying a ship and
 * calls the player's HitByBeam. IsDone reports done, and Next resets the per-dive flags before
 * handing over to MoveToSpotState.
 */
using UnityEngine;

public class CaptureState : State
{
    float speed;
    float turnSpeed;
    bool stayOnBottom;

    /// <summary>
    /// Set once the ship is within 0.1 degrees of rot, so the following frame picks a new target.
    /// </summary>
    bool metRot;
    Quaternion rot;

    bool beamed;

    Transform transform;

    bool done;

    GameObject projectile;

    GameObject beam;
    GameObject newBeam;

    /// <summary>
    /// Flips sign each time a target is reached so targets alternate sides; after a first target of
    /// 120 degrees the next lies between -160 and -100.
    /// </summary>
    float rotMult = 1f;
    float minRot = 100f;
    float maxRot = 160f;

    /// <summary>
    /// Starts at the same 2.5 seconds as Beam's own self-destroy timer.
    /// </summary>
    float beamDuration = 2.5f;

    public void Init(EnemyStateController stateController, float speed, float turnSpeed, GameObject projectile, GameObject beam, bool stayOnBottom)
    {
        this.speed = speed;
        this.turnSpeed = turnSpeed;
        this.projectile = projectile;
        this.beam = beam;
        this.stayOnBottom = stayOnBottom;

        transform = stateController.transform;
        rot = Quaternion.Euler(0, 0, Random.Range(minRot, maxRot));
    }

    public override void DoState()
    {
        if (transform.position.y >= -2f)
       {
            if (!metRot)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, rot, (turnSpeed * .5f) * Time.deltaTime);

                // eulerAngles are normalised to 0–360, so a target of -130 compares as 230.
                if (Mathf.Abs(transform.eulerAngles.z - rot.eulerAngles.z) < 0.1f)
                {
                    metRot = true;
                }
            }
            else
            {
                rotMult *= -1;
                rot = Quaternion.Euler(0, 0, Random.Range(minRot, maxRot) * rotMult);
                metRot = false;
            }

            transform.Translate(transform.up * speed * Time.deltaTime, Space.World);
        }
       else
        {
            // Taken from EnemyRotateToRowState
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0, 0, 0), turnSpeed * Time.deltaTime);

            if (Mathf.Abs(transform.eulerAngles.z) < 0.1f)
            {
                // 'Capserino' sequence
                if (EnemyStateController.isPlayerCaptured || GameObject.FindGameObjectsWithTag("Player").Length > 1)
                {
                    // The projectile is rotated 180 degrees so it travels down, and pinning y at
                    // -1.99, just above the -2 line, sends the next frame back into the weaving
                    // branch.
                    Instantiate(projectile, (Vector2)transform.position - new Vector2(0, .25f), Quaternion.Euler(0, 0, 180));
                    transform.position = new Vector2(transform.position.x, -1.99f);

                    if (!stayOnBottom)
                    {
                        done = true;
                    }
                }
                else if (!beamed && (GameObject.FindGameObjectsWithTag("Player").Length != 0))
                {
                    beamed = true;
                    newBeam = Instantiate(beam, (Vector2)transform.position - new Vector2(0, .25f), Quaternion.identity, transform);
                }

                if (beamed)
                {
                    // Beam destroys itself after 2.5 seconds, which turns this reference null and
                    // ends the state.
                    if(newBeam == null)
                    {
                        done = true;
                        return;
                    }
                    beamDuration -= Time.deltaTime;

                    if (newBeam.GetComponent<Beam>().hitPlayer)
                    {
                        EnemyStateController.isPlayerCaptured = true;
                        transform.GetComponent<EnemyCollision>().carryingShip = true;
                        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerCollision>().HitByBeam();
                        Destroy(newBeam);
                        done = true;
                        return;
                    }

                    // Gives up when the countdown runs out, another enemy already holds the
                    // player, or two ships are in play.
                    if (beamDuration < 0f || EnemyStateController.isPlayerCaptured || (GameObject.FindGameObjectsWithTag("Player").Length > 1))
                    {
                        Destroy(newBeam);
                        done = true;
                    }
                }
            }
        }

        //keep in screen
        transform.position = new Vector2(Mathf.Clamp(transform.position.x, -4f, 4f), transform.position.y);
    }

    public override bool IsDone()
    {
        return done;
    }

    public override State Next()
    {
        // Ready for the next dive.
        done = false;
        // metRot and rot are not reset, so the next dive carries on from the current weave target.
        beamed = false;
        beamDuration = 2.5f;
        return transform.GetComponent<EnemyStateController>().MoveToSpotState;
    }

    /// <summary>
    /// Removes a beam still parented to the enemy when this state object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if(newBeam != null)
        {
            Destroy(newBeam);
        }
    }
}
