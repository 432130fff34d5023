/*
 * Drives an enemy's entry flight. While it is closer than TravelBeforeLoopingDist to its
 * EntryPoint and has not started looping, it turns toward StartLoopRotation. At any other frame it
 * spins at loopTurnSpeed in the entry point's direction until LoopDegrees have been covered, and
 * every frame it moves along its up vector. The state ends when the loop is finished or when the
 * dive roll succeeds, and Next then returns EntryAttackState for a dive or MoveToSpotState
 * otherwise. It fires at most one projectile, when a raycast along up hits the Player layer within
 * attackRange.
 */
using UnityEngine;

public class EntryState : State {
	private EntryPoint entryPoint;
	private Transform transform;

	// movement
	private float moveSpeed;
	private float turnSpeed;
	private float loopTurnSpeed;

	private float degreesLooped;
	private bool doneLooping;

	private bool startedLooping;

	// fire
	private bool willShoot;
	private bool hasShot;

	// dive
	private bool dive;
	private bool decidedWhetherToDive;

	private float attackRange;
	private GameObject projectile;

	public void Init(EnemyStateController stateController, EntryPoint entryPoint, float moveSpeed, float turnSpeed, float loopTurnSpeed, float attackRange, GameObject projectile) {
		this.stateController = stateController;
		this.entryPoint = entryPoint;
		this.moveSpeed = moveSpeed;
		this.turnSpeed = turnSpeed;
		this.loopTurnSpeed = loopTurnSpeed;
		this.attackRange = attackRange;
		this.projectile = projectile;

		transform = stateController.transform;
		willShoot = stateController.WillShoot();
	}

	// does entry point logic
	public override void DoState() {
		// if in front of entrance, rotate towards it
		if (Vector2.Distance(transform.position, entryPoint.transform.position) < entryPoint.TravelBeforeLoopingDist && !startedLooping) {
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0, 0, entryPoint.StartLoopRotation), turnSpeed * Time.deltaTime);
		} else {
			// Only the first looping frame can set dive; later frames still call WillDiveOnEntry
			// but ignore its result.
			if (stateController.WillDiveOnEntry() && !decidedWhetherToDive) {
				dive = true;
				decidedWhetherToDive = true;
			}
			else
				decidedWhetherToDive = true;
			
			startedLooping = true;
			// if has not done looping, do barrel roll around a certain axis
			if (degreesLooped <= entryPoint.LoopDegrees) {
				// degreesLooped adds the unsigned turn amount, so the loop length is counted the
				// same way in either direction.
				transform.rotation = Quaternion.Euler(0, 0, transform.eulerAngles.z + loopTurnSpeed * Time.deltaTime * entryPoint.RotationMultiplier);
				degreesLooped += loopTurnSpeed * Time.deltaTime;
			} else {
				doneLooping = true;
			}
		}
		
		transform.Translate(transform.up * moveSpeed * Time.deltaTime, Space.World);

		if (willShoot && !hasShot) {
			LayerMask playerMask = LayerMask.GetMask("Player");
			RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.up, attackRange, playerMask);

			if (hit) {
				GameObject.Instantiate(projectile, transform.position, transform.rotation);
				hasShot = true;
			}
		}
	}

	// if done looping, then return true
	public override bool IsDone() {
		return doneLooping || dive;
	}

	public override State Next() {
		if (dive)
			return stateController.EntryAttackState;
		return stateController.MoveToSpotState;
	}
}
