/*
 * Flies an enemy to a vacant spot in its row and settles it there. Init claims the first vacant
 * spot. Each frame DoState turns toward the spot, or back to upright once within 0.01 of it, moves
 * toward it and rechecks the distance. IsDone snaps the enemy exactly onto the spot with zero
 * rotation once both position and angle are within 0.01, and Next hands the spot to InSpotState.
 */
using UnityEngine;

public class MoveToSpotState : State {
	private float turnSpeed;
	private float moveSpeed;

	private Transform spot;
	private Transform transform;

	private bool foundSpot;

	public void Init(EnemyStateController stateController, float turnSpeed, float moveSpeed) {
		this.stateController = stateController;
		this.moveSpeed = moveSpeed;
		this.turnSpeed = turnSpeed;

		transform = stateController.transform;
		FindSpotIfNotFound();
	}

	// rotates and moves towards the spot
	public override void DoState() {
		RotateTowardsTarget();
		MoveTowardsTarget();
		CheckIfOnSpot();
	}

	/// <summary>
	/// A spot that is already held is kept, so the row gives out a spot only once per state
	/// instance.
	/// </summary>
	private void FindSpotIfNotFound() {
		if (spot == null)
			spot = stateController.Row.OccupyFirstVacantSpot();
	}

	private void RotateTowardsTarget() {
		// straightens out transform
		Quaternion targetRot = Quaternion.Euler(0, 0, 0);

		if (!foundSpot) {
			Vector3 rot = spot.position - transform.position;
			targetRot = Quaternion.LookRotation(Vector3.forward, rot);
		}

		transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRot, turnSpeed * Time.deltaTime);
	}

	private void MoveTowardsTarget() {
		transform.position = Vector2.MoveTowards(transform.position, spot.position, moveSpeed * Time.deltaTime);
	}

	private void SnapTransform() {
		transform.rotation = Quaternion.Euler(0, 0, 0);
		transform.position = spot.position;
	}

	private void CheckIfOnSpot() {
		foundSpot = Vector2.Distance(transform.position, spot.position) < 0.01f;
	}

	public override bool IsDone() {
		// eulerAngles.z lies in [0, 360), so only angles from 0 up to 0.01 pass here and a reading
		// such as 359.995 does not.
		if (foundSpot && Mathf.Abs(transform.eulerAngles.z) < 0.01f) {
			SnapTransform();
			return true;
		}

		return false;
	}

	public override State Next() {
		stateController.InSpotState.PutOnSpot(spot);
		return stateController.InSpotState;
	}
}
