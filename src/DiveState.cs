/*
 * Steers an enemy through a weaving dive. Each frame DoState turns it toward a target z-angle of
 * 100 to 160 degrees, picks a new target of the opposite sign once that one is reached, moves it
 * along its up vector and clamps x to [-4, 4]. When WillShoot allowed it, the enemy fires one
 * projectile as soon as a raycast along up hits the Player layer within attackRange. IsDone wraps
 * the enemy from below y = -6 to y = 6 and re-rolls shooting. The dive ends only when more than
 * one Enemy-layer collider lies within 1.5 of the starting spot, and Next returns MoveToSpotState.
 */
using UnityEngine;

public class DiveState : State {
	/// <summary>
	/// Sign given to each new target angle; flipping it between 1 and -1 makes the weave alternate
	/// to either side of straight down.
	/// </summary>
	private float rotMult = 1;
	
	private float minRot = 100;

	private float maxRot = 160;

	private float speed;
	private float turnSpeed;

	private Vector3 startingSpot;

	private GameObject projectile;

	private Transform transform;
	private bool metRot;
	private Quaternion rot;

	private bool willShoot;
	private bool hasShot;

	private float attackRange;

	public void Init(EnemyStateController stateController, float speed, float turnSpeed, GameObject projectile, float attackRange) {
		this.speed = speed;
		this.turnSpeed = turnSpeed;
		this.projectile = projectile;
		this.attackRange = attackRange;

		transform = stateController.transform;
		rot = Quaternion.Euler(0, 0, Random.Range(minRot, maxRot));
		willShoot = stateController.WillShoot();
	}

	public override void DoState() {
		// The dive starts from the enemy's slot, which it keeps for every later dive.
		if (startingSpot == Vector3.zero)
			startingSpot = transform.position;

		// rotate in the direction we're going
		if (!metRot) {
			transform.rotation = Quaternion.RotateTowards(transform.rotation, rot, turnSpeed * 0.5f * Time.deltaTime);

			// eulerAngles.z lies in [0, 360), so a target built as -130 reads back as 230 and the
			// two values still match.
			if (Mathf.Abs(transform.eulerAngles.z - rot.eulerAngles.z) < 0.1f) {
				metRot = true;
			}
		}
		// if met rotation, reverse direction*-1 and reset met rotation
		else {
			// The flip runs on the frame after the target is met, so on that frame the enemy moves
			// without turning.
			rotMult *= -1;
			rot = Quaternion.Euler(0, 0, Random.Range(minRot, maxRot) * rotMult); 
			metRot = false;
		}

		transform.Translate(transform.up * speed * Time.deltaTime, Space.World);

		// keep in bounds
		transform.position = new Vector2(Mathf.Clamp(transform.position.x, -4, 4), transform.position.y);

		if (willShoot && !hasShot) {
			LayerMask playerMask = LayerMask.GetMask("Player");
			RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.up, attackRange, playerMask);

			if (hit) {
				GameObject.Instantiate(projectile, transform.position, transform.rotation);
				hasShot = true;
			}
		}
	}

	public override bool IsDone() {
		if (transform.position.y < -6) {
			transform.position = new Vector2(transform.position.x, 6);

			willShoot = transform.GetComponent<EnemyStateController>().WillShoot();
			hasShot = false;

			LayerMask enemyMask = LayerMask.GetMask("Enemy");
			Collider2D[] colliders = Physics2D.OverlapCircleAll(startingSpot, 1.5f, enemyMask);

			if (colliders.Length > 1)
				return true;
		}

		return false;
	}

	public override State Next() {
		return transform.GetComponent<EnemyStateController>().MoveToSpotState;
	}
}
