/*
 * Flies an entering enemy down toward where the player was. DoState reads the target position on
 * its first call and steers toward it at turnSpeed degrees per second while the enemy is above y =
 * -3, always advancing along its up vector. Below y = -6 the state is done, and Next destroys the
 * enemy and returns null instead of a following state.
 */
using UnityEngine;

public class EntryDiveState : State {
    private float speed;
    private float turnSpeed;

    private Transform player;
    private Transform transform;

    // target variables
    private Vector3 target;
    private bool foundPlayer;

    private bool rotatedTowardsTarget;

    public void Init(EnemyStateController stateController, float speed, float turnSpeed) {
        this.speed = speed;
        this.turnSpeed = turnSpeed;

        // FindGameObjectWithTag returns null when no object carries the tag, so reading transform
        // throws, and the catch then aims at (0, -5).
        try {
            player = GameObject.FindGameObjectWithTag("Player").transform;
        } catch {
            // Player has died
            target = new Vector2(0, -5);
            foundPlayer = true;
        }

        transform = stateController.transform;
    }

    public override void DoState() {
        if (!foundPlayer)
        {
            // The target is sampled once, not tracked; a ship destroyed since Init leaves (0, -5).
            target = player != null ? player.position : new Vector3(0, -5, 0);
            foundPlayer = true;
        }


        if (transform.position.y > -3)
        {
            Vector3 rot = target - transform.position;
            Quaternion targetRot = Quaternion.LookRotation(Vector3.forward, rot);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRot, turnSpeed * Time.deltaTime);
        }

        transform.Translate(transform.up * speed * Time.deltaTime, Space.World);
    }

    public override bool IsDone() {
        return transform.position.y < -6;
    }

    public override State Next() {
        Destroy(transform.gameObject);
        return null;
    }
}
